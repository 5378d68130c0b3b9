namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En inventeringspost: det inventerade antalet av en artikel.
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
