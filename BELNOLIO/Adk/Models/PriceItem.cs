using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of prices in price lists (table pris).</summary>
    public class PriceItem : AdkRecord
    {
        public PriceItem() : base("pris") { }

        /// <summary>The base price (without a quantity) of the article in the price list.</summary>
        public bool MatchOnArtNoAndPriceList(string articleNumber, string priceList)
        {
            SetKey("artnr", articleNumber);
            SetKey("prisl", priceList);
            return Find();
        }

        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("prisl")] public string PriceList { get; set; }
        /// <summary>The tier's quantity; the base price has none (0 is read and saved as none).</summary>
        [AdkField("antal")] public double? Quantity { get => quantity; set => quantity = value == 0 ? null : value; }
        double? quantity;
        [AdkField("pris")] public double Price { get; set; }
        [AdkField("bas")] public bool Base { get; set; }
        [AdkField("procent")] public double PerCent { get; set; }
        [AdkField("aendat")] public string DateOfChange { get; set; }
        public string TimeStamp { get; set; }
    }
}
