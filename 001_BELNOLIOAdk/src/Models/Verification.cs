using System;
using System.Collections.Generic;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// Visma-registret verifikationer (tabellen ver) med sina rader. AddRows och LoadRows ger
    /// raderna att fylla i; AddRecord lägger till verifikationen, som får nästa nummer i serien,
    /// och sedan raderna.
    /// </summary>
    public class Verification : AdkRecord
    {
        public Verification() : base("ver")
        {
        }

        [AdkField("aar_id")]
        public string Aar_id { get; set; }

        [AdkField("ver_serie")]
        public string Ver_serie { get; set; }

        [AdkField("ver_nr")]
        public int Ver_nr { get; set; }

        [AdkField("tdatum")]
        public DateTime Date1 { get; set; }

        [AdkField("info")]
        public string Info { get; set; }

        public List<VerificationRow> Rows { get; } = new List<VerificationRow>();

        public void AddRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Rows.Add(new VerificationRow());
            }
        }

        /// <summary>En ny verifikation har de rader som AddRows gav den.</summary>
        public void LoadRows()
        {
        }

        public override void AddRecord()
        {
            base.AddRecord();
            foreach (var row in Rows)
            {
                row.AddTo(this);
                row.Dispose();
            }
        }
    }
}
