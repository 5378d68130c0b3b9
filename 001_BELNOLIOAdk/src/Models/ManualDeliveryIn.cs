namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En manuell inleverans; AddRecord lägger antalet till artikelns lager.
    /// </summary>
    public class ManualDeliveryIn : AdkRecord
    {
        public ManualDeliveryIn() : base("maninlev")
        {
        }

        [AdkField("artnr")]
        public string Article_number { get; set; }

        [AdkField("antal")]
        public double Quantity { get; set; }

        [AdkField("apris")]
        public double PriceEach { get; set; }

        [AdkField("frakt")]
        public double Cargo_each { get; set; }

        [AdkField("text")]
        public string Text { get; set; }

        [AdkField("konto")]
        public string Account { get; set; }
    }
}
