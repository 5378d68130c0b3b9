namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret orderrader (tabellen orderrad).</summary>
    public class OrderRow : SalesDocumentRow
    {
        public OrderRow() : base("orderrad") { }
    }
}
