/*
 * Maps a discount agreement in table rabavt, keyed by its code kod, with a price list and both an
 * invoice-level and a row-level discount as doubles; CustomerDiscountRow rows share the kod
 * column.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of discount agreements (table rabavt).</summary>
    public class DiscountAgreement : AdkRecord
    {
        public DiscountAgreement() : base("rabavt") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        public string Text { get; set; }
        [AdkField("prisl")] public string Pricelist { get; set; }
        [AdkField("fktrabatt")] public double Invoicediscount { get; set; }
        [AdkField("radrabatt")] public double Rowdiscount { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
