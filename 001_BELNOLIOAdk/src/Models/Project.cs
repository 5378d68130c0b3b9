using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret projekt (tabellen projekt).</summary>
    public class Project : AdkRecord
    {
        public Project() : base("projekt") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        [AdkField("aktiv")] public bool Active { get; set; }
    }
}
