using System;
using System.Collections.Generic;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// Visma's register of verifications (table ver) with their rows. AddRows and LoadRows give the
    /// rows to fill in; AddRecord adds the verification, which gets the next number in the series,
    /// and then the rows.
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

        /// <summary>A new verification has the rows that AddRows gave it.</summary>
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
