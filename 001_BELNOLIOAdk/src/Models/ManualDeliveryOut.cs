using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret manuella utleveranser (tabellen manutlev).</summary>
    public class ManualDeliveryOut : AdkRecord
    {
        public ManualDeliveryOut() : base("manutlev") { }

        [AdkField("doknr")] public int Document_number { get; set; }
        [AdkField("datum")] public DateTime Date { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        [AdkField("antal")] public double Quantity { get; set; }
        public string Text { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("konto")] public string Account { get; set; }
    }
}
