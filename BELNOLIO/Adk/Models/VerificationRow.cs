/*
 * Maps one row of table verrad and writes it. AddTo copies the head's year id, series and number
 * onto the row and fills a missing date. It then calls AddRecord, which writes Amount in
 * hundredths and restores it in kronor afterwards.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// Visma's register of verification rows (table verrad). The amount is in kronor; the database
    /// holds it in hundredths.
    /// </summary>
    public class VerificationRow : AdkRecord
    {
        public VerificationRow() : base("verrad")
        {
        }

        [AdkField("aar_id")]
        public string Aar_id { get; set; }

        [AdkField("ver_serie")]
        public string Ver_serie { get; set; }

        [AdkField("ver_nr")]
        public int Ver_nr { get; set; }

        [AdkField("datum")]
        public DateTime Date1 { get; set; }

        [AdkField("kdatum")]
        public DateTime Date2 { get; set; }

        [AdkField("konto")]
        public string Account { get; set; }

        [AdkField("belopp")]
        public double Amount { get; set; }

        [AdkField("kvant")]
        public double Quantity { get; set; }

        [AdkField("resenh")]
        public string Profit_centre { get; set; }

        [AdkField("projekt")]
        public string Project { get; set; }

        [AdkField("subkonto")]
        public string Sub_account { get; set; }

        [AdkField("info")]
        public string Info { get; set; }

        [AdkField("ksign")]
        public string Ksign { get; set; }

        public override void AddRecord()
        {
            var kronor = Amount;
            // Math.Round rounds half to even by default, so 0.125 kronor becomes 12.5 and then 12
            // hundredths, and 250.5 kronor becomes 25050.
            Amount = Math.Round(kronor * 100);
            try
            {
                base.AddRecord();
            }
            finally
            {
                // The finally block restores the kronor value whether or not the write throws, so
                // afterwards Amount reads in kronor again.
                Amount = kronor;
            }
        }

        /// <summary>Adds the row to the verification head; without a date it gets the verification's.</summary>
        internal void AddTo(Verification head)
        {
            // A row's own year id, series and number are overwritten by the head's, which ties the
            // row to that verification.
            Aar_id = head.Aar_id;
            Ver_serie = head.Ver_serie;
            Ver_nr = head.Ver_nr;
            // default(DateTime) stands for a date that was never set; Date2 gets no such fallback.
            if (Date1 == default(DateTime))
            {
                Date1 = head.Date1;
            }
            AddRecord();
        }
    }
}
