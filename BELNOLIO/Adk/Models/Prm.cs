namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// The company's parameters; field 0 is the company's name.
    /// </summary>
    public class Prm : AdkRecord
    {
        public Prm() : base("prm")
        {
        }

        [AdkField("pris4dec")] public bool Price_4_decimals_activated { get; set; }
        [AdkField("husavdrag")] public bool Tax_reduction_activated { get; set; }
        [AdkField("variant")] public int Variant { get; set; }

    }
}
