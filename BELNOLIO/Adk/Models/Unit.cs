/*
 * Maps a unit record of table enhet, keyed by kod through KeyColumn, with the decimals a quantity
 * in that unit may have.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of units (table enhet).</summary>
    public class Unit : AdkRecord
    {
        public Unit() : base("enhet") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        /// <summary>
        /// Text and ISO carry no AdkField column name.
        /// </summary>
        public string Text { get; set; }
        public string ISO { get; set; }
        [AdkField("decimaler")] public int Decimals { get; set; }
    }
}
