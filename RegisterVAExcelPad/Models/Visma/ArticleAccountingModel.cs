/*
 * Holds Visma's article accounting codes. It offers a lazily loaded, process-wide cache keyed by
 * code in upper case, and a Save that creates or updates codes one by one. Save reports each code
 * as an action or error result instead of throwing, so one bad row does not stop the rest.
 * DisposeInstance drops the cache so the next Instance call reads Visma again.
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
    /// The article accounting codes. Cache (by code in upper case) is loaded at the first call of
    /// Instance.
    /// </summary>
    public class ArticleAccountingModel
    {
        private static ArticleAccountingModel instance;

        public static ArticleAccountingModel Instance
        {
            get
            {
                // The cache is loaded only on the first access after start or after
                // DisposeInstance; later calls return it without reading Visma.
                if (instance == null)
                {
                    instance = new ArticleAccountingModel();
                    List<ArticleAccountingLookupModel> items;
                    using (var a = new ArticleAccounting())
                    {
                        // Every accounting record is walked and copied into a lookup model holding
                        // its code and text; the ArticleAccounting handle is disposed as soon as
                        // the walk ends.
                        items = AdkWalk.All(a, x => new ArticleAccountingLookupModel { Code = x.Code, Text = x.Text });
                    }
                    // Codes that differ only in case share one key, and the first of them is kept.
                    // Example: "ab" and "AB" both become the key "AB".
                    instance.Cache = items.GroupBy(x => x.Code?.ToUpper()).ToDictionary(x => x.Key, x => x.First());
                }
                return instance;
            }
        }

        public Dictionary<string, ArticleAccountingLookupModel> Cache { get; private set; }

        public List<ArticleAccountingModelItem> Items { get; set; } = new List<ArticleAccountingModelItem>();

        /// <summary>
        /// Creates or updates the accounting codes; a new one gets its code as its name, as units and
        /// article groups do.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(ArticleAccountingModelItem[] items)
        {
            var list = new List<SaveToVismaResultsModelItem>();
            // One ArticleAccounting handle is used for all items and disposed after the last one.
            using (var a = new ArticleAccounting())
            {
                foreach (var item in items)
                {
                    var exists = a.MatchOnKeyField(item.Code);
                    // The action is decided before the try, so an error result still says whether
                    // an add or an update failed.
                    var action = exists ? ExcelPadAddUpdateAction.UPDATE : ExcelPadAddUpdateAction.ADD;
                    try
                    {
                        a.Code = item.Code;
                        // On an update an empty Text is never assigned, so the code is saved
                        // without a new text.
                        if (!string.IsNullOrEmpty(item.Text))
                            a.Text = item.Text;
                        if (exists)
                        {
                            a.UpdateRecord();
                        }
                        else
                        {
                            // A new code with no text gets its code as text. Example: Code "K1"
                            // with empty Text is added with Text "K1".
                            if (string.IsNullOrEmpty(item.Text))
                                a.Text = item.Code;
                            a.AddRecord();
                        }
                        list.Add(new SaveToVismaResultsModelItem((exists ? "Uppdaterade artikelkontering " : "Skapade artikelkontering ") + item.Code, MessageType.ACTION, ExcelPadRegistrys.ACCOUNTINGCODES, action, item.Code));
                    }
                    catch (Exception ex)
                    {
                        // The exception becomes an error result for this code, and the loop goes
                        // on with the next item.
                        list.Add(new SaveToVismaResultsModelItem("Kunde inte spara artikelkontering " + item.Code + ": " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.ACCOUNTINGCODES, action, item.Code));
                    }
                }
            }
            return list.ToArray();
        }

        internal static void DisposeInstance()
        {
            // Only the static reference is cleared; the next Instance access builds a new cache.
            instance = null;
        }
    }

    public class ArticleAccountingModelItem
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public string ProfitCentre { get; set; }
        public string Project { get; set; }
        public string AccountStockChange { get; set; }
    }
}
