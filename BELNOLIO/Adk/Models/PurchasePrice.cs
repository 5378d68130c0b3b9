using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of purchase prices (table inkpris).</summary>
    public class PurchasePrice : AdkRecord
    {
        public PurchasePrice() : base("inkpris") { }

        /// <summary>The base price (without a quantity) of the article at the supplier.</summary>
        public bool MatchOnArtNoAndSupplierNo(string articleNumber, string supplierNumber)
        {
            SetKey("artnr", articleNumber);
            SetKey("levnr", supplierNumber);
            return Find();
        }

        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("levnr")] public string SupplierNumber { get; set; }
        /// <summary>The tier's quantity; the base price has none (0 is read and saved as none).</summary>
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
