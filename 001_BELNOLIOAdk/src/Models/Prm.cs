namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// Företagets parametrar; fält 0 är företagets namn.
    /// </summary>
    public class Prm : AdkRecord
    {
        public Prm() : base("prm")
        {
        }

    }
}
