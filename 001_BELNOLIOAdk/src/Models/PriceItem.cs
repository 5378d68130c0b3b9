using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret priser i prislistor (tabellen pris).</summary>
    public class PriceItem : AdkRecord
    {
        public PriceItem() : base("pris") { }

        /// <summary>Grundpriset (utan antal) för artikeln i prislistan.</summary>
        public bool MatchOnArtNoAndPriceList(string articleNumber, string priceList)
        {
            SetKey("artnr", articleNumber);
            SetKey("prisl", priceList);
            return Find();
        }

        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("prisl")] public string PriceList { get; set; }
        /// <summary>Stafflingens antal; grundpriset har inget (0 läses och sparas som inget).</summary>
        [AdkField("antal")] public double? Quantity { get => quantity; set => quantity = value == 0 ? null : value; }
        double? quantity;
        [AdkField("pris")] public double Price { get; set; }
        [AdkField("bas")] public bool Base { get; set; }
        [AdkField("procent")] public double PerCent { get; set; }
        [AdkField("aendat")] public string DateOfChange { get; set; }
        public string TimeStamp { get; set; }
    }
}
