/*
 * Maps an invoice head in table fakthuv, with InvoiceRow rows; adds the invoice type and a
 * DateTime invoice date.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of invoices (table fakthuv).</summary>
    public class Invoice : SalesDocument<InvoiceRow>
    {
        public Invoice() : base("fakthuv") { }

        [AdkField("fakttyp")] public string Type_of_invoice { get; set; }
        [AdkField("fktdat")] public DateTime InvoiceDate { get; set; }
    }
}
