using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of article names in languages (table artspr).</summary>
    public class ArticleName : AdkRecord
    {
        public ArticleName() : base("artspr") { }

        /// <summary>The article's names in the language.</summary>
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
