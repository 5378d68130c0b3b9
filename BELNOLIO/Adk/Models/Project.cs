/*
 * Maps a project in table projekt, keyed by its code kod, with a bool read from aktiv.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of projects (table projekt).</summary>
    public class Project : AdkRecord
    {
        public Project() : base("projekt") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        [AdkField("aktiv")] public bool Active { get; set; }
    }
}
