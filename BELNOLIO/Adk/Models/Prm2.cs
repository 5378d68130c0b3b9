/*
 * Holds four VAT rates from table prm2 as doubles in columns moms1 to moms4, with no KeyColumn
 * override.
 */
namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// The company's VAT rates.
    /// </summary>
    public class Prm2 : AdkRecord
    {
        public Prm2() : base("prm2")
        {
        }


        [AdkField("moms1")]
        public double Vat1 { get; set; }
        [AdkField("moms2")]
        public double Vat2 { get; set; }
        [AdkField("moms3")]
        public double Vat3 { get; set; }
        [AdkField("moms4")]
        public double Vat4 { get; set; }
    }
}
