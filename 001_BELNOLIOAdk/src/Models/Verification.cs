using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret verifikationer (tabellen ver); AddRecord ger verifikationsnumret.</summary>
    public class Verification : AdkRecord
    {
        public Verification() : base("ver") { }

        public string Aar_id { get; set; }
        public string Ver_serie { get; set; }
        public int Ver_nr { get; set; }
        [AdkField("tdatum")] public DateTime Date1 { get; set; }
        public string Info { get; set; }
    }
}
