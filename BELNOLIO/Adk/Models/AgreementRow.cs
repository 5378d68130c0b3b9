/*
 * One agreement row in table avtalrad. It is keyed on the inherited doknr and radnr, and matched
 * to its head through Document_number.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of agreement rows (table avtalrad).</summary>
    public class AgreementRow : AdkDocumentRow
    {
        public AgreementRow() : base("avtalrad") { }

        /// <summary>
        /// Rownumber has no setter, so it is never written to or read from the buffer. It only
        /// mirrors Row_number.
        /// </summary>
        public int Rownumber => Row_number;

        [AdkField("radtyp")] public string Type_of_row { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        /// <summary>
        /// With no AdkField attribute, this property maps to the column "text".
        /// </summary>
        public string Text { get; set; }
        [AdkField("antal1")] public double Quantity1 { get; set; }
        [AdkField("enhet")] public string Unit { get; set; }
        [AdkField("apris")] public double Price_each_current_currency { get; set; }
        [AdkField("rabatt")] public double Discount { get; set; }
        [AdkField("rabbelopp")] public bool Amount_discount_flag { get; set; }
        [AdkField("momskod")] public string Vat_code { get; set; }
        [AdkField("konto")] public string Account_number { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
    }
}
