using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret resultatenheter (tabellen resenh).</summary>
    public class ProfitCentre : AdkRecord
    {
        public ProfitCentre() : base("resenh") { }

        [AdkField("aar_id")] public string Year { get; set; }
        [AdkField("kod")] public string Code { get; set; }
    }
}
