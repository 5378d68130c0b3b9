namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of invoice rows (table faktrad).</summary>
    public class InvoiceRow : SalesDocumentRow
    {
        public InvoiceRow() : base("faktrad") { }
    }
}
