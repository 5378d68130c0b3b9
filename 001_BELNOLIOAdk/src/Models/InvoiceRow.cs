namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret fakturarader (tabellen faktrad).</summary>
    public class InvoiceRow : SalesDocumentRow
    {
        public InvoiceRow() : base("faktrad") { }
    }
}
