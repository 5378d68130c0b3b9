/*
 * Holds the articles' names in other languages. It offers a lazily loaded, process-wide cache read
 * with one SQL query and keyed by article number and language code, ignoring case. Save writes
 * each ArticleNameModel through one ArticleName handle and reports every item as an action or
 * error result instead of throwing. DisposeInstance clears the cache so the next Instance call
 * reads it again.
 */
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Helpers;
using RegisterVACommon.E;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// The articles' names in other languages. Cache (by ArticleNameModel.Key, ignoring case) is
    /// loaded at the first call of Instance.
    /// </summary>
    public class ArticleNamesModel
    {
        private static ArticleNamesModel instance;

        public static ArticleNamesModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ArticleNamesModel();
                    // The key is built by the same KeyFor as ArticleNameModel.Key, so a model's
                    // Key can be looked up here directly.
                    instance.Cache = ArticleNameHelper<ArticleNameLM>.GetAllBySQL()
                        .GroupBy(x => ArticleNameModel.KeyFor(x.ArticleNo, x.Code), StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase);
                }
                return instance;
            }
        }

        public Dictionary<string, ArticleNameLM> Cache { get; private set; }

        public List<ArticleNameModel> Items { get; set; } = new List<ArticleNameModel>();

        /// <summary>
        /// Creates or updates the names; empty names change nothing.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(ArticleNameModel[] items)
        {
            var list = new List<SaveToVismaResultsModelItem>();
            using (var name = new ArticleName())
            {
                foreach (var item in items)
                {
                    // The handle is reset before each match, so fields from the previous item do
                    // not carry over to this one.
                    name.ResetStruct();
                    // The match is on article number and language together; the same article in
                    // two languages gives two records.
                    var exists = name.MatchOnArtNoAndLanguage(item.ArticleNr, item.Code);
                    var action = exists ? ExcelPadAddUpdateAction.UPDATE : ExcelPadAddUpdateAction.ADD;
                    try
                    {
                        name.ArticleNumber = item.ArticleNr;
                        name.LanguageCode = item.Code;
                        // An empty Text1 or Text2 is not assigned, so an existing name or name 2
                        // is left as it is on update.
                        if (!string.IsNullOrEmpty(item.Text1))
                            name.Name = item.Text1;
                        if (!string.IsNullOrEmpty(item.Text2))
                            name.Name2 = item.Text2;
                        if (exists)
                            name.UpdateRecord();
                        else
                            name.AddRecord();
                        // The result is reported by Key, e.g. "1001;EN", in both the action and
                        // the error case.
                        list.Add(new SaveToVismaResultsModelItem((exists ? "Uppdaterade språk " : "Skapade språk ") + item.Key, MessageType.ACTION, ExcelPadRegistrys.LANGUAGECODES, action, item.Key));
                    }
                    catch (Exception ex)
                    {
                        list.Add(new SaveToVismaResultsModelItem("Kunde inte spara språk " + item.Key + ": " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.LANGUAGECODES, action, item.Key));
                    }
                }
            }
            return list.ToArray();
        }

        internal static void DisposeInstance()
        {
            instance = null;
        }
    }

    /// <summary>An article's name (Text1) and name 2 (Text2) in the language Code.</summary>
    public class ArticleNameModel
    {
        public string ArticleNr { get; set; }
        public string Code { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }

        /// <summary>
        /// Key joins the article number and the language code; the cache uses it as its lookup key.
        /// </summary>
        public string Key => KeyFor(ArticleNr, Code);

        /// <summary>
        /// Example: "1001" and "EN" give "1001;EN"; a null part counts as empty, so a null article
        /// number gives ";EN".
        /// </summary>
        internal static string KeyFor(string articleNr, string code) => articleNr + ";" + code;
    }
}
