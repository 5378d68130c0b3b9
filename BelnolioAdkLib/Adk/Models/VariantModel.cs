namespace BelnolioAdkLib.Adk.Models
{
    /// <summary>Which variant of Visma Administration the company runs in.</summary>
    public class VariantModel
    {
        public enum Variants
        {
            FORENING = 0,
            ADMINISTRATION_200 = 200,
            ADMINISTRATION_500 = 500,
            ADMINISTRATION_1000 = 1000,
            ADMINISTRATION_2000 = 2000,
        }

        public Variants Variant { get; set; }
    }
}
