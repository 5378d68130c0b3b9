using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret fakturarader (tabellen faktrad).</summary>
    public class InvoiceRow : AdkDocumentRow
    {
        public InvoiceRow() : base("faktrad") { }

        [AdkField("radtyp")] public string Type_of_row { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        public string Text { get; set; }
        [AdkField("antal1")] public double Quantity1 { get; set; }
        [AdkField("antal2")] public double Quantity2 { get; set; }
        [AdkField("enhet")] public string Unit { get; set; }
        [AdkField("apris")] public double Price_each_current_currency { get; set; }
        [AdkField("belopp")] public double Amount_current_currency { get; set; }
        [AdkField("rabatt")] public double Discount { get; set; }
        [AdkField("rabbelopp")] public bool Amount_discount_flag { get; set; }
        [AdkField("momskod")] public int Vat_code { get; set; }
        [AdkField("konto")] public string Account_number { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("levdat")] public DateTime Date2 { get; set; }
    }
}
