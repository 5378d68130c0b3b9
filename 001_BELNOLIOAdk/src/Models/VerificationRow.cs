using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En rad i en verifikation; läggs till av Verification.AddRecord.
    /// </summary>
    public class VerificationRow : AdkRecord
    {
        public VerificationRow() : base("verrad")
        {
        }

        [AdkField("datum")]
        public DateTime Date1 { get; set; }

        [AdkField("kdatum")]
        public DateTime Date2 { get; set; }

        [AdkField("konto")]
        public string Account { get; set; }

        /// <summary>
        /// Beloppet i kronor; databasen håller det i hundradelar.
        /// </summary>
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

        internal void AddTo(Verification head, string number)
        {
            SetKey("aar_id", head.Aar_id);
            SetKey("ver_serie", head.Ver_serie);
            SetKey("ver_nr", number);
            if (Date1 == default(DateTime))
            {
                Date1 = head.Date1;
            }
            Amount = Math.Round(Amount * 100);
            AddRecord();
        }
    }
}
