namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret manuella inleveranser (tabellen maninlev).</summary>
    public class ManualDeliveryIn : ManualDelivery
    {
        public ManualDeliveryIn() : base("maninlev") { }

        [AdkField("apris")] public double PriceEach { get; set; }
        [AdkField("frakt")] public double Cargo_each { get; set; }
    }
}
