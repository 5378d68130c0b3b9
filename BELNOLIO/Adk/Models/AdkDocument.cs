using System.Collections.Generic;
using System.Linq;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// A document (invoice, order, agreement): the head with its rows. The rows have the head's
    /// document number and a row number; AddRecord saves the head (which then gets its number) and
    /// then the rows, UpdateRecord the head and the rows.
    /// </summary>
    public abstract class AdkDocument<TRow> : AdkRecord where TRow : AdkDocumentRow, new()
    {
        protected AdkDocument(string table) : base(table) { }

        protected override string KeyColumn => "doknr";

        [AdkField("doknr")] public int Document_number { get; set; }

        public TRow[] rows { get; private set; } = new TRow[0];

        /// <summary>New, empty rows to fill in before AddRecord.</summary>
        public void AddRows(int count)
        {
            foreach (var r in rows)
            {
                r.Dispose();
            }
            rows = Enumerable.Range(0, count).Select(i =>
            {
                var r = new TRow();
                r.ResetStruct();
                return r;
            }).ToArray();
        }

        /// <summary>Reads the document's rows in row-number order.</summary>
        public void LoadRows()
        {
            // A new document (without a number) has the rows that AddRows gave it.
            if (Document_number == 0)
            {
                return;
            }
            var list = new List<TRow>();
            using (var r = new TRow())
            {
                for (bool more = r.AdkNavFirst(); more; more = r.AdkNavNext())
                {
                    if (r.Document_number == Document_number)
                    {
                        var row = new TRow();
                        row.Document_number = r.Document_number;
                        row.Row_number = r.Row_number;
                        row.MatchRow();
                        list.Add(row);
                    }
                }
            }
            rows = list.OrderBy(x => x.Row_number).ToArray();
        }

        public override void AddRecord()
        {
            base.AddRecord();
            int nr = 0;
            foreach (var r in rows)
            {
                r.Document_number = Document_number;
                r.Row_number = ++nr;
                r.AddRecord();
            }
            // Visma computes the head's totals from its rows: read the head back.
            MatchOnKeyField(Document_number.ToString());
        }

        public override void UpdateRecord()
        {
            base.UpdateRecord();
            foreach (var r in rows)
            {
                r.UpdateRecord();
            }
        }
    }

    /// <summary>A row in a document, keyed on document number and row number.</summary>
    public abstract class AdkDocumentRow : AdkRecord
    {
        protected AdkDocumentRow(string table) : base(table)
        {
        }

        [AdkField("doknr")] public int Document_number { get; set; }

        [AdkField("radnr")] public int Row_number { get; set; }

        internal bool MatchRow()
        {
            SetKey("doknr", Document_number.ToString());
            SetKey("radnr", Row_number.ToString());
            return Find();
        }
    }
}
