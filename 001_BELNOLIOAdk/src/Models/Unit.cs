namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En enhet (styck, meter …) med antalet decimaler i antal.
    /// </summary>
    public class Unit : AdkRecord
    {
        public Unit() : base("enhet")
        {
        }

        protected override string KeyColumn => "kod";

        [AdkField("decimaler")]
        public int Decimals { get; set; }
    }
}
