namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of manual deliveries in (table maninlev).</summary>
    public class ManualDeliveryIn : ManualDelivery
    {
        public ManualDeliveryIn() : base("maninlev") { }

        [AdkField("apris")] public double PriceEach { get; set; }
        [AdkField("frakt")] public double Cargo_each { get; set; }
    }
}
