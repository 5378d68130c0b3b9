using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret inköpspriser (tabellen inkpris).</summary>
    public class PurchasePrice : AdkRecord
    {
        public PurchasePrice() : base("inkpris") { }

        /// <summary>Grundpriset (utan antal) för artikeln hos leverantören.</summary>
        public bool MatchOnArtNoAndSupplierNo(string articleNumber, string supplierNumber)
        {
            SetKey("artnr", articleNumber);
            SetKey("levnr", supplierNumber);
            return Find();
        }

        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("levnr")] public string SupplierNumber { get; set; }
        /// <summary>Stafflingens antal; grundpriset har inget (0 läses och sparas som inget).</summary>
        [AdkField("antal")] public double? Quantity { get => quantity; set => quantity = value == 0 ? null : value; }
        double? quantity;
        [AdkField("levartnr")] public string SupplierArticleNumber { get; set; }
        [AdkField("pris")] public double Price { get; set; }
        [AdkField("grund")] public bool Base { get; set; }
        [AdkField("procent")] public double PricePercent { get; set; }
        [AdkField("aendat")] public string Change_date { get; set; }
        [AdkField("pris_ny")] public double Price_new { get; set; }
        public string Timestamp { get; set; }
    }
}
