/*
 * Maps a country in table land, keyed through KeyColumn by its string code kod, with its name from
 * namn.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of countries (table land).</summary>
    public class Country : AdkRecord
    {
        public Country() : base("land") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        [AdkField("namn")] public string Name { get; set; }
    }
}
