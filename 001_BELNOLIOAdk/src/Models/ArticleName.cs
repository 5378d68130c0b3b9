using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret artikelbenämningar på språk (tabellen artspr).</summary>
    public class ArticleName : AdkRecord
    {
        public ArticleName() : base("artspr") { }

        /// <summary>Artikelns benämningar på språket.</summary>
        public bool MatchOnArtNoAndLanguage(string articleNumber, string languageCode)
        {
            SetKey("artnr", articleNumber);
            SetKey("sprakkod", languageCode);
            return Find();
        }

        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("sprakkod")] public string LanguageCode { get; set; }
        [AdkField("benaemn")] public string Name { get; set; }
        [AdkField("benaemn2")] public string Name2 { get; set; }
    }
}
