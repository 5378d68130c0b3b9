/*
 * Builds a customer-specific article price list from Visma Administration data and writes it to an
 * Excel file. LoadFromVisma fills the state that SaveToExcel exports. It looks up the customer and
 * selects and filters articles into the inherited ArticleData. It then loads units, price lists
 * and languages, and fills each article with the customer's price and price-list prices, plus VAT
 * and the discount-agreement discount when asked. CalcArticlePrices, CalVAT and CalcDiscounts all
 * walk the same ArticleData.Articles list and report progress every 100 articles. SaveToExcel then
 * turns the mediator's state into an ExcelCustomerPricelistModel through GenerateExcelModel and
 * saves it.
 */
namespace RegisterVAExcelPad.Mediators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BELNOLIO.Adk.Models;

    using BELNOLIOCommonClasses.Logging;

    using BelnolioAdkLib.Extensions;
    using BelnolioAdkLib.Helpers;

    using RegisterVACommon;
    using RegisterVACommon.E;
    using RegisterVACommon.Properties;

    using RegisterVAExcelPad.Interfaces;
    using RegisterVAExcelPad.Models.Excel;
    using RegisterVAExcelPad.Models.Excel.ExcelModels;
    using RegisterVAExcelPad.Models.Visma;
    using RegisterVAExcelPad.Models.Visma.Conditions;

    /// <summary>
    /// Customer variant of ArticleMediator. It keeps the chosen customer and a unit lookup
    /// alongside the inherited article, price-list and language data, and sets per-article customer
    /// fields on the inherited article list.
    /// </summary>
    class CustomerArticleMediator : ArticleMediator
    {
        /// <summary>
        /// Customer found by LoadFromVisma; its PriceList and Discount_agreement drive the
        /// price-list and discount steps.
        /// </summary>
        public CustomerModel customer { get; private set; }

        /// <summary>
        /// Units keyed by unit code, used to pick rounding decimals for customer prices;
        /// ToDictionary throws if two units share a code.
        /// </summary>
        public Dictionary<string, UnitLookupModel> Units { get; private set; }

        /// <summary>
        /// Loads and prepares everything for one customer. The price-list, language, cache, price,
        /// VAT and discount steps each catch and log their own failures, so the load continues with
        /// whatever those steps left. The customer lookup, article selection and unit loading are
        /// not wrapped, and a missing customer or an empty selection throws. The order matters
        /// because later steps read earlier results: prices need Units and the loaded price lists,
        /// and the final price filter reads CustomerPrice set by CalcArticlePrices.
        /// </summary>
        public virtual void LoadFromVisma(bool test, string customerno, string pricelist_source, string pricelist_extra, bool includearticleswithpriceonly = true, bool excludeArticlesWithClosingFlag = true, bool excludeInactive = true, bool loadVAT = false, bool loadDiscounts = false, ICondition cond = null)
        {
            LogController.Instance.CategoryOpen("Laddar data från Visma Administration");
            // Takes the first customer returned for this number; the result is null when none
            // matches.
            this.customer = CustomerHelper<CustomerModel>.Get(new string[] { customerno }).FirstOrDefault();
            if (this.customer == null)
            {
                throw new Exception("Ingen kund valdes, eller så hittades inte kunden");
            }

            // Without a condition, a default search condition is created so that ToSQLCondition
            // below has an instance to call.
            if (cond == null)
            {
                cond = new ExportArticlesSearchCondition(string.Empty, ExcelPadArticleSearchRegistry.Undefined);
            }

            var artnos = new HashSet<string>();
            // When a source price list is named, only articles on it are kept. Article numbers
            // come from all price-list rows whose list code matches ignoring case, and the
            // condition-based article load is then cut to that set by exact number. For example,
            // rows for lists 'a' and 'B' with source 'A' keep only the articles on 'a'.
            if (!string.IsNullOrWhiteSpace(pricelist_source))
            {
                var filter = PricelistItemHelper<PricelistModelItem>.GetFromPriceListSQL();
                artnos = new HashSet<string>(filter.Where(w => w.PriceList.ToUpper() == pricelist_source.ToUpper()).Select(q => q.ArticleNumber).Distinct().ToArray());
                ArticleData.LoadBySQLAndCondition(cond.ToSQLCondition());
                LogController.Instance.ItemInfo("Laddar artiklar");
                ArticleData.Articles = ArticleData.Articles
                    .Where(w => artnos.Contains(w.Number))
                    .ToList();
            }
            else
            {
                LogController.Instance.ItemInfo("Laddar artiklar");
                ArticleData.LoadBySQLAndCondition(cond.ToSQLCondition());
            }



            // An empty selection after the optional price-list cut ends the load here, before the
            // test cap and the flag filters; those later filters may still leave the list empty.
            if (ArticleData == null || ArticleData.Articles == null || ArticleData.Articles.Count == 0)
            {
                throw new Exception("Inga artiklar matchade urvalet");
            }

            // Test mode keeps the first 10 articles before the closing-flag and inactive filters
            // run, so fewer than 10 may remain.
            if (test && ArticleData.Articles.Count() > 10)
            {
                LogController.Instance.ItemInfo("Testläge, reducerar ner till 10 artiklar.");
                ArticleData.Articles = ArticleData.Articles.Take(10).ToList();
            }

            LogController.Instance.ItemInfo("Filtrerar bort artiklar enligt filter");
            // A null Closing_flag or Inactive counts as false, so such articles are kept.
            if (excludeArticlesWithClosingFlag)
            {
                this.ArticleData.Articles = this.ArticleData.Articles.Where(w => !w.Closing_flag.GetValueOrDefault(false)).ToList();
            }

            if (excludeInactive)
            {
                LogController.Instance.ItemInfo("Exkluderar inaktiva artiklar");
                this.ArticleData.Articles = this.ArticleData.Articles.Where(w => !w.Inactive.GetValueOrDefault(false)).ToList();
            }

            // Units must be loaded before CalcArticlePrices, which reads them to choose rounding
            // decimals.
            using (var unit = new Unit())
            {
                LogController.Instance.ItemInfo("Hämtar enheter");
                this.Units = unit.GetAll().ToDictionary(w => w.Code);
            }

            try
            {
                LogController.Instance.ItemInfo("Laddar prislistor");
                // Price lists and their rows are loaded before CalcArticlePrices, which looks up
                // lists by code in VismaPriceListModel.PriceLists.
                VismaPriceListModel.LoadAllBySQL();
                VismaPriceListModel.LoadAllChildren();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att ladda prislistor", ex);
            }

            try
            {
                LogController.Instance.ItemInfo("Laddar språk");
                // Language codes allowed by the export setting are upper-cased and blanks are
                // dropped. Article names are then kept only when their code, upper-cased with null
                // treated as empty, is in that set. In None mode the set is empty, so no article
                // names are kept.
                var langs = new HashSet<string>(GetFilteredLanguages().Select(w => (w.Code ?? string.Empty).ToUpper()).Distinct().Where(w => !string.IsNullOrWhiteSpace(w)).ToArray());
                ArticleLanguages = ArticleNameHelper<ArticleNameLM>.GetAllBySQL().Where(w => langs.Contains((w.Code ?? string.Empty).ToUpper())).ToList();

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att ladda språk via SQL", ex);
            }

            try
            {
                LogController.Instance.ItemInfo("Förbereder prislistor");
                this.PreparePricelistsCache();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att förbereda prislistor", ex);
            }

            try
            {
                LogController.Instance.ItemInfo("Förbereder språk");
                this.PrepareLanguageCache();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att förbereda språk", ex);
            }

            try
            {
                LogController.Instance.ItemInfo("Laddar kundspecifika priser");
                // pricelist_extra feeds GuiRequestedPricelistPrice, and the customer's own price
                // list feeds CustomerPricelistPriceDefined.
                this.CalcArticlePrices(pricelist_extra, customer.PriceList);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att ladda kundspecifika priser", ex);
            }

            if (loadVAT)
            {
                try
                {
                    LogController.Instance.ItemInfo("Laddar momssatser för artiklar");
                    this.CalVAT();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att ladda momssatser", ex);
                }
            }

            // Discounts need both an agreement code and a price list on the customer, since
            // agreement rows are matched on both; CalcDiscounts checks this again.
            if (loadDiscounts && !string.IsNullOrEmpty(customer.Discount_agreement) && !string.IsNullOrEmpty(customer.PriceList))
            {
                try
                {
                    LogController.Instance.ItemInfo("Laddar rabatter för artiklar");
                    this.CalcDiscounts(customer);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att ladda rabatter", ex);
                }
            }
            // Articles whose CustomerPrice is null or zero are dropped; for example, prices null,
            // 0 and 12.5 leave only the 12.5 article. This filter runs after VAT and discounts, so
            // those steps also processed the dropped articles.
            if (includearticleswithpriceonly)
            {
                LogController.Instance.ItemInfo("Filtrerar bort artiklar utan kundspecifikt pris");
                this.ArticleData.Articles = this.ArticleData.Articles.Where(w => w.CustomerPrice.GetValueOrDefault(0) != 0.00).ToList();
            }

            // Marks the mediator as loaded once all steps have run, even if some of them logged
            // failures.
            this.vismaloaded = true;
        }

        /// <summary>
        /// Sets CustomerDiscountAtDiscountAgreement on each article from the customer's discount
        /// agreement. Agreement rows are matched to the customer's agreement code and price list
        /// ignoring case, then indexed twice: by article number and by article group.
        /// </summary>
        private void CalcDiscounts(CustomerModel c)
        {
            if (string.IsNullOrEmpty(c.Discount_agreement) || string.IsNullOrEmpty(c.PriceList))
            {
                throw new ArgumentException("missing argument");
            }

            var agreements = new DiscountAgreementsModel();
            agreements.LoadAllBySQL();
            agreements.LoadAllChildren();
            // Flattens the rows of all agreements; the filters below pick the customer's
            // agreement.
            var rows = agreements.Items.SelectMany(x => x.Items);
            var dictByArticle = rows.Where(x => !string.IsNullOrEmpty(x.ArticleNumber))
                                       .Where(x => (x.Code ?? string.Empty).ToUpper() == c.Discount_agreement.ToUpper())
                                       .Where(x => (x.Pricelist ?? string.Empty).ToUpper() == c.PriceList.ToUpper())
                                       .GroupBy(x => x.ArticleNumber)
                                       .ToDictionary(x => x.Key, x => x.ToArray());
            var dictByArticleGroup = rows.Where(x => !string.IsNullOrEmpty(x.ArticleGroup))
                                       .Where(x => (x.Code ?? string.Empty).ToUpper() == c.Discount_agreement.ToUpper())
                                       .Where(x => (x.Pricelist ?? string.Empty).ToUpper() == c.PriceList.ToUpper())
                                       .GroupBy(x => x.ArticleGroup)
                                       .ToDictionary(x => x.Key, x => x.ToArray());
            LogController.Instance.AddEvent("Rabatter");
            LogController.Instance.ProgressEventBegin(this.ArticleData.Articles.Count());
            // Here, in CalVAT and in CalcArticlePrices, per-article work runs only when the
            // article count is below Settings.Default.PriceListMaxItemCount. Otherwise the
            // progress event begins, but no article is touched.
            if (this.ArticleData.Articles.Count() < Settings.Default.PriceListMaxItemCount)
            {
                long i = 0;
                // Progress advances in steps of 100, so 250 articles report steps at articles 100
                // and 200, and the last 50 produce no step.
                int stepEvery = 100;
                foreach (var item in this.ArticleData.Articles)
                {
                    i++;
                    // A row for the article number takes precedence over a group row, and within
                    // either the first grouped row's Rowdiscount is used. Article numbers and
                    // groups are matched exactly, unlike the case-insensitive agreement and
                    // price-list match. With neither kind of row, the discount is set to null.
                    if (dictByArticle.TryGetValue(item.Number, out DiscountAgreementRowModel[] rowModels))
                    {
                        item.CustomerDiscountAtDiscountAgreement = rowModels.FirstOrDefault()?.Rowdiscount;
                    }
                    else if (item.Group != null && dictByArticleGroup.TryGetValue(item.Group, out DiscountAgreementRowModel[] rowsByArticleGroup))
                    {
                        item.CustomerDiscountAtDiscountAgreement = rowsByArticleGroup.FirstOrDefault()?.Rowdiscount;
                    }
                    else
                    {
                        item.CustomerDiscountAtDiscountAgreement = null;
                    }
                    LogController.Instance.ItemDebug($"Rabatt fråm dict: {item.CustomerDiscountAtDiscountAgreement}");
                    if (i % stepEvery == 0)
                    {
                        LogController.Instance.ProgressEventStep(stepEvery);
                        LogController.Instance.ProgressStatusEvent("Rabatt för artikel: " + item.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the ADK for each article's VAT percentage, one call per article, under the same
        /// item-count limit and progress stepping as CalcDiscounts.
        /// </summary>
        private void CalVAT()
        {
            LogController.Instance.AddEvent("Momssatser");
            LogController.Instance.ProgressEventBegin(this.ArticleData.Articles.Count());
            if (this.ArticleData.Articles.Count() < Settings.Default.PriceListMaxItemCount)
            {
                long i = 0;
                int stepEvery = 100;
                foreach (var item in this.ArticleData.Articles)
                {
                    i++;
                    var vatpercent = BELNOLIO.Adk.AdkHelper.AdkGetVatpercentOnArticle(item.Number);
                    item.VATPercentage = vatpercent;
                    if (i % stepEvery == 0)
                    {
                        LogController.Instance.ProgressEventStep(stepEvery);
                        LogController.Instance.ProgressStatusEvent("Momssats för artikel: " + item.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the languages allowed by the ExportArticleLanguages setting, one per upper-cased
        /// code with the first entry kept. All keeps every language, ISOOnly keeps those with IsISO
        /// set, and None or any other value yields an empty array. For example, codes 'sv', 'SV'
        /// and 'en' in All mode give two entries, 'sv' and 'en'.
        /// </summary>
        private static LanguageLookupModel[] GetFilteredLanguages()
        {
            LanguageLookupModel[] filteredLanguages = null;
            var languages = LanguageHelper<LanguageLookupModel>.GetAllBySQL();
            switch (Globals.Instance.Settings.ExportArticleLanguages)
            {
                case ExcelPadLanguagesEnabledModes.All:
                    filteredLanguages = languages
                            .GroupBy(w => w.Code.ToUpper())
                            .Select(g => g.First())
                            .ToArray();
                    break;
                case ExcelPadLanguagesEnabledModes.ISOOnly:
                    filteredLanguages = languages
                            .Where(q => q.IsISO)
                            .GroupBy(w => w.Code.ToUpper())
                            .Select(g => g.First())
                            .ToArray();
                    break;
                case ExcelPadLanguagesEnabledModes.None:
                default:
                    filteredLanguages = new LanguageLookupModel[0];
                    break;
            }

            return filteredLanguages;
        }

        /// <summary>
        /// Fills three price fields per article: CustomerPrice from the ADK price for this
        /// customer, CustomerPricelistPriceDefined from the customer's price list, and
        /// GuiRequestedPricelistPrice from the requested list. Only the ADK step is bounded by
        /// PriceListMaxItemCount; the two price-list steps run for every article.
        /// </summary>
        private void CalcArticlePrices(string pricelist, string customerpricelist)
        {
            LogController.Instance.ItemInfo("Laddar kundpriser. (Detta kan inte optimeras i hastighet)");
            LogController.Instance.AddEvent("Kundspecifika priser");
            LogController.Instance.ProgressEventBegin(this.ArticleData.Articles.Count());
            if (this.ArticleData.Articles.Count() < Settings.Default.PriceListMaxItemCount)
            {
                long i = 0;
                int stepEvery = 100;
                foreach (var item in this.ArticleData.Articles)
                {
                    i++;
                    // Set customer price
                    var customerPrice = BELNOLIO.Adk.AdkHelper.AdkGetPrice(customer.Number, item.Number);
                    // A price with a known unit is rounded to that unit's decimals, and one with
                    // an unknown unit code to 2 decimals. A missing price or a blank unit code is
                    // stored unrounded. Math.Round without a mode rounds midpoints to even, so 2.5
                    // with 0 decimals gives 2 and 3.5 gives 4.
                    if (customerPrice.HasValue && !string.IsNullOrWhiteSpace(item.Unit_code))
                    {
                        if (this.Units.TryGetValue(item.Unit_code, out UnitLookupModel unit))
                        {
                            item.CustomerPrice = Math.Round(customerPrice.Value, unit.Decimals);
                        }
                        else
                        {
                            item.CustomerPrice = Math.Round(customerPrice.Value, 2);
                        }
                    }
                    else
                    {
                        item.CustomerPrice = customerPrice;
                    }

                    if (i % stepEvery == 0)
                    {
                        LogController.Instance.ProgressEventStep(stepEvery);
                        LogController.Instance.ProgressStatusEvent("Pris för artikel: " + item.Number);
                    }
                }
            }

            // Update customers pricelist if its defined in customer
            if (!string.IsNullOrEmpty(customerpricelist))
            {
                // Uses the price list whose code equals customerpricelist exactly
                // (case-sensitive), keeps only rows with no quantity or zero quantity, and takes
                // the first row per article number. Articles without such a row, or whose row has
                // no price, get null.
                var customerPriceListItems = this.VismaPriceListModel.PriceLists.Where(q => q.Code == customerpricelist).FirstOrDefault().Items.Where(q => q.Quantity.GetValueOrDefault(0.0d) == 0).Select(w => new
                {
                    ArtNo = w.ArticleNumber,
                    Price = w.Price,
                }).GroupBy(q => q.ArtNo).Select(z => z.First()).ToDictionary(q => q.ArtNo);

                foreach (var item in ArticleData.Articles)
                {
                    if (customerPriceListItems.TryGetValue(item.Number, out var priceDef))
                    {
                        if (priceDef != null && priceDef.Price.HasValue)
                        {
                            item.CustomerPricelistPriceDefined = priceDef.Price.Value;
                        }
                        else
                        {
                            item.CustomerPricelistPriceDefined = null;
                        }
                    }
                    else
                    {
                        item.CustomerPricelistPriceDefined = null;
                    }
                }
            }

            // Update pricelist only if its defined in pricelist
            if (!string.IsNullOrEmpty(pricelist))
            {
                // Same lookup for the requested list, written to GuiRequestedPricelistPrice; when
                // pricelist is empty, this field is left as it was.
                var itemsPricelist = this.VismaPriceListModel.PriceLists.Where(q => q.Code == pricelist).FirstOrDefault().Items.Where(q => q.Quantity.GetValueOrDefault(0.0d) == 0).Select(w => new
                {
                    ArtNo = w.ArticleNumber,
                    Price = w.Price,
                }).GroupBy(q => q.ArtNo).Select(z => z.First()).ToDictionary(q => q.ArtNo);

                foreach (var item in ArticleData.Articles)
                {
                    if (itemsPricelist.TryGetValue(item.Number, out var priceDef))
                    {
                        if (priceDef != null && priceDef.Price.HasValue)
                        {
                            item.GuiRequestedPricelistPrice = priceDef.Price.Value;
                        }
                        else
                        {
                            item.GuiRequestedPricelistPrice = null;
                        }
                    }
                    else
                    {
                        item.GuiRequestedPricelistPrice = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the Excel model from this mediator and writes it to path. Errors are logged and
        /// rethrown, and the log category is closed in either case. The cast requires
        /// GenerateExcelModel to return an ExcelCustomerPricelistModel.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                this.ExcelModel = (ExcelCustomerPricelistModel)GenerateExcelModel();

                this.ExcelModel.SaveToExcel(path);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Creates a customer price-list builder, adds the default columns and then this mediator's
        /// data, and returns the built model without saving it.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            var eb = ExcelBuilder.Create<ExcelCustomerPricelistModel>();
            eb.AddColumnsFromDefault(this);
            eb.AddDataFromMediator(this);
            return eb.ExcelModel;
        }
    }
}
