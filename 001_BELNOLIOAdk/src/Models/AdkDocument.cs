using System.Collections.Generic;
using System.Linq;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// Ett dokument (faktura, order, avtal): huvudet med sina rader. Raderna har huvudets
    /// dokumentnummer och ett radnummer; AddRecord sparar huvudet (som då får sitt nummer) och
    /// sedan raderna, UpdateRecord huvudet och raderna.
    /// </summary>
    public abstract class AdkDocument<TRow> : AdkRecord where TRow : AdkDocumentRow, new()
    {
        protected AdkDocument(string table) : base(table) { }

        protected override string KeyColumn => "doknr";

        [AdkField("doknr")] public int Document_number { get; set; }

        public TRow[] rows { get; private set; } = new TRow[0];

        /// <summary>Nya, tomma rader att fylla innan AddRecord.</summary>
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

        /// <summary>Läser dokumentets rader i radnummerordning.</summary>
        public void LoadRows()
        {
            // Ett nytt dokument (utan nummer) har de rader som AddRows gav det.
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

    /// <summary>En rad i ett dokument, nycklad på dokumentnummer och radnummer.</summary>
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
