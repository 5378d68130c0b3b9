namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of manual deliveries out (table manutlev).</summary>
    public class ManualDeliveryOut : ManualDelivery
    {
        public ManualDeliveryOut() : base("manutlev") { }
    }
}
