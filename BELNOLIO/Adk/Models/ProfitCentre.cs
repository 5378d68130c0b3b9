using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of profit centres (table resenh).</summary>
    public class ProfitCentre : AdkRecord
    {
        public ProfitCentre() : base("resenh") { }

        [AdkField("aar_id")] public string Year { get; set; }
        [AdkField("kod")] public string Code { get; set; }
    }
}
