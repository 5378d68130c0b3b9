using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret verifikationsrader (tabellen verrad); beloppet i hela ören.</summary>
    public class VerificationRow : AdkRecord
    {
        public VerificationRow() : base("verrad") { }

        public string Aar_id { get; set; }
        public string Ver_serie { get; set; }
        public int Ver_nr { get; set; }
        [AdkField("datum")] public DateTime Date1 { get; set; }
        [AdkField("konto")] public string Account { get; set; }
        [AdkField("belopp")] public long Amount { get; set; }
        [AdkField("kvant")] public double Quantity { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("subkonto")] public string Sub_account { get; set; }
        public string Info { get; set; }
    }
}
