using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret manuella inleveranser (tabellen maninlev).</summary>
    public class ManualDeliveryIn : AdkRecord
    {
        public ManualDeliveryIn() : base("maninlev") { }

        [AdkField("doknr")] public int Document_number { get; set; }
        [AdkField("datum")] public DateTime Date { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        [AdkField("antal")] public double Quantity { get; set; }
        public string Text { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("konto")] public string Account { get; set; }
        [AdkField("apris")] public double PriceEach { get; set; }
        [AdkField("frakt")] public double Cargo_each { get; set; }
    }
}
