/*
 * Maps a verification series of table verserie, with serie as the key column handed to the base
 * class, its name and an active flag.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of verification series (table verserie).</summary>
    public class VerificateSeries : AdkRecord
    {
        public VerificateSeries() : base("verserie") { }

        protected override string KeyColumn => "serie";

        [AdkField("serie")] public string VerSerie { get; set; }
        [AdkField("text")] public string Name { get; set; }
        [AdkField("aktiv")] public bool Active { get; set; }
    }
}
