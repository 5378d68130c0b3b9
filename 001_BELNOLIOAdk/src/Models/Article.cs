namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// En artikel i artikelregistret.
    /// </summary>
    public class Article : AdkRecord
    {
        public Article() : base("art")
        {
        }

        protected override string KeyColumn => "artnr";

        [AdkField("artnr")]
        public string ArticleNumber { get; set; }

        [AdkField("lagervara")]
        public bool Stock_goods { get; set; }

        [AdkField("enhkod")]
        public string Unit_code { get; set; }

        [AdkField("kontkod")]
        public string Accounting_code { get; set; }
    }
}
