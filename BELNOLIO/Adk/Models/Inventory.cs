namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// A stock-take record: the counted quantity of an article.
    /// </summary>
    public class Inventory : AdkRecord
    {
        public Inventory() : base("inventering")
        {
        }

        [AdkField("antal")]
        public double Quantity { get; set; }
    }
}
