namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En manuell utleverans; AddRecord drar antalet från artikelns lager.
    /// </summary>
    public class ManualDeliveryOut : AdkRecord
    {
        public ManualDeliveryOut() : base("manutlev")
        {
        }

        [AdkField("artnr")]
        public string Article_number { get; set; }

        [AdkField("antal")]
        public double Quantity { get; set; }

        [AdkField("text")]
        public string Text { get; set; }

        [AdkField("konto")]
        public string Account { get; set; }
    }
}
