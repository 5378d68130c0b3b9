namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of order rows (table orderrad).</summary>
    public class OrderRow : SalesDocumentRow
    {
        public OrderRow() : base("orderrad") { }
    }
}
