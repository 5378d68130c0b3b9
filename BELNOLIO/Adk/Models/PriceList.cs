/*
 * Maps a price list in table prislista, keyed by its code kod, with currency, language, a
 * VAT-inclusive flag and four rounding values.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of price lists (table prislista).</summary>
    public class PriceList : AdkRecord
    {
        public PriceList() : base("prislista") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        public string Text { get; set; }
        [AdkField("valutakod")] public string Currency { get; set; }
        [AdkField("sprakkod")] public string LanguageCode { get; set; }
        [AdkField("inklmoms")] public bool IncludingVat { get; set; }
        [AdkField("anm")] public string Note { get; set; }
        /// <summary>
        /// RoundOff1 to RoundOff4 are four separate doubles from avrund1 to avrund4; this class
        /// does no rounding itself.
        /// </summary>
        [AdkField("avrund1")] public double RoundOff1 { get; set; }
        [AdkField("avrund2")] public double RoundOff2 { get; set; }
        [AdkField("avrund3")] public double RoundOff3 { get; set; }
        [AdkField("avrund4")] public double RoundOff4 { get; set; }
        public string TimeStamp { get; set; }
    }
}
