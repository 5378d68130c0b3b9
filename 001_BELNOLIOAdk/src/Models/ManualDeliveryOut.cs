namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret manuella utleveranser (tabellen manutlev).</summary>
    public class ManualDeliveryOut : ManualDelivery
    {
        public ManualDeliveryOut() : base("manutlev") { }
    }
}
