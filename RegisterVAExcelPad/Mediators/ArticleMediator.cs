/*
 * Moves article data between an Excel workbook and the target system's registers, in both
 * directions. For export, LoadFromVisma fills the article, price list and language models and
 * builds lookup dictionaries from them. SaveToExcel then hands this instance to ExcelBuilder,
 * which builds the workbook model that is written to disk. For import, LoadFromExcel fills
 * ExcelModel, and SaveToVisma turns its rows into one model per registry, checks which records
 * already exist, validates field lengths and asks the user what to do before saving side
 * registries, articles, purchase prices, price lists and language names in that order. Settings
 * come from the shared Globals and PricelistSettings singletons, lookups go through static model
 * instances, and Dispose clears those instances.
 */
using BELNOLIO;
using BELNOLIO.Adk;
using BELNOLIO.Helpers;
using BELNOLIO.Helpers.ODBC;
using BelnolioAdkLib;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Dialogs;
using RegisterVACommon.E;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Mappings;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Intermediate;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon;
using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BELNOLIOCommonClasses;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVAExcelPad.Mediators
{
    /// <summary>
    /// Keeps state between calls. ExcelModel is replaced by every load and save. The four lookup
    /// dictionaries stay null until PreparePricelistsCache and PrepareLanguageCache run, which
    /// LoadFromVisma does near its end, so export code that reads them needs a successful
    /// LoadFromVisma first.
    /// </summary>
    public class ArticleMediator: IMediator, IDisposable
    {
        /// <summary>
        /// Set to true only at the end of a LoadFromVisma run in which article loading and both
        /// cache preparations succeeded. Price list or language loading may still have failed
        /// there, because those failures are only logged. Nothing in this class sets it back to
        /// false after a later failed load.
        /// </summary>
        public bool vismaloaded = false;

        internal ArticleGroupsModel ArticleGroupsData { get; set; }
        /// <summary>
        /// Filled by LoadFromVisma through LoadAllByCondition. The import path builds its own
        /// ArticlesModel in LoadDataFromItems and does not read or change this one.
        /// </summary>
        internal ArticlesModel ArticleData { get; set; }
        /// <summary>
        /// Source for PreparePricelistsCache. The price lists and their items are loaded into it by
        /// LoadAllBySQL and LoadAllChildren, and the export mappings are built only from what it
        /// holds at the moment the cache is prepared.
        /// </summary>
        internal PriceListsModel VismaPriceListModel { get; set; }
        internal PurchasePricesModel PurchasePricesData { get; set; }
        /// <summary>
        /// Replaced rather than updated by LoadFromExcel, SaveToExcel and RemoveEmptyStaggers, so a
        /// reference taken earlier keeps pointing at the old model. SaveToVisma reads its DataItems
        /// and FieldToIdentifier as the import source.
        /// </summary>
        internal ExcelFileModel ExcelModel { get; set; }
        /// <summary>
        /// Mapping by Article, holds all information regarding prices and qtys in VA, should not contain staggers that are not filled
        /// </summary>
        internal Dictionary<string, List<PricelistQty>> ArticlePricelistMapping {get;set;}
        /// <summary>
        /// Mapping from pricelist code to quantities, should only contain filled staggers
        /// </summary>
        internal Dictionary<string, List<double?>> PricelistStaggersCode {get;set;}
        /// <summary>
        /// Mapping from pricelist idx to a list of integers of staggers that should be exported.
        /// </summary>
        internal Dictionary<int, List<int>> PricelistQtysIdx {get;set;}
        /// <summary>
        /// Dictionary holding language by article number.
        /// </summary>
        public Dictionary<string, ArticleNameLM[]> ArticleLanguageByArticle {get;private set;}
        /// <summary>
        /// Used for customfield lookups
        /// </summary>
        internal Dictionary<string, string[]> CustomDict {get;private set;}
        /// <summary>
        /// List holding all article languages in Visma, is populated in the prepare part
        /// </summary>
        public List<ArticleNameLM> ArticleLanguages {get;set;} = new List<ArticleNameLM>();

        /// <summary>
        /// Creates empty models so that the model properties are non-null from the start. The
        /// lookup dictionaries are not created here and stay null until the cache preparation
        /// methods run.
        /// </summary>
        public ArticleMediator() {
            ArticleGroupsData = new ArticleGroupsModel();
            ArticleData = new ArticlesModel();
            VismaPriceListModel = new PriceListsModel();
            PurchasePricesData = new PurchasePricesModel();
            ExcelModel = new ExcelFileModel();
            vismaloaded = false;            
        }
        //Reads Excel and populates data model.
        public void LoadFromExcel(string path) {
            // Reads the sheet named by the ArticleImportDataSheet setting. Unlike the overload
            // that takes a sheet name, this one opens no log category of its own, so its error is
            // logged under whatever category is currently open.
            try {
                // A fresh model is assigned before loading. If loading throws, ExcelModel already
                // points at the new model and no longer holds the previous file's data.
                this.ExcelModel = new ExcelFileModel();
                this.ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.ArticleImportDataSheet, false);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", ex);
                // The error is rethrown after logging, so the caller decides how to report it to
                // the user.
                throw;
            }
        }
        //Same method, but takes an article sheet as parameter to allow for specific sheets, primarily programmatically.
        public void LoadFromExcel(string path, string sheet) {
            // The category opened here is closed in the finally block, so it stays balanced
            // whether loading succeeds or throws.
            LogController.Instance.CategoryOpen("Laddar artiklar från Excel-filen");
            try {
                LogController.Instance.ItemInfo($"Laddar Excel-fil från sökväg {path} och blad {sheet}");
                this.ExcelModel = new ExcelFileModel();
                this.ExcelModel.LoadFromExcel(path, sheet, false);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", ex);
                throw;
            } finally {
                LogController.Instance.CategoryClose();
            }
        }

        //Reads Visma and populates data model
        public virtual void LoadFromVisma(ICondition cond) {
            // cond is passed straight to the article query. The parameterless overload passes
            // null.
            LogController.Instance.CategoryOpen("Laddar data från Visma Administration");
            // The progress bar is sized for three steps: article loading, price list headers and
            // price list children. Language loading and the two cache preparations do not advance
            // it.
            LogController.Instance.ProgressEventBegin(3);
            LogController.Instance.ProgressStatusEvent("Laddar data");

            try
            {
                #region article/pricelists


                // Failures are handled in two ways. Article loading, price list cache preparation
                // and language cache preparation rethrow and end the whole load. Price list
                // loading and language loading only log, and the load carries on with whatever
                // those models already held.
                try
                {
                    LogController.Instance.ItemInfo("Laddar artiklar");
                    this.ArticleData.LoadAllByCondition(cond, (ArticlesFetchModes)Globals.Instance.Settings.ArticlesFetchMode, Globals.Instance.Settings.ArticleExportInactive);
                    LogController.Instance.ProgressEventStep(1);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att ladda artiklar", ex);
                    throw;
                }

                try
                {
                    LogController.Instance.ItemInfo("Laddar prislistor & Stafflingar");
                    // Headers are loaded first, and LoadAllChildren then fills the items of each
                    // list. PreparePricelistsCache reads those items, so both calls have to come
                    // before it.
                    this.VismaPriceListModel.LoadAllBySQL();
                    LogController.Instance.ProgressEventStep(1);

                    this.VismaPriceListModel.LoadAllChildren(false);
                    LogController.Instance.ProgressEventStep(1);
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown. The load goes on, and
                    // PreparePricelistsCache runs on whatever price lists were loaded before the
                    // failure.
                    LogController.Instance.ItemError("Misslyckades med att ladda prislistor", ex);
                }

                try
                {
                    LogController.Instance.ItemInfo("Laddar språk");
                    // Builds the set of language codes allowed by the ExportArticleLanguages
                    // setting. Codes are upper-cased, null codes become empty strings and blank
                    // ones are dropped. Example: codes "en", "EN" and " " give the set {EN}.
                    var langs = new HashSet<string>(
                        GetFilteredLanguages()
                            .Select(w => (w.Code ?? string.Empty).ToUpper())
                            .Distinct()
                            .Where(w => !string.IsNullOrWhiteSpace(w))
                            .ToArray()
                            );
                    // Article names are kept only when their upper-cased code is in the set. With
                    // the setting at NONE the set is empty, so ArticleLanguages ends up empty and
                    // no article has a language entry.
                    this.ArticleLanguages = ArticleNameHelper<ArticleNameLM>.GetAllBySQL()
                        .Where(w => langs.Contains((w.Code ?? string.Empty).ToUpper())).ToList();
                }
                catch (Exception ex)
                {
                    // After a failure here ArticleLanguages keeps its previous value, which starts
                    // as an empty list, and PrepareLanguageCache still runs on it.
                    LogController.Instance.ItemError("Misslyckades med att ladda språk via SQL", ex);
                }

                try
                {
                    LogController.Instance.ItemInfo("Förbereder prislistor");
                    // Has to run after the price lists are loaded, because it reads
                    // VismaPriceListModel and also adds temporary index mappings to
                    // PricelistSettings.
                    this.PreparePricelistsCache();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att förbereda prislistor", ex);
                    throw;
                }

                try
                {
                    LogController.Instance.ItemInfo("Förbereder språk");
                    // Has to run after ArticleLanguages is set, because it only groups that list
                    // by article.
                    this.PrepareLanguageCache();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att förbereda språk", ex);
                    throw;
                }


                // Reached only when every step that rethrows has succeeded.
                this.vismaloaded = true;

                #endregion

            } catch (Exception ex) {
                // The outer handler logs a second, more general message for any error rethrown by
                // the inner steps, and then passes the error on.
                LogController.Instance.ItemError("Kunde inte ladda data från Visma", ex);
                throw;
            } finally {
                LogController.Instance.CategoryClose();
                // Progress reporting is stopped after the category is closed, on both the success
                // and the failure path.
                LogController.Instance.ProgressEventStop();
            }
        }
        //Same method, without conditions
        public virtual void LoadFromVisma() {
            this.LoadFromVisma((ICondition)null);
        }

        public void PrepareLanguageCache() {
            // Groups the names by article number into arrays. Example: an article with names in EN
            // and DE maps to a two-element array. Articles with no name get no entry, so readers
            // need TryGetValue. A null ArticleNo would become a null key, which ToDictionary
            // rejects with an exception.
            this.ArticleLanguageByArticle = ArticleLanguages.GroupBy(w => w.ArticleNo).ToDictionary(w => w.Key, w => w.ToArray());
        }

        /// <summary>
        /// Builds the three export lookups from VismaPriceListModel: ArticlePricelistMapping by
        /// article, PricelistStaggersCode by price list code and PricelistQtysIdx by mapped index.
        /// Codes with no mapping get temporary indexes before any GetIdxFor call. Lists flagged not
        /// to export are left out of all three.
        /// </summary>
        public void PreparePricelistsCache()
        {
            //Creates a list of all pricelist codes found in Visma.
            string[] allpricelists = VismaPriceListModel.PriceLists
                .GroupBy(x => x.Code)
                .Where(x => !string.IsNullOrEmpty(x.Key))
                .Select(x => x.Key).ToArray();

            LogController.Instance.ItemInfo("Laddade prislistkoder");

            //Check if we have mapped all pricelists to a number and update mapping if neccessary
            var missing = PricelistSettings.Instance.GetMissing(allpricelists);
            // The codes returned by GetMissing are logged as an error, but the export does not
            // stop. They get temporary numbers instead.
            if (missing.Length > 0)
            {
                LogController.Instance.ItemError($"Följande prislistor är inte mappade: {string.Join(",", missing)}");
                LogController.Instance.ItemInfo("Automappar ej mappade prislistor");
                // Unmapped price lists are numbered after the highest index already in the mapping,
                // in the order GetMissing returns them.
                // Example: with indexes 1 and 2 mapped, missing {"X","Y"} become X→3 and Y→4.
                var start = PricelistSettings.Instance.PricelistIndicies.DefaultIfEmpty(0).Max();
                var temps = missing.Select((x, y) => new KeyValuePair<string, int>(x, start + y + 1)).ToArray();
                // AddTemporary receives the generated pairs before GetIdxFor is called for those
                // codes while the article mapping is built below.
                PricelistSettings.Instance.AddTemporary(temps);
            }

            //Setup mapping for no export
            var nottoexport = new HashSet<string>(Globals.Instance.PricelistSettings.Where(x => !x.Export).Select(x => x?.Code.ToUpper()));
            //Pricelists without those set not to export.
            PriceListModel[] filteredpricelists = (from x in VismaPriceListModel.PriceLists
                                                   where !nottoexport.Contains(x.Code?.ToUpper())
                                                   select x).ToArray();
            LogController.Instance.ItemInfo("Ignorerar prislistor satta att inte exporteras");

            // Items are grouped by article number, so one article collects its prices from every
            // exported price list and every quantity.
            ArticlePricelistMapping = filteredpricelists
                .SelectMany(x => x.Items)
                .Select(x =>
                {
                    var artnr = x.ArticleNumber;
                    var pl = x.PriceList;
                    var qty = x.Quantity;
                    var price = x.Price;
                    var doc = x.DateOfChange;

                    // Each price row becomes a PricelistQty that carries the list's mapped index,
                    // which GetIdxFor may leave without a value. Base-price rows with quantity 0
                    // are included. Example: article A1 priced in lists X and Y at quantities 0
                    // and 10 gets four entries.
                    return new PricelistQty(artnr, pl, qty, price, PricelistSettings.Instance.GetIdxFor(x.PriceList), doc);
                })
                .GroupBy(x => x.ArtNr)
                .ToDictionary(x => x.Key, x => x.ToList());

            LogController.Instance.ItemInfo("Laddade stafflingar");


            /// The pricelists are connected to an item and this dictionary is made from Visma Pricelist model. Items have been loaded.
            /// only displaying pricelistcode & qty if qty is > 0, 
            PricelistStaggersCode = filteredpricelists
                .SelectMany(x => x.Items)
                .GroupBy(x => new { Pricelist = x.PriceList })
                .ToDictionary(x => x.Key.Pricelist
                    , x => x.Select(y => y.Quantity)
                        .Where(y => (y.GetValueOrDefault() > 0))
                        .Distinct().ToList());
            
            LogController.Instance.ItemInfo("Skapade uppslag för prislista och stafflingar");

            /// Generates a dictionary wit index keys from the pricelist copy names and the downwards indexes that correspond to them, Can then
            /// be used to format keys in the exported Excel.
            this.PricelistQtysIdx = new Dictionary<int, List<int>>();
            // Example of the staggers input: list X with item quantities 0, 10, 10 and 50 is
            // stored as [10, 50], because the base row and the repeated 10 are dropped. A list
            // whose rows are all base prices has an empty list, so its index gets an entry with no
            // positions.
            foreach (var pair in this.PricelistStaggersCode)
            {
                // Price lists with no mapped index are skipped, so their staggers never show up in
                // PricelistQtysIdx even though they stay in PricelistStaggersCode.
                var idx = PricelistSettings.Instance.GetIdxFor(pair.Key);
                if (!idx.HasValue)
                {
                    continue;
                }

                // The position list for an index is created once and shared by every price list
                // mapped to that same index.
                if (!this.PricelistQtysIdx.ContainsKey(idx.Value))
                {
                    this.PricelistQtysIdx.Add(idx.Value, new List<int>());
                }
                var qtyidx = pair.Value.OrderBy(x => x).ToArray();
                // Sorting the quantities only matters for the count here: for each non-empty
                // stagger set, positions 0 to count-1 are added to the index list. Example: list A
                // has quantities 10, 50 and 100, and list B, sharing the same index, has 5. The
                // index then gets positions 0, 1 and 2, each added only once.
                for (int i = 0; i < qtyidx.Count(); i++)
                {
                    if (!this.PricelistQtysIdx[idx.Value].Contains(i))
                    {
                        this.PricelistQtysIdx[idx.Value].Add(i);
                    }
                }
            }
            LogController.Instance.ItemInfo("Skapade uppslag för stafflingar och id");
        }

        /// <summary>
        /// Builds the workbook from the default column set rather than a template, replaces
        /// ExcelModel with the generated model and writes it to path.
        /// </summary>
        public void SaveToExcel(string path) {
            LogController.Instance.CategoryOpen("Sparar data till Excel");

            try {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                // The cast is needed because GenerateExcelModel returns the interface. It holds
                // because the builder is created for ExcelFileModel.
                this.ExcelModel = (ExcelFileModel)this.GenerateExcelModel();
                this.ExcelModel.SaveToExcel(path);

                // Mode 2 reopens the file that was just written and strips stagger columns that
                // are empty, so it has to run after SaveToExcel.
                if (Globals.Instance.Settings.ExportArticlesMappingMode == 2) {
                    this.RemoveEmptyStaggers(path);
                }
                
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            } finally {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// Reads the saved sheet back, finds the stagger quantity columns that are empty together
        /// with their price column in every row, and removes both columns from the file by header
        /// name. If the file does not exist, the method does nothing.
        /// </summary>
        private void RemoveEmptyStaggers(string path) {
            if (!File.Exists(path)) {
                return;
            }

            try {
                // The column definitions are captured before ExcelModel is replaced by the
                // reloaded file, because they are needed to turn stagger identifiers into header
                // names.
                var columns = ExcelModel.ColumnItems.ToList();
                ExcelModel = new ExcelFileModel();
                this.ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.ArticleImportDataSheet, false);

                // Removal candidates and kept columns are collected as header texts. The price
                // column's header is taken to be "Pris " followed by the quantity column's header.
                var removed = new List<string>();
                var kept = new HashSet<string>();
                // Only the first data row's keys are used to find the stagger columns, so there
                // must be at least one data row. First() throws on an empty sheet.
                var staggercols = ExcelModel.DataItems.First().Dict
                    .Where(c => c.Key.StartsWith("PRICELIST_") 
                        && c.Key.Contains("_QTY_") 
                        && !c.Key.EndsWith("_PRICE"))
                    .Select(a => a.Key).ToList();

                // Rows form the outer loop and stagger columns the inner one, so a column's header
                // is added to removed or kept once for each row.
                foreach (var dataItem in ExcelModel.DataItems) {
                    // A column is removed only if it is empty in every row; any filled row
                    // keeps it.
                    foreach (var stagger in staggercols) {
                        // The header text comes from the column definitions of the model that was
                        // saved, matched by identifier. Identifiers with no definition are passed
                        // over.
                        var column = columns.FirstOrDefault(col => col.ColumnIdentifier == stagger);
                        if (column != null) {
                            // A stagger counts as empty in a row only when both its quantity cell
                            // and its "_PRICE" cell are blank or whitespace.
                            if (string.IsNullOrWhiteSpace(dataItem.GetValueAsString(stagger)) && string.IsNullOrWhiteSpace(dataItem.GetValueAsString(stagger + "_PRICE"))) {
                                removed.Add(column.ColumnName);
                                removed.Add("Pris " + column.ColumnName);
                            } else {
                                kept.Add(column.ColumnName);
                                kept.Add("Pris " + column.ColumnName);
                            }
                        }
                    }
                }
                // Example: stagger S is empty in rows 1 and 3 but filled in row 2. It ends up in
                // both collections, is filtered out here and stays in the file. Distinct then
                // removes the repeats that come from one header being added once per empty row.
                removed = removed.Where(r => !kept.Contains(r)).Distinct().ToList();

                if (removed.Any()) {
                    this.ExcelModel.RemoveColumns(path, removed);
                }

            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte ta bort tomma stafflingar", ex);
                throw;
            }
        }

        /// <summary>
        /// Works like the default overload, but the columns come from the template's items.
        /// Empty-stagger removal is not run on this path, whatever the mapping mode is.
        /// </summary>
        public void SaveToExcel(string path, ExportTemplate template) {
            LogController.Instance.CategoryOpen("Sparar data till Excel");

            // An empty or missing template is rejected before any logging category work starts.
            // Note that the category opened above is not closed on this path.
            if (template?.Items == null || template?.Items.Count == 0) {
                throw new Exception("Mappningen är tom, kontrollera inställningarna");
            }

            try {
                LogController.Instance.ItemInfo("Skapar Excel-fil från mappningar");
                this.ExcelModel = (ExcelFileModel)this.GenerateExcelModel(template);
                this.ExcelModel.SaveToExcel(path);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            } finally {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// Used by the template export. Columns are added for the ArticleExportDataSheet sheet, and
        /// AddDataFromMediator is then given this instance as the data source for the rows.
        /// </summary>
        private IExcelFileModel GenerateExcelModel(ExportTemplate t = null) {
            // The builder is created for the concrete ExcelFileModel type, which is the type both
            // SaveToExcel overloads cast back to.
            var builder = ExcelBuilder.Create<ExcelFileModel>();
            builder.AddColumnsFromTemplate(t, Globals.Instance.Settings.ArticleExportDataSheet);
            builder.AddDataFromMediator(this);

            return builder.ExcelModel;
        }

        /// <summary>
        /// Used for the default layout. Both the column setup and the row data take this instance
        /// as their source.
        /// </summary>
        public IExcelFileModel GenerateExcelModel() {
            var builder = ExcelBuilder.Create<ExcelFileModel>();
            builder.AddColumnsFromDefault(this);
            builder.AddDataFromMediator(this);

            return builder.ExcelModel;
        }

        /// <summary>
        /// Runs the import in a fixed order: parse the rows, reject an empty file or duplicate
        /// keys, convert bar code types, check existence, validate lengths, ask the user, then
        /// save. Early exits return a result with CancelBeforeImport set. Unexpected errors are
        /// logged at each level of nesting and rethrown.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma() {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

            try {
                try {
                    // Collects messages from every step. The same object is returned on an early
                    // cancel and after the import.
                    var resmodel = new SaveToVismaResultsModel();
                    // Gathers EXISTS and DOES_NOT_EXIST entries for every registry. It drives both
                    // the dialogs and the action lists that each import step reads.
                    var existsModel = new ExistsVismaModel();

                    // The Excel file has to be loaded first, and an empty sheet counts as not
                    // loaded.
                    if (this.ExcelModel == null || this.ExcelModel.DataItems == null || this.ExcelModel.DataItems.Count == 0) {
                        throw new ArgumentNullException("Excelmodel needs to be loaded first");
                    }

                    ArticlesModel artmodel;
                    PriceListsModel pricelistmodel;
                    ArticleGroupsModel artgroupmodel;
                    UnitsModel unitsModel;
                    ArticleAccountingModel accountingModel;
                    CountryModel countryModel;
                    PurchasePricesModel purchaseModel;
                    ArticleNamesModel articlenamesModel;
                    ImportActionsHelper actionhelper;

                    try {
                        LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                        // The out parameters receive new models built from the ExcelModel rows.
                        // The side registry models hold one entry per row, repeats and empty codes
                        // included, until they are reduced just before saving.
                        LoadDataFromItems(out artmodel, out pricelistmodel, out artgroupmodel, out unitsModel, out accountingModel, out countryModel, out purchaseModel, out articlenamesModel);
                    } catch (Exception ex) {
                        LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                        throw;
                    }

                    // Rows whose key could not be found are skipped while loading, so an empty
                    // article list here is reported as a file with no keyed rows.
                    if (artmodel.Articles == null || artmodel.Articles.Count == 0) {
                        resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", MessageType.ERROR, ExcelPadRegistrys.ARTICLES, "Inga rader", null));
                        LogController.Instance.ItemError("Inga rader som har nyckelvärde i filen.");
                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }

                    // Duplicates are compared after trimming but with case kept, so "A1" and "a1"
                    // are not treated as duplicates here.
                    var duplicates = artmodel.Articles.GroupBy(w => (w.Number ?? string.Empty).Trim()).Where(q => q.Count() > 1).ToArray();
                    // Each repeated key is listed with its count, and nothing is saved. Example:
                    // rows keyed " A1" and "A1 " both trim to A1 and give one entry with the count
                    // 2.
                    if (duplicates.Any()) {
                        resmodel.Items.Add(new SaveToVismaResultsModelItem("Det finns dubletter.", MessageType.ERROR, ExcelPadRegistrys.ARTICLES, "Dubletter", null));
                        LogController.Instance.ItemError("Det finns dubletter.");
                        resmodel.CancelBeforeImport = true;
                        foreach (var dup in duplicates) {
                            resmodel.Items.Add(new SaveToVismaResultsModelItem($"{dup.Count()} förekomster i filen", MessageType.ERROR, ExcelPadRegistrys.ARTICLES, dup.Key, null));
                        }
                        return resmodel;
                    }

                    // Bar code type names are turned into numbers before the existence check,
                    // because ValidateSideregistryExistence compares the numeric Bar_code_type.
                    try {
                        LogController.Instance.ItemInfo("Transformerar data i Excel-filen");
                        this.TransformFields(artmodel);
                    } catch (Exception ex) {
                        LogController.Instance.ItemError("Kunde inte transformera data i Excel-filen.", ex);
                        throw;
                    }

                    try {
                        LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma");
                        // All four existence checks run before any dialog is shown, and their
                        // results go into one shared model, so Ask and ImportActionsHelper work
                        // from the results for every registry.
                        existsModel.Items.AddRange(this.ValidateArticleExistence(artmodel));
                        existsModel.Items.AddRange(this.ValidateSideregistryExistence(artmodel));
                        existsModel.Items.AddRange(this.ValidatePricelistsExistence(pricelistmodel));
                        existsModel.Items.AddRange(this.ValidateArticleNamesExistence(articlenamesModel));

                        // The existence results are attached to the result even when validation
                        // cancels the import below.
                        resmodel.Exists = existsModel;

                        LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
                        // Runs after TransformFields. With long text mode 1 it shortens string
                        // properties on the article objects themselves, so the articles that are
                        // saved carry the shortened values.
                        resmodel.Items.AddRange(this.ValidateArticleRules(artmodel));
                        // Any VALIDATION message stops the import before the user is asked
                        // anything, so no dialogs are shown for a file that is going to be
                        // rejected.
                        if (resmodel.HasMessageType(MessageType.VALIDATION)) {
                            LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                            resmodel.CancelBeforeImport = true;
                            return resmodel;
                        }

                        actionhelper = new ImportActionsHelper(existsModel);
                        // Ask shows modal dialogs and writes the user's choices into actionhelper.
                        // Every import step below reads those choices.
                        Ask(existsModel, actionhelper);

                        //Börja importera
                        LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
                        // A CANCEL choice for any registry stops the whole import before anything
                        // is written.
                        if (actionhelper.Has(ExcelPadAddUpdateAction.CANCEL)) {
                            LogController.Instance.ItemInfo("Hittade matchande avbrytsregler, avbryter import. Kontrollera fel och försök igen.");
                            // The cancel choices are turned into result items, so the returned
                            // result lists what stopped the import.
                            resmodel.Items.AddRange(actionhelper.GenerateResultsFromCancel());
                            resmodel.CancelBeforeImport = true;
                            return resmodel;
                        }
                        LogController.Instance.ItemInfo("Allt verkar i sin ordning, fortsätter.");
                    } catch (Exception ex) {
                        LogController.Instance.ItemError("Kunde inte validera data.", ex);
                        throw;
                    }

                    try {
                        #region Grupper
                        try {
                            // Each side registry is reduced to one item per code, taking the first
                            // row, and empty codes are dropped. A failure in one registry is
                            // logged and reported as an error item, and the next one still runs.
                            artgroupmodel.Items = artgroupmodel.Items.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.First()).ToList();
                            ImportArticleGroups(resmodel, artgroupmodel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera artikelgrupper", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera artikelgrupper: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.ARTICLEGROUPS, string.Empty, null));
                        }

                        try {
                            unitsModel.Units = unitsModel.Units.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.First()).ToList();
                            ImportUnits(resmodel, unitsModel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera enheter", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera enheter: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.UNITS, string.Empty, null));
                        }

                        try {
                            accountingModel.Items = accountingModel.Items.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.First()).ToList();
                            this.ImportAccountingCodes(resmodel, accountingModel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera konteringar", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera konteringar: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.ACCOUNTINGCODES, string.Empty, null));
                        }

                        try {
                            countryModel.Items = countryModel.Items.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.First()).ToList();
                            this.ImportCountryCodes(resmodel, countryModel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera landskoder", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera landskoder: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.COUNTRYCODES, string.Empty, null));
                        }
                        #endregion
                        #region Artiklar
                        // Only article upsert
                        try {
                            // Runs after the side registry imports. Side registry values the user
                            // chose to skip are cleared on each article inside ImportArticles
                            // before it saves them.
                            this.ImportArticles(resmodel, artmodel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera artiklar", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera artiklar: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.ARTICLES, string.Empty, null));
                            
                        }

                        // Only inköpspriser upsert
                        try {
                            // Purchase prices are made unique per article, supplier, quantity
                            // (null counted as 0) and base flag, keeping the first row.
                            purchaseModel.Items = purchaseModel.Items.GroupBy(x => new { x.ArticleNumber, x.SupplierNumber, Quantity = x.Quantity.GetValueOrDefault(), x.Base }).Select(gr => gr.FirstOrDefault()).ToList();
                            this.ImportPurchasePrices(resmodel, purchaseModel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera inköpspriser", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera inköpspriser: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.PURCHASEPRICES, string.Empty, null));
                            
                        }

                        try {
                            // Price list headers are saved before their items, so that the items'
                            // price list codes exist.
                            ImportPricelists(resmodel, pricelistmodel, actionhelper);
                            ImportPricelistItems(resmodel, pricelistmodel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera prislistor", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera prislistor: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.PRICELIST, string.Empty, null));
                        }

                        try {
                            // Language names are saved last, after the articles they belong to.
                            this.ImportArticleNames(resmodel, articlenamesModel, actionhelper);
                        } catch (Exception ex) {
                            LogController.Instance.ItemError("Misslyckades att importera språk", ex);
                            resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera språk: " + ex.Message, MessageType.ERROR, ExcelPadRegistrys.LANGUAGECODES, string.Empty, null));
                        }
                        #endregion
                    } catch (Exception ex) {
                        // Only exceptions thrown outside the per-registry handlers reach this
                        // point. A failure in one registry has already become an ERROR result item
                        // and did not stop the registries after it.
                        LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
                        throw;
                    }
                    // Returned with CancelBeforeImport unset. The result items from each save
                    // carry their own message types.
                    return resmodel; 
                } catch (Exception ex) {
                    LogController.Instance.ItemError("Problem vid import", ex);
                    throw;
                }
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte spara artikeladata", ex);
                throw;
            } finally {
                // Closes the category opened at the start on every path, including the early
                // returns from the nested blocks.
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// Each registry is asked about only when its rule setting is 1. For any other value the
        /// registry keeps whatever default ImportActionsHelper gave it from existsModel.
        /// </summary>
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionhelper) {
            // Dialogs come in this order: articles, accounting codes, article groups, countries,
            // suppliers, units and language names. For each registry the question about existing
            // records comes before the one about missing records. Price lists and bar code types
            // get no dialog, so they keep the helper's starting actions.
            if (Globals.Instance.Settings.RulesExistsArticle == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.ARTICLES);
            }
            if (Globals.Instance.Settings.RulesNotExistsArticle == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.ARTICLES);
            }

            if (Globals.Instance.Settings.RulesExistsAccount == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.ACCOUNTINGCODES);
            }
            if (Globals.Instance.Settings.RulesNotExistsAccount == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.ACCOUNTINGCODES);
            }

            if (Globals.Instance.Settings.RulesExistsArticleGroup == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.ARTICLEGROUPS);
            }
            if (Globals.Instance.Settings.RulesNotExistsArticleGroup == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.ARTICLEGROUPS);
            }

            if (Globals.Instance.Settings.RulesExistsCountry == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.COUNTRYCODES);
            }
            if (Globals.Instance.Settings.RulesNotExistsCountry == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.COUNTRYCODES);
            }

            if (Globals.Instance.Settings.RulesExistsSupplier == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.SUPPLIERNR);
            }
            if (Globals.Instance.Settings.RulesNotExistsSupplier == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.SUPPLIERNR);
            }

			if (Globals.Instance.Settings.RulesExistsUnit == 1)
            {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.UNITS);
			}
			if (Globals.Instance.Settings.RulesNotExistsUnit == 1)
            {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.UNITS);
			}

            // Språk
            if (Globals.Instance.Settings.RulesExistsArticleNames == 1) {
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.LANGUAGECODES);
            }
            if (Globals.Instance.Settings.RulesNotExistsArticleNames == 1) {
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.LANGUAGECODES);
            }
        }

        /// <summary>
        /// Shows the dialog only when there are missing records for this registry. The chosen
        /// action is applied to all of them together.
        /// </summary>
        private static void AskAndUpdateNotExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, ExcelPadRegistrys reg) {
            var existermodel = existsModel.GetExistence(ExistenceType.DOES_NOT_EXIST, reg);
            if (existermodel != null && existermodel.Count() > 0) {
                SelectNotExistsActionForm selector = new SelectNotExistsActionForm(existermodel, reg);
                // ShowDialog blocks until the user closes the form. selector.Action is read
                // afterwards, however the form was closed, and applied to every record in
                // existermodel.
                selector.ShowDialog();
                actionhelper.Update(existermodel, selector.Action);
            }
        }

        private static void AskAndUpdateExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, ExcelPadRegistrys reg) {
            var existermodel = existsModel.GetExistence(ExistenceType.EXISTS, reg);
            if (existermodel != null && existermodel.Count() > 0) {
                SelectExistsActionForm selector = new SelectExistsActionForm(existermodel, reg);
                selector.ShowDialog();
                // Same flow as for missing records, using the form for records that already exist.
                actionhelper.Update(existermodel, selector.Action);
            }
        }
        /// <summary>
        /// Saves the language names whose keys are in the ADD set and those in the UPDATE set, in
        /// two separate Save calls, and adds one ACTION message for each DONOTHING key. Each item's
        /// key is upper-cased before it is compared with the helper's sets.
        /// </summary>
        private void ImportArticleNames(SaveToVismaResultsModel resmodel,
            ArticleNamesModel articlenamesModel, ImportActionsHelper actionHelper) {

            try {
                var add = actionHelper.Get(ExcelPadRegistrys.LANGUAGECODES, ExcelPadAddUpdateAction.ADD);
                var update = actionHelper.Get(ExcelPadRegistrys.LANGUAGECODES, ExcelPadAddUpdateAction.UPDATE);
                var donothing = actionHelper.Get(ExcelPadRegistrys.LANGUAGECODES, ExcelPadAddUpdateAction.DONOTHING);



                LogController.Instance.ItemInfo($"Språk: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count} ");

                #region Add
                if (add.Count > 0) {
                    // ADD and UPDATE go through the same static Save. The split only produces
                    // separate counts and separate batches of results.
                    var articleaddmodel = ArticleNamesModel.Save(
                        articlenamesModel.Items.Where(x => add.Contains(x.Key.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(articleaddmodel);
                }
                #endregion
                #region Update
                if (update.Count > 0) {
                    var articleupdatemodel = ArticleNamesModel.Save(
                        articlenamesModel.Items.Where(x => update.Contains(x.Key.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(articleupdatemodel);
                }
                #endregion
                #region OnlyMessages
                foreach (var dn in donothing) {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med språk {dn} i enhlighet med inställningarna", MessageType.ACTION, ExcelPadRegistrys.LANGUAGECODES, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion

            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara språk", ex);
                throw;
            }
        }

        /// <summary>
        /// Produces one existence entry per language name item, not per distinct key, so several
        /// items with the same key give several entries.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateArticleNamesExistence(ArticleNamesModel articlenamesModel) {
            var resultModel = new List<ExistsVismaModelItem>();
            foreach (var item in articlenamesModel.Items) {
                // The cache is looked up with the raw key, not an upper-cased one as in the other
                // registries.
                if (!ArticleNamesModel.Instance.Cache.TryGetValue(item.Key, out var fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Språk {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.LANGUAGECODES, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Språk {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.LANGUAGECODES, item.Key, item));
                }
            }
            return resultModel.ToArray();
        }

        /// <summary>
        /// Saves the base purchase prices built from the file. Rows whose supplier the user chose
        /// to skip are left out, and each of them gets an ACTION message instead.
        /// </summary>
        private void ImportPurchasePrices(SaveToVismaResultsModel resmodel, PurchasePricesModel purchaseModel, ImportActionsHelper actionHelper) {
            try {
                // Suppliers the user chose to skip make every purchase price row for that supplier
                // skipped. The supplier number is upper-cased to match the keys from the helper.
                var suppnonexistent = actionHelper.Get(ExcelPadRegistrys.SUPPLIERNR, ExcelPadAddUpdateAction.DONOTHING).Where(x => !string.IsNullOrEmpty(x));
                // Example: with supplier "s1" set to do nothing (held as "S1"), rows for both s1
                // and S1 are skipped. Rows with no supplier never match.
                var skippedPurchasePrices = purchaseModel.Items.Where(x => !string.IsNullOrEmpty(x.SupplierNumber)).Where(x => suppnonexistent.Contains(x.SupplierNumber.ToUpper())).ToArray();
                if (skippedPurchasePrices != null) {
                    foreach (var skippedPrice in skippedPurchasePrices) {
                        resmodel.Items.Add(new SaveToVismaResultsModelItem($"Hoppade inköpspris {skippedPrice.ToString()} eftersom att inte leverantörens hittades", MessageType.ACTION, ExcelPadRegistrys.PURCHASEPRICES, skippedPrice.Key, skippedPrice));
                    }
                }

                // Rows with no supplier or no article number are dropped silently, with no result
                // message.
                var toSave = purchaseModel.Items.Except(skippedPurchasePrices).Where(x => (
                    !string.IsNullOrEmpty(x.SupplierNumber) && !string.IsNullOrEmpty(x.ArticleNumber)));

                // toSave is a deferred query. It is evaluated once for the count and again by
                // ToArray below.
                LogController.Instance.ItemInfo($"Inköpspriser: Skapar/uppdaterar {toSave.Count()} ");
                // Every remaining row goes into one call. Purchase prices are not filtered by the
                // choices made for articles, so prices are sent even for articles set to do
                // nothing.
                var saveres = PurchasePricesModel.SaveBasePrices(toSave.ToArray());
                resmodel.Items.AddRange(saveres);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara inköpspriser", ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the bar code type name read from the file into its numeric value on
        /// Bar_code_type. A name that BarcodeHelper does not recognise leaves any value already in
        /// Bar_code_type unchanged.
        /// </summary>
        private void TransformFields(ArticlesModel articlemodel) {
            foreach (var item in articlemodel.Articles) {
                if (!string.IsNullOrEmpty(item.Bar_code_type_string)) {
                    var bct = BarcodeHelper.GetByName(item.Bar_code_type_string);
                    if (bct.HasValue) {
                        
                        // The value goes through double because Bar_code_type is a nullable
                        // double. ValidateSideregistryExistence later casts it back to int.
                        item.Bar_code_type = (double)bct.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Checks string lengths against each property's VismaAttribute limits, then shortens,
        /// reports or ignores over-long values according to ArticlesLongTextMode. The property list
        /// comes from the first article's type, so at least one article is needed. SaveToVisma
        /// makes sure of that before calling.
        /// </summary>
        private SaveToVismaResultsModelItem[] ValidateArticleRules(ArticlesModel articlemodel) {
            var resultModel = new List<SaveToVismaResultsModelItem>();

            // Extract all attributes that are of type VismaAttribute for articles
            var vismaAttributes = ExcelPadAttributeHelper.VismaAttributesDict(articlemodel.Articles.First().GetType());
            // Only public instance properties are examined. The attribute dictionary decides which
            // of them have limits.
            var props = articlemodel.Articles.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            // loop through all articles so we can validate them
            foreach (var item in articlemodel.Articles) {
                // value length validation

                foreach (var prop in props.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length)) {
                    // The length of every property is computed first, including properties with no
                    // limit, and only then filtered through the attribute lookup. Example: a
                    // 45-character string property with MaxLength 40 passes all the conditions
                    // below.
                    if (vismaAttributes.TryGetValue(prop.Key, out VismaAttribute visAttr)) {
                        // The length check applies only to writable string properties with a
                        // MaxLength and no decimals. Length is the ToString length, with null
                        // counting as 0.
                        if ((visAttr.NumDecimals.GetValueOrDefault() <= 0) && visAttr.MaxLength.HasValue 
                            && !visAttr.ReadOnly && (prop.Value > visAttr.MaxLength.GetValueOrDefault()) 
                            && visAttr.MaxLength.HasValue && (prop.Key.PropertyType == typeof(string))) {
                            // Long text mode 1 shortens the text and gives a warning. Mode 0 gives
                            // a VALIDATION message, which cancels the import. Any other mode lets
                            // the value through unchanged.
                            if (Globals.Instance.Settings.ArticlesLongTextMode == 1) {
                                // Example: with MaxLength 40 the first 40 characters are kept and
                                // the rest are dropped.
                                var max = visAttr.MaxLength.Value;

                                try {
                                    // Substring takes max characters from position 0. That fits
                                    // because the length was already found to be greater than max.
                                    var adjustedString = prop.Key.GetValue(item).ToString().Substring(0, max);
                                    prop.Key.SetValue(item, adjustedString);
                                    resultModel.Add(new SaveToVismaResultsModelItem($"Fält {visAttr.Name} är för långt. Kortades ner automatiskt.",
                                        MessageType.WARNING, ExcelPadRegistrys.ARTICLES, item.Number, item));
                                } catch (Exception ex) {
                                    LogController.Instance.ItemError($"Kunde inte korta ner fält {visAttr.Name} för artikel {item.Number}", ex);
                                    // If shortening fails, the error is logged, the property keeps
                                    // its full value and no result message is added.
                                    continue;
                                }
                            } else if (Globals.Instance.Settings.ArticlesLongTextMode == 0) {
                                resultModel.Add(new SaveToVismaResultsModelItem(
                                    $"Fält {visAttr.Name} är för långt. Angivet {prop.Value} får max vara {visAttr.MaxLength}",
                                    MessageType.VALIDATION, ExcelPadRegistrys.ARTICLES, item.Number, item));
                            }
                        }
                    }
                }
            }
            return resultModel.ToArray();
        }

        /// <summary>
        /// Flattens the items of every price list built from the file and saves them in one call.
        /// </summary>
        private static void ImportPricelistItems(SaveToVismaResultsModel resmodel, PriceListsModel pricelistmodel, ImportActionsHelper rulesHelper) {
            try {
                var pricelistitems = pricelistmodel.PriceLists.SelectMany(x => x.Items).ToArray();

                // Items are saved no matter what action was chosen for their price list. Only the
                // price list headers are filtered by add, update or do-nothing.
                if (pricelistitems.Length > 0) {
                    // In SaveToVisma this runs right after ImportPricelists in the same try block,
                    // so a failed header save means the items are not saved.
                    var results = PricelistModelItem.Save(pricelistitems);
                    resmodel.Items.AddRange(results);
                }
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara stafflingar", ex);
                throw;
            }
        }

        /// <summary>
        /// Applies the add, update and do-nothing pattern to the price list headers, matched by
        /// upper-cased code.
        /// </summary>
        private static void ImportPricelists(SaveToVismaResultsModel resmodel, PriceListsModel pricelistmodel, ImportActionsHelper rulesHelper) {
            try {
                //The task of this method is to upsert pricelist, not the items, separate them.
                var add = rulesHelper.Get(ExcelPadRegistrys.PRICELIST, ExcelPadAddUpdateAction.ADD);
                var update = rulesHelper.Get(ExcelPadRegistrys.PRICELIST, ExcelPadAddUpdateAction.UPDATE);
                var donothing = rulesHelper.Get(ExcelPadRegistrys.PRICELIST, ExcelPadAddUpdateAction.DONOTHING);

                LogController.Instance.ItemInfo($"Prislistor: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count} ");

                #region Add
                if (add.Count > 0) {
                    // The selected PriceListModel objects are the same ones whose items
                    // ImportPricelistItems saves next.
                    var pricelistaddmodel = PriceListsModel.Save(
                        pricelistmodel.PriceLists.Where(x => add.Contains(x.Code.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(pricelistaddmodel);
                }
                #endregion
                #region Update
                if (update.Count > 0) {
                    var pricelistupdatemodel = PriceListsModel.Save(
                        pricelistmodel.PriceLists.Where(x => update.Contains(x.Code.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(pricelistupdatemodel);
                }
                #endregion
                #region OnlyMessages
                foreach (var dn in donothing) {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med prislista {dn} i enlighet med inställningarna", MessageType.ACTION, ExcelPadRegistrys.PRICELIST, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara prislistor", ex);
                throw;
            }
        }

        /// <summary>
        /// Same pattern for country codes. There is no handler in this method, so an exception goes
        /// straight to the per-registry handler in SaveToVisma, which records an ERROR item and
        /// moves on.
        /// </summary>
        private void ImportCountryCodes(SaveToVismaResultsModel resmodel,
            CountryModel countryModel, ImportActionsHelper rulesHelper) {
            var add = rulesHelper.Get(ExcelPadRegistrys.COUNTRYCODES, ExcelPadAddUpdateAction.ADD);
            var update = rulesHelper.Get(ExcelPadRegistrys.COUNTRYCODES, ExcelPadAddUpdateAction.UPDATE);
            var donothing = rulesHelper.Get(ExcelPadRegistrys.COUNTRYCODES, ExcelPadAddUpdateAction.DONOTHING);

            LogController.Instance.ItemInfo($"Landskoder: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count}");

            #region Add
            if (add.Count > 0) {
                var countryaddmodel = CountryModel.Save(
                    countryModel.Items.Where(x => add.Contains(x.Code.ToUpper()))
                    .ToArray());
                resmodel.Items.AddRange(countryaddmodel);
            }
            #endregion
            #region Update
            if (update.Count > 0) {
                var countryupdatemodel = CountryModel.Save(
                    countryModel.Items.Where(x => update.Contains(x.Code.ToUpper()))
                    .ToArray());
                resmodel.Items.AddRange(countryupdatemodel);
            }
            #endregion
            #region OnlyMessages
            foreach (var dn in donothing) {
                resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med landskoder {dn}",
                    MessageType.ACTION, ExcelPadRegistrys.COUNTRYCODES, ExcelPadAddUpdateAction.DONOTHING, dn));
            }
            #endregion
        }

        /// <summary>
        /// Accounting items carry only their code. Text, profit centre, project and stock change
        /// account are left null by CreateAccountingModel.
        /// </summary>
        private void ImportAccountingCodes(SaveToVismaResultsModel resmodel,
            ArticleAccountingModel accountingModel, ImportActionsHelper rulesHelper) {
            try {
                var add = rulesHelper.Get(ExcelPadRegistrys.ACCOUNTINGCODES, ExcelPadAddUpdateAction.ADD);
                var update = rulesHelper.Get(ExcelPadRegistrys.ACCOUNTINGCODES, ExcelPadAddUpdateAction.UPDATE);
                var donothing = rulesHelper.Get(ExcelPadRegistrys.ACCOUNTINGCODES, ExcelPadAddUpdateAction.DONOTHING);

                LogController.Instance.ItemInfo($"Artikelkonteringar: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med  {donothing.Count}");

                #region Add               
                if (add.Count > 0) {
                    var accountingAddModel = ArticleAccountingModel.Save(
                            accountingModel.Items.Where(x => add.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(accountingAddModel);
                }
                #endregion
                #region Update
                if (update.Count > 0) {
                    var accountingUpdateModel = ArticleAccountingModel.Save(
                            accountingModel.Items.Where(x => update.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(accountingUpdateModel);
                }
                #endregion
                #region OnlyMessages
                foreach (var dn in donothing) {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gr inget med artikelkontering {dn} i enlighet med inställningarna",
                        MessageType.ACTION, ExcelPadRegistrys.ACCOUNTINGCODES, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion

            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara konteringskoder", ex);
                throw;
            }
        }

		/// <summary>
		/// SaveToVisma drops null and empty codes before this runs, so x.Code is set for every unit
		/// filtered here.
		/// </summary>
		private static void ImportUnits(SaveToVismaResultsModel resmodel, UnitsModel unitsModel, ImportActionsHelper rulesHelper)
		{
            try
            {
                var add = rulesHelper.Get(ExcelPadRegistrys.UNITS, ExcelPadAddUpdateAction.ADD);
                var update = rulesHelper.Get(ExcelPadRegistrys.UNITS, ExcelPadAddUpdateAction.UPDATE);
                var donothing = rulesHelper.Get(ExcelPadRegistrys.UNITS, ExcelPadAddUpdateAction.DONOTHING);

                LogController.Instance.ItemInfo($"Enheter: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count}");

                #region Add               
                if (add.Count > 0)
                {
                    var unitsAddModel = UnitsModel.Save(
                            unitsModel.Units.Where(x => add.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(unitsAddModel);
                }
                #endregion
                #region Update
                if (update.Count > 0)
                {
                    var unitsUpdateModel = UnitsModel.Save(
                            unitsModel.Units.Where(x => update.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(unitsUpdateModel);
                }
                #endregion
                #region OnlyMessages
                foreach (var dn in donothing)
                {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med enhet {dn} i enlighet med inställningarna",
                        MessageType.ACTION, ExcelPadRegistrys.UNITS, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att spara enheter", ex);
                throw;
            }
        }

		/// <summary>
		/// Groups are filtered the same way. SaveToVisma kept the first row for each code, and its
		/// Text is null, so only the codes are sent.
		/// </summary>
		private static void ImportArticleGroups(SaveToVismaResultsModel resmodel,
            ArticleGroupsModel artgroupmodel, ImportActionsHelper rulesHelper) {
            try {
                var add = rulesHelper.Get(ExcelPadRegistrys.ARTICLEGROUPS, ExcelPadAddUpdateAction.ADD);
                var update = rulesHelper.Get(ExcelPadRegistrys.ARTICLEGROUPS, ExcelPadAddUpdateAction.UPDATE);
                var donothing = rulesHelper.Get(ExcelPadRegistrys.ARTICLEGROUPS, ExcelPadAddUpdateAction.DONOTHING);

                LogController.Instance.ItemInfo($"Artikelgrupper: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count}");

                #region Add               
                if (add.Count > 0) {
                    var articleGroupAddModel = ArticleGroupsModel.Save(
                            artgroupmodel.Items.Where(x => add.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(articleGroupAddModel);
                }
                #endregion
                #region Update
                if (update.Count > 0) {
                    var articleGroupUpdateModel = ArticleGroupsModel.Save(
                            artgroupmodel.Items.Where(x => update.Contains(x.Code.ToUpper()))
                            .ToArray());
                    resmodel.Items.AddRange(articleGroupUpdateModel);
                }
                #endregion
                #region OnlyMessages
                foreach (var dn in donothing) {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med artikelgrupp {dn} i enlighet med inställningarna",
                        MessageType.ACTION, ExcelPadRegistrys.ARTICLEGROUPS, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion

            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara artikelgrupper", ex);
                throw;
            }
        }

        /// <summary>
        /// Clears references to skipped side registry values on each article, then saves the
        /// articles in the ADD and UPDATE sets and reports the DONOTHING ones.
        /// </summary>
        private void ImportArticles(SaveToVismaResultsModel resmodel, ArticlesModel artmodel, ImportActionsHelper rulesHelper) {
            try {
                var add = rulesHelper.Get(ExcelPadRegistrys.ARTICLES, ExcelPadAddUpdateAction.ADD);
                var update = rulesHelper.Get(ExcelPadRegistrys.ARTICLES, ExcelPadAddUpdateAction.UPDATE);
                var donothing = rulesHelper.Get(ExcelPadRegistrys.ARTICLES, ExcelPadAddUpdateAction.DONOTHING);

                // This is a new list holding the same article objects, so clearing fields below
                // also changes the articles in artmodel.
                List<ArticleModel> articlesToSave = new List<ArticleModel>(artmodel.Articles);

                try {
                    // Only the DONOTHING sets are gathered, one per side registry. Values set to
                    // add or update keep their reference on the article.
                    var skipsidereg = new Dictionary<ExcelPadRegistrys, HashSet<string>> {
                            { ExcelPadRegistrys.ACCOUNTINGCODES, rulesHelper.Get(ExcelPadRegistrys.ACCOUNTINGCODES, ExcelPadAddUpdateAction.DONOTHING) },
                            { ExcelPadRegistrys.BARCODETYPES, rulesHelper.Get(ExcelPadRegistrys.BARCODETYPES, ExcelPadAddUpdateAction.DONOTHING) },
                            { ExcelPadRegistrys.COUNTRYCODES, rulesHelper.Get(ExcelPadRegistrys.COUNTRYCODES, ExcelPadAddUpdateAction.DONOTHING) },
                            { ExcelPadRegistrys.ARTICLEGROUPS, rulesHelper.Get(ExcelPadRegistrys.ARTICLEGROUPS, ExcelPadAddUpdateAction.DONOTHING) },
                            { ExcelPadRegistrys.UNITS, rulesHelper.Get(ExcelPadRegistrys.UNITS, ExcelPadAddUpdateAction.DONOTHING) },
                            { ExcelPadRegistrys.SUPPLIERNR, rulesHelper.Get(ExcelPadRegistrys.SUPPLIERNR, ExcelPadAddUpdateAction.DONOTHING) },
                    };

                    foreach (var item in articlesToSave) {
                        // Side registry values the user chose to skip are cleared on the article,
                        // so the article can still be saved without a reference to a missing
                        // record. Comparison is in upper case.
                        if (skipsidereg[ExcelPadRegistrys.ACCOUNTINGCODES].Contains(item.Accounting_code?.ToUpper())) {
                            item.Accounting_code = null;
                        }

                        // Bar code types are matched by the number as text, the same form
                        // ValidateSideregistryExistence uses as the key.
                        if (skipsidereg[ExcelPadRegistrys.BARCODETYPES].Contains(item.Bar_code_type?.ToString().ToUpper())) {
                            item.Bar_code_type = null;
                        }

                        // A null field stays null: the ?. operator gives null, and Contains(null)
                        // is false unless a null key was put into the set.
                        if (skipsidereg[ExcelPadRegistrys.COUNTRYCODES].Contains(item.Land_of_origin_code?.ToUpper())) {
                            item.Land_of_origin_code = null;
                        }

                        if (skipsidereg[ExcelPadRegistrys.ARTICLEGROUPS].Contains(item.Group?.ToUpper())) {
                            item.Group = null;
                        }

                        if (skipsidereg[ExcelPadRegistrys.UNITS].Contains(item.Unit_code?.ToUpper())) {
                            item.Unit_code = null;
                        }

                        if (skipsidereg[ExcelPadRegistrys.SUPPLIERNR].Contains(item.Supplier_number?.ToUpper())) {
                            item.Supplier_number = null;
                        }
                    }
                } catch (Exception ex) {
                    // Logged at debug level and rethrown, so if clearing fails, no article is
                    // saved.
                    LogController.Instance.ItemDebug("Problem skipping side registrys", ex);
                    throw;
                }

                LogController.Instance.ItemInfo($"Artiklar: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {donothing.Count}");
                #region Add
                if (add.Count > 0) {
                    // Articles are matched on their upper-cased Number, which CreateArticleModels
                    // set from the row key.
                    var articleAddModel = ArticlesModel.Save(
                        articlesToSave.Where(x => add.Contains(x.Number.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(articleAddModel);
                }
                #endregion
                #region Update
                if (update.Count > 0) {
                    var articleUpdateModel = ArticlesModel.Save(
                        articlesToSave.Where(x => update.Contains(x.Number.ToUpper()))
                        .ToArray());
                    resmodel.Items.AddRange(articleUpdateModel);
                }
                #endregion
                #region Only messages
                foreach (var dn in donothing) {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med artikel {dn} i enlighet med inställningarna",
                        MessageType.ACTION, ExcelPadRegistrys.ARTICLES, ExcelPadAddUpdateAction.DONOTHING, dn));
                }
                #endregion
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara artiklar", ex);
                throw;
            }
        }

        /// <summary>
        /// Produces one entry per distinct code in the file. Codes are grouped as written but
        /// looked up upper-cased, so "pl" and "PL" give two entries for the same list.
        /// </summary>
        private ExistsVismaModelItem[] ValidatePricelistsExistence(PriceListsModel pricelistmodel) {
            var resultModel = new List<ExistsVismaModelItem>();
            foreach (var item in pricelistmodel.PriceLists.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because pricelist could have been added earlier.
                if (!PriceListsModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out var fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Prislista {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.PRICELIST, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Prislista {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.PRICELIST, item.Key, item));
                }
            }

            return resultModel.ToArray();
        }

        /// <summary>
        /// Produces one entry per distinct article number in the file. Blank numbers are skipped.
        /// </summary>
        private ExistsVismaModelItem[] ValidateArticleExistence(ArticlesModel articlemodel) {
            var resultModel = new List<ExistsVismaModelItem>();
            if (articlemodel == null || articlemodel.Articles == null) {
                return resultModel.ToArray();
            }
            foreach (var item in articlemodel.Articles.GroupBy(x => x.Number).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because article could have been added earlier.
                if (!ArticlesModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out var fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Artikel {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.ARTICLES, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Artikel {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.ARTICLES, item.Key, item));
                }
            }
            return resultModel.ToArray();
        }

        /// <summary>
        /// Checks each side registry the articles refer to, with one entry per distinct value in
        /// each registry. Groups, accounting codes, units, countries and suppliers are looked up by
        /// upper-cased key in their model caches. Bar code types are checked against the
        /// BarcodeTypes enum.
        /// </summary>
        private ExistsVismaModelItem[] ValidateSideregistryExistence(ArticlesModel articlemodel) {
            var resultModel = new List<ExistsVismaModelItem>();

            foreach (var item in articlemodel.Articles.GroupBy(x => x.Group).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because sidereg could have been added earlier.
                if (!ArticleGroupsModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out var fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Artikelgrupp {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.ARTICLEGROUPS, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Artikelgrupp {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.ARTICLEGROUPS, item.Key, item));
                }
            }

            foreach (var item in articlemodel.Articles.GroupBy(x => x.Accounting_code).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because sidereg could have been added earlier.
                if (!ArticleAccountingModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out ArticleAccountingLookupModel fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Konto {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.ACCOUNTINGCODES, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Konto {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.ACCOUNTINGCODES, item.Key, item));
                }
            }

			foreach (var item in articlemodel.Articles.GroupBy(x => x.Unit_code ).Where(x => !string.IsNullOrEmpty(x.Key)))
			{
				//Need to use cache because sidereg could have been added earlier.
				if (!UnitsModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out UnitLookupModel fetcheditem))
				{
					resultModel.Add(new ExistsVismaModelItem($"Enhet {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.UNITS, item.Key, item));
				}
				else
				{
					resultModel.Add(new ExistsVismaModelItem($"Enhet {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.UNITS, item.Key, item));
				}
			}

			// The numeric type is compared as an int, and the key stored for the dialog is that
			// int as text, so 2.0 becomes "2". ImportArticles builds the same text form when it
			// clears skipped types.
			foreach (var item in articlemodel.Articles.GroupBy(x => x.Bar_code_type).Where(x => x.Key != null)) {
                //Barcode types are not maintainable but should be checked anyway against the known barcode types.
                if (!EnumHelper.ToKeyValuePair(typeof(BarcodeTypes)).Any(x => x.Key == (int)item.Key.Value)) {
                    resultModel.Add(new ExistsVismaModelItem($"Streckkodstyp {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.BARCODETYPES, ((int)item.Key.Value).ToString(), item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Streckkodstyp {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.BARCODETYPES, ((int)item.Key.Value).ToString(), item));
                }
            }


            foreach (var item in articlemodel.Articles.GroupBy(x => x.Land_of_origin_code).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because sidereg could have been added earlier.
                if (!CountryModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out CountryLM fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Landskod {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.COUNTRYCODES, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Landskod {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.COUNTRYCODES, item.Key, item));
                }
            }

            // Suppliers are looked up in CacheNumber rather than in a Cache property.
            foreach (var item in articlemodel.Articles.GroupBy(x => x.Supplier_number).Where(x => !string.IsNullOrEmpty(x.Key))) {
                //Need to use cache because sidereg could have been added earlier.
                if (!SupplierModel.Instance.CacheNumber.TryGetValue(item.Key.ToUpper(), out SupplierModelItem fetcheditem)) {
                    resultModel.Add(new ExistsVismaModelItem($"Leverantör {item.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.SUPPLIERNR, item.Key, item));
                } else {
                    resultModel.Add(new ExistsVismaModelItem($"Leverantör {item.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.SUPPLIERNR, item.Key, item));
                }
            }
            return resultModel.ToArray();
        }

        /// <summary>
        /// Walks the ExcelModel rows in order, finds each row's article key according to the
        /// ArticlesImportKey setting, and adds the row's data to eight new models returned through
        /// the out parameters. A row without a key is skipped entirely. A failure in one part of a
        /// row is logged at debug level and the other parts still load.
        /// </summary>
        private string[] LoadDataFromItems(out ArticlesModel am
            , out PriceListsModel pm
            , out ArticleGroupsModel ag
            , out UnitsModel ug
            , out ArticleAccountingModel ac
            , out CountryModel co
            , out PurchasePricesModel po
            , out ArticleNamesModel an) {

            var articleNumberDuplicates = new List<string>();
            am = new ArticlesModel();
            pm = new PriceListsModel();
            ag = new ArticleGroupsModel();
            ug = new UnitsModel();
            ac = new ArticleAccountingModel();
            co = new CountryModel();
            po = new PurchasePricesModel();
            an = new ArticleNamesModel();
            // idx is 1-based and counts every row, skipped ones included, so the row numbers in
            // log messages follow the data row order.
            var idx = 0;
            
            //Input parameters are outs beacuse of loop dependencies.
            foreach (var row in this.ExcelModel.DataItems) {
                idx++;
                string artnr = null;
                try {
                    // Key mode 0 uses the article number column. Mode 1 looks up the supplier's
                    // article number first and falls back to the article number column. Mode 2
                    // uses a custom field lookup. A row with no key is skipped and none of its
                    // data is loaded.
                    if (Globals.Instance.Settings.ArticlesImportKey == 0) {
                        artnr = row.GetValueAsString(ExcelFields.ARTICLE_NUMBER);
                    } else {
                        if (Globals.Instance.Settings.ArticlesImportKey == 1) {
                            //Here it's search for artnr by lookup in purchase price (leverantörens artikelnummer) - updates article
                            artnr = this.GetKeyFromSupArtnr(row, idx);

                            if (string.IsNullOrEmpty(artnr)) {
                                artnr =row.GetValueAsString(ExcelFields.ARTICLE_NUMBER);
                            }
                        }

                        if (Globals.Instance.Settings.ArticlesImportKey == 2) {
                            // The stored integer setting is cast to ExcelFields to pick the file
                            // column. The name of the matching column in the art table comes from
                            // ArticlesImportCustomFieldVisma.
                            ExcelFields excelfield = (ExcelFields)Globals.Instance.Settings.ArticlesImportCustomFieldFile;
                            string vismafield = Globals.Instance.Settings.ArticlesImportCustomFieldVisma;

                            // A key mode other than 0, 1 or 2 leaves artnr null, so every row is
                            // skipped.
                            artnr = this.GetKeyFromCustomField(row, idx, excelfield, vismafield);
                        }
                    }

                    if (string.IsNullOrEmpty(artnr)) {
                        LogController.Instance.ItemInfo($"Kunde inte slå upp artikelnummer för rad #{idx}");
                        continue;
                    }
                } catch (Exception ex) {
                    // An exception from the key lookup, such as an invalid column name in mode 2,
                    // skips only this row. The same setting will throw again on the next row.
                    LogController.Instance.ItemError($"Kunde inte hämta ut artikelnummer för rad #{idx}", ex);
                    continue;
                }

                // Each registry model is built in its own try block, so bad data in one part of a
                // row does not stop the other parts from loading.
                try {
                    CreateArticleModels(am, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda artikeldata från Excel-filen för rad {idx}", ex);
                }

                #region inköpspriser
                try {
                    CreatePurchasePriceModels(po, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda artikeldata från Excel-filen för rad {idx}", ex);
                }
                #endregion
                #region pricelists
                try {
                    CreatePricelistModels(pm, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda prislistsdata från Excel-filen för rad {idx}", ex);
                }
                #endregion
                #region articlegroups
                try {
                    CreateArticleGroupsModel(ag, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda artikelgruppsdata från Excel-filen för rad {idx}", ex);
                }
                #endregion
                #region units
                try
                {
                    CreateUnitsModel(ug, row, artnr);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug($"Kunde inte ladda enhetsdata från Excel-filen för rad {idx}", ex);
                }
                #endregion
                #region landskoder
                try {
                    CreateCountryCodeModel(co, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda landsdata från Excel-filen för rad {idx}", ex);
                }

				#endregion
				#region konteringar
				try {
                    CreateAccountingModel(ac, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda konteringsdata från Excel-filen för rad {idx}", ex);
                }

                #endregion
                #region språk
                try {
                    CreatArticleNamesModel(an, row, artnr);
                } catch (Exception ex) {
                    LogController.Instance.ItemDebug($"Kunde inte ladda språk från Excel-filen för rad {idx}", ex);
                }
                #endregion

            }          

            return articleNumberDuplicates.ToArray();
        }

        /// <summary>
        /// Finds the article whose column vismasqlfield in the art table equals the row's value in
        /// excelfield. Returns null when no article or more than one article matches. Throws when
        /// the setting, the column name or the cell is not usable.
        /// </summary>
        public string GetKeyFromCustomField(ExcelDataItem row, int idx, ExcelFields excelfield, string vismasqlfield) {
            try {
                if (string.IsNullOrEmpty(vismasqlfield)) {
                    throw new ArgumentException("Måste ange visma-fält");
                }

                // The field name is put straight into the SQL text, so only word characters are
                // accepted as a column name.
                if (!Regex.IsMatch(vismasqlfield, @"^\w+$")) {
                    throw new ArgumentException("Ogiltigt visma-fält");
                }

                var val = row.GetValueAsString(excelfield);
                // An empty cell counts as an error, not as a failed match, so the handler below
                // logs it at error level and rethrows.
                if (string.IsNullOrEmpty(val)) {
                    throw new ArgumentException("Måste ange excel-fält");
                }

                // The lookup table is built once per mediator, on the first row that needs it, and
                // then reused for every later row.
                if (CustomDict == null) {
                    // Every article row is read in one query, and matching is then done in memory.
                    using (ODBCHelper oDBC = AdkUtils.GetSQLHelper(true)) {
                        using (OleDbCommand cmd = new OleDbCommand($"select artnr, {vismasqlfield} as value from art", oDBC.Connection)) {
                            OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                            DataTable dt = new DataTable();
                            da.Fill(dt);

                            var resultData = from DataRow dr in dt.Select()
                                             select dr;

                            // Values and article numbers have leading spaces trimmed, and empty
                            // values are left out. Example: two articles with value "X" give
                            // X→[a1,a2], and that row is then skipped as ambiguous.
                            CustomDict = resultData.Select(x => new
                            {
                                artnr = x["artnr"].ToString().TrimStart(),
                                val = x["value"].ToString().TrimStart()
                            }).Where(x => !string.IsNullOrEmpty(x.val))
                            .GroupBy(x => x.val)
                            .ToDictionary(x => x.Key, x => x.Select(y => y.artnr).ToArray());

                        }
                    }
                }

                // The cell value is matched exactly, including case and trailing spaces, because
                // the dictionary uses the default string comparison and only leading spaces were
                // trimmed from the keys.
                if (!CustomDict.TryGetValue(val, out var artnrs)) {
                    LogController.Instance.ItemDebug($"Kunde inte hittar artikel för rad #{idx}");
                    return null;
                }

                if (artnrs.Length > 1) {
                    LogController.Instance.ItemError($"Kunde inte hämta artikelnummer för rad via leverantörens artikelnummer \"{val}\", fick mer än en träff, hoppar över rad #{idx}");
                    return null;
                }

                // At this point exactly one article number remains.
                return artnrs.First();
            
            
            } catch (Exception ex) {
                LogController.Instance.ItemError($"Kunde inte hämta ut artikelnummer via uppslag", ex);
                throw;
            }

        }

        /// <summary>
        /// Adds one ArticleNameModel per language code mapped in the file, even when both of its
        /// text cells are empty. Example: the LANGUAGE_NAME and LANGUAGE_NAME2 columns for code EN
        /// become one item whose Text1 and Text2 come from those cells.
        /// </summary>
        private void CreatArticleNamesModel(ArticleNamesModel an, RegisterVAExcelPad.Models.Excel.ExcelItems.ExcelDataItem row, string artnr) {
            try {
                // Language columns are grouped by their source value, the language code, so that
                // each code pairs its name and name2 columns into one ArticleNameModel.
                var fields = ExcelModel.FieldToIdentifier
                    .Where(x => x.Key == ExcelFields.LANGUAGE_NAME || x.Key == ExcelFields.LANGUAGE_NAME2)
                    .SelectMany(x => x.Value, (x, y) => new { Field = x.Key, Identifiier = y, SrcVal = DictionaryHelper.Get(ExcelModel.IdentifierToSrcVal, y) })
                    .ToArray()
                    .GroupBy(x => x.SrcVal);

                foreach (var field in fields) {
                    try {
                        // Either identifier can be null when only one of a code's two columns is
                        // mapped.
                        var languageidentifier = field.FirstOrDefault(x => x.Field == ExcelFields.LANGUAGE_NAME)?.Identifiier;
                        var language2identifier = field.FirstOrDefault(x => x.Field == ExcelFields.LANGUAGE_NAME2)?.Identifiier;

                        var lang1 = row.GetValueAsString(languageidentifier);
                        var lang2 = row.GetValueAsString(language2identifier);

                        an.Items.Add(new ArticleNameModel() { ArticleNr = artnr, Code = field.Key, Text1 = lang1, Text2 = lang2 });
                    } catch (Exception ex) {
                        LogController.Instance.ItemError($"Kunde inte utläsa språk från fil för rad: {artnr}", ex);
                        // This rethrow ends the loop for the row, so language codes after the
                        // failing one are not added. The outer handler only logs, so the method
                        // itself does not throw.
                        throw;
                    }
                }

            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte ladda språk från Excel-filen för artnr {artnr}", ex);
            }
        }

        /// <summary>
        /// Looks up the row's supplier article number in the purchase price cache and returns the
        /// matching article number. When several articles share it, the row's supplier number
        /// chooses. Returns null when the cell is empty, nothing matches, or the choice cannot be
        /// made.
        /// </summary>
        private string GetKeyFromSupArtnr(ExcelDataItem row, int idx) {
            var val = row.GetValueAsString(ExcelFields.ARTICLE_MAIN_SUPPLIER_ARTICLE_NUMBER);
            if (string.IsNullOrEmpty(val)) {
                LogController.Instance.ItemError($"Kunde inte hämta artikelnummer för rad via leverantörens artikelnummer eftersom det är tomt, hoppar över rad #{idx}");
                return null;
            }

            // Both dictionaries are rebuilt from SupArtNrCache on each call: one holds only the
            // article numbers, the other the full cache entries.
            var dict = PurchasePricesModel.Instance.SupArtNrCache.ToDictionary(x => x.Key, x => x.Value.Select(y => y.ArticleNumber).ToArray());
            var dictOrigVal = PurchasePricesModel.Instance.SupArtNrCache.ToDictionary(x => x.Key);

            // ToDictionary was given no comparer, so the cell value has to match a cache key
            // exactly, including case.
            if (!dict.TryGetValue(val, out var artnrs)) {

                LogController.Instance.ItemDebug($"Hittade inte lev. artnr för rad #{idx}");
                return null;
            }

            // When more than one article shares the supplier's article number, the row's supplier
            // number decides. Comparison ignores case, and the first match wins.
            if (artnrs.Select(x => x?.ToUpper()).Distinct().Count() > 1) {
                
                var supnr = row.GetValueAsString(ExcelFields.ARTICLE_MAIN_SUPPLIER_NR);
                // Example: "X-1" maps to articles a1 and A2. The row's supplier S1 matches the
                // entry for A2, so A2 is returned with a warning.
                var found = dictOrigVal[val].Value.Where(q => q.SupplierNumber?.ToUpper() == supnr?.ToUpper()).FirstOrDefault();
                if (found != null) {
                    BELNOLIOCommonClasses.Logging.LogController.Instance.ItemWarning($"Mer än en träff för lev. artnr: \"{val}\" för rad #{idx}, valde {found.ArticleNumber}");
                    return found.ArticleNumber;
                }

                LogController.Instance.ItemError($"Fick mer än en träff för lev. artnr: \"{val}\" för rad #{idx}, hoppar över");
                return null;
            }

            // Reached when all matches are the same article once case is ignored. The first
            // spelling found is returned.
            return artnrs.FirstOrDefault();
        }

        /// <summary>
        /// Adds one base purchase price per keyed row, even when all of its cells are empty.
        /// ImportPurchasePrices later drops rows that have no supplier or no article number.
        /// </summary>
        private void CreatePurchasePriceModels(PurchasePricesModel pm, ExcelDataItem row, string artnr) {
            try {
                var price = row.GetValueAsDouble(ExcelFields.ARTICLE_MAIN_SUPPLIER_PRICE);
                var supartnr = row.GetValueAsString(ExcelFields.ARTICLE_MAIN_SUPPLIER_ARTICLE_NUMBER);

                var suppnr = row.GetValueAsString(ExcelFields.ARTICLE_MAIN_SUPPLIER_NR);

                pm.Items.Add(new PurchasePriceModel() {
                    ArticleNumber = artnr,
                    Base = true,
                    Price = price,
                    SupplierArticleNumber = supartnr,
                    SupplierNumber = suppnr
                });
            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte ladda inköpspriser från Excel-filen för artnr {artnr}", ex);
            }
        }

        /// <summary>
        /// Adds one accounting item per row, empty codes included. SaveToVisma removes empty and
        /// repeated codes before saving.
        /// </summary>
        private void CreateAccountingModel(ArticleAccountingModel ac, ExcelDataItem row, string artnr) {
            try {
                var ctr = row.GetValueAsString(ExcelFields.ARTICLE_ACCOUNTINGCODE);
                ac.Items.Add(new ArticleAccountingModelItem() { Code = ctr, Text = null, ProfitCentre = null, Project = null, AccountStockChange = null });
            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte ladda konteringskoder från Excel-filen för artnr {artnr}", ex);
            }
        }

        /// <summary>
        /// The country name cell is carried along with the code. ISO and decimals are left null.
        /// </summary>
        private void CreateCountryCodeModel(CountryModel co, ExcelDataItem row, string artnr) {
            try {
                var code = row.GetValueAsString(ExcelFields.ARTICLE_LAND_OF_ORIGIN_CODE);
                var text = row.GetValueAsString(ExcelFields.ARTICLE_LAND_OF_ORIGIN);
                
                co.Items.Add(new CountryModelItem() { Code = code, Name = text, ISO = null, Decimals = null});
            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte ladda enheter från Excel-filen för artnr {artnr}", ex);
            }
        }

        private void CreateUnitsModel(UnitsModel ug, ExcelDataItem row, string artnr)
        {
            try
            {
                var code = row.GetValueAsString(ExcelFields.ARTICLE_UNIT_CODE);

                ug.Units.Add(new UnitModelItem() { Code = code, Text = null, ISO = null, Decimals = null });
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug($"Kunde inte ladda enheter från Excel-filen för artnr {artnr}", ex);
            }
        }

        private void CreateArticleGroupsModel(ArticleGroupsModel ag, ExcelDataItem row, string artnr) {
            try {
                var code = row.GetValueAsString(ExcelFields.ARTICLE_ARTICLEGROUP);
                
                ag.Items.Add(new ArticleGroupItemModel() { Code = code, Text = null});
            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte ladda artikelgrupp från Excel-filen för artnr {artnr}", ex);
            }
        }
        
        /// <summary>
        /// Gathers the row's price list codes, prices and stagger quantities as index tuples and
        /// passes them to the overload that builds price lists and items in pm. If that throws, the
        /// error is logged and anything added to pm before the failure stays there.
        /// </summary>
        private void CreatePricelistModels(PriceListsModel pm, ExcelDataItem row, string artnr) {
            try {
                var pricecodes = this.LoadPriceCodes(row);
                var priceqtys = this.LoadQtyPrices(row);
                var qtys = this.LoadQtys(row);

                this.CreatePricelistModels(pricecodes, priceqtys, qtys, pm, artnr);
            } catch (Exception ex) {                
                LogController.Instance.ItemDebug("Kunde inte ladda prislistor från Excel-filen", ex);
            }
        }

        /// <summary>
        /// Builds one ArticleModel from the row. Each writable mapped property is copied from its
        /// cell using the getter that fits the property type. Extended fields, the bar code type
        /// name, notes and the key are then added. The article goes into am only if nothing throws,
        /// but it is returned either way.
        /// </summary>
        private static ArticleModel CreateArticleModels(ArticlesModel am, ExcelDataItem row, string artnr) {
            ArticleModel item = new ArticleModel();
            try {


                // Only those marked as not read only    
                foreach (var prop in ExcelPadAttributeHelper.VismaAttributesDict(typeof(ArticleModel)).Where(x => x.Value.ReadOnly == false)) {
                    if (prop.Value != null) {
                        // cell value
                        var field = prop.Value.ExcelField;
                        // Empty cells are skipped, so the property keeps its default instead of
                        // being set to an empty value.
                        if (string.IsNullOrEmpty(row.GetValueAsString(field))) {
                            continue;
                        }

                        // Nullable types are unwrapped, so int? is read the same way as int.
                        // Properties of types other than string, int, double and bool are not set.
                        var type = Nullable.GetUnderlyingType(prop.Key.PropertyType);
                        if (type == null) {
                            type = prop.Key.PropertyType;
                        }

                        if (type == typeof(string)) {
                            prop.Key.SetValue(item, row.GetValueAsString(field));
                        } else if (type == typeof(int)) {
                            prop.Key.SetValue(item, row.GetValueAsInt(field));
                        } else if (type == typeof(double)) {
                            prop.Key.SetValue(item, row.GetValueAsDouble(field));
                        } else if (type == typeof(bool)) {
                            prop.Key.SetValue(item, row.GetValueAsBoolean(field));
                        }
                    }
                }

                // Extended fields are matched by column name without regard to case, using either
                // the short or the full report name, and only when the license has the feature.
                if (Globals.GetExcelImExportLicense().GetFeatureAsBool("Fria fält")) {
                    // Every column of the row is compared against the extended field definitions,
                    // and the first match for each column is used.
                    var cols = row.Dict.Keys.ToArray();

                    for (int i = 0; i < cols.Length; i++) {
                        var col = cols[i];
                        var extField = AdminController.Instance.DataModelManager.ExtendedFields.FirstOrDefault(w => w.ReportFieldName.ToLower() == col.ToLower() || w.ReportFullFieldName.ToLower() == col.ToLower());

                        if (extField != null) {
                            var extFieldValue = new ExtendedFieldValue {
                                Field = extField,
                                Value = row.Dict[col]
                            };

                            item.ExtendedFieldValues.Add(extFieldValue);
                        }

                    }
                }
            

                item.Bar_code_type_string = row.GetValueAsString(ExcelFields.ARTICLE_BARCODETYPE);
                item.Notes = row.GetValueAsString(ExcelFields.ARTICLE_NOTES);
                // Number is set last, so the row key replaces any value a mapped article number
                // column copied into it above.
                item.Number = artnr;


                am.Articles.Add(item);
            } catch (Exception ex) {
                LogController.Instance.ItemError($"Kunde inte ladda artikeladata från Excel-filen", ex);
            }

            return item;
        }

        /// <summary>
        /// Builds price lists and their items for one article from three index-keyed inputs: codes
        /// by list index, prices by list and stagger index, and quantities by the same pair.
        /// </summary>
        private void CreatePricelistModels(List<Tuple<int, string>> pricecodes, List<Tuple<int, int, Double>> priceqtys, List<Tuple<int, int, Double>> qtys, PriceListsModel pm, String artnr) {
            try {
                //Create a dictionary that links the pricelists idx
                //with the pricelist codes defined in the file.
                var allpricelists = pricecodes
                    .Where(x => !string.IsNullOrEmpty(x.Item2))
                    .ToDictionary(x => x.Item1, x => x.Item2);
                //For each of the pricelist indexes setup mapped to VA (PricelistSettings.Instance.PricelistIndicies)
                //that is NOT found in allpricelists dict, give the default code from settings.
                PricelistSettings.Instance.PricelistIndicies.Distinct()
                    .Where(x => !allpricelists.ContainsKey(x))
                    .ToList().ForEach(x =>
                    {
                        // Example: the file names list index 1 as "A" and the settings map indexes
                        // 1 and 2. Index 1 keeps "A", and index 2 gets its code from
                        // GetCodeFor(2).
                        allpricelists.Add(x, PricelistSettings.Instance.GetCodeFor(x));
                    });
                //Add the pricelists to be created.
                allpricelists.Values.Where(x => !string.IsNullOrEmpty(x))
                           .ToList()
                           .ForEach(x =>
                           {
                               pm.AddByCode(x);
                           });
                //Group the staggered prices by the pricelist mapping number (idx)
                //and the internal staggerprice index (parameter 2, which always starts at 0)
                //which is always 0 on the regular pricelist, if the pricelist has 3 staggers
                //the indexes are 1, 2 and 3.
                var grp = priceqtys.GroupBy(x => new { PricelistIdx = x.Item1, QtyIdx = x.Item2 });

                // Example: price cells (1,0)=100 and (1,1)=90 with quantity cell (1,1)=10 give
                // list 1 a base item at quantity 0 priced 100 and a stagger at quantity 10 priced
                // 90.
                foreach (var pricelist in grp) {
                    try {
                        //pricelist idx & qty idx important here, because they follow the stagger price format (pricelistidx, qtyidx, qty)
                        int qtyidx = pricelist.Key.QtyIdx;
                        int pidx = pricelist.Key.PricelistIdx;

                        double? qty = null;

                        //Get the price list code from the pricelist idx mapping (allpricelists)
                        //If not found, get it from the pricelist settings object which
                        //will resolve the default from configuration files.

                        PriceListModel plm = null;
                            // The code the file gives for the index comes first. The settings fill
                            // in only when pm has no list for that code.
                            if (allpricelists.TryGetValue(pidx, out string code)) {
                                plm = pm.GetByCode(code);
                            }

                        if (plm == null) {
                            plm = pm.GetByCode(PricelistSettings.Instance.GetCodeFor(pidx));
                        }

                        // A group whose list cannot be resolved is logged as an error and skipped,
                        // and the loop moves on to the next group.
                        if (plm == null || string.IsNullOrEmpty(plm.Code)) {
                            LogController.Instance.ItemError("Hittade inte prislistskod. Fortsätter till nästa.");
                            continue;
                        }

                        double? price;
                        
                        //Tries to find the price for the stagger by pricelist index.
                        try {
                            // When nothing matches, FirstOrDefault gives null and .Item3 throws.
                            // The catch skips that stagger.
                            price = priceqtys.Where(x =>
                            x.Item1 == pidx
                            && x.Item2 == qtyidx).FirstOrDefault().Item3;
                        } catch (Exception ex) {
                            LogController.Instance.ItemError($"Kunde inte hitta pris i Excel-fil. Fortsätter till nästa", ex);
                            continue;
                        }

                        //Tries to find the quantity of the stages, on the regular pricelist it's always zero
                        try {
                            // Quantity index 0 is the base price, with quantity 0. A stagger with
                            // no quantity cell keeps qty null and is not added.
                            if (qtyidx == 0) {
                                qty = 0;
                            } else {
                                Tuple<int, int, double> found = qtys.Where(x => x.Item1 == pidx && x.Item2 == qtyidx).FirstOrDefault();
                                if (found != null) {
                                    qty = found.Item3;
                                }
                            }
                        } catch (Exception ex) {
                            LogController.Instance.ItemError($"Kunde inte hitta stafflingsgräns i Excel-fil. Fortsätter till nästa", ex);
                            continue;
                        }
                        
                        //Only add stagger if it has qty
                        if (qty != null) {
                            // Base is true only for the item with quantity 0. Both timestamps take
                            // the current local time.
                            PricelistModelItem item = new PricelistModelItem() {
                                ArticleNumber = artnr,
                                Base = qty == 0,
                                DateOfChange = DateTime.Now,
                                TimeStamp = DateTime.Now,
                                Price = price,
                                PriceList = plm.Code,
                                Quantity = qty
                            };

                            plm.AddItem(item);
                        }
                    } catch (Exception ex) {
                        
                        LogController.Instance.ItemDebug($"Failed to create pricelistitem from Excel", ex);
                        // Errors other than the lookups handled above are rethrown, which stops
                        // the remaining staggers for this article.
                        throw;
                    }
                }
            } catch (Exception ex) {
                LogController.Instance.ItemDebug($"Unable to create pricelists from Excel", ex);
                throw;
            }
        }

        /// <summary>
        /// Reads every column mapped as a stagger quantity and decodes the list and stagger indexes
        /// from the column identifier. Cells that read as null produce no tuple.
        /// </summary>
        private List<Tuple<int, int, Double>> LoadQtys(ExcelDataItem row) {
            var fieldIdentifiers = this.ExcelModel.FieldToIdentifier.Where(x => x.Key == ExcelFields.PRICELIST_PRICELIST_QTY);
            List<Tuple<int, int, Double>> qtys = new List<Tuple<int, int, Double>>();
            foreach (var item in fieldIdentifiers) {
                foreach (var val in item.Value) {
                    try {
                        // Gets the values of the special strings saved in cell so we know where to put date and where to get date from excel.
                        var result = ExcelMappingHelper.GetValuesFromIdentifier(val);
                        var value = row.GetValueAsDouble(val);

                        if (value == null) {
                            continue;
                        }

                        // Both indexes go through Convert.ToInt32. A part that cannot be converted
                        // throws, and the catch skips just that column.
                        qtys.Add(new Tuple<int, int, Double>(Convert.ToInt32(result.Item1), Convert.ToInt32(result.Item2), value.Value));
                    } catch (Exception ex) {
                        LogController.Instance.ItemDebug($"Kunde inte lägga till tuple för {val}", ex);
                    }
                }
            }

            return qtys;
        }

        /// <summary>
        /// Decodes price columns the same way. Plain price columns and stagger price columns go
        /// into the same list, told apart only by the stagger index in their identifiers.
        /// </summary>
        private List<Tuple<int, int, Double>> LoadQtyPrices(ExcelDataItem row) {
            var fieldIdentifiers = this.ExcelModel.FieldToIdentifier.Where(x => x.Key == ExcelFields.PRICELIST_PRICELIST_PRICE_QTY || x.Key == ExcelFields.PRICELIST_PRICELIST_PRICE);
            List<Tuple<int, int, Double>> qtyprices = new List<Tuple<int, int, Double>>();
            foreach (var item in fieldIdentifiers) {
                foreach (var val in item.Value) {
                    try {
                        // Gets the values of the special strings saved in cell so we know where to put date and where to get date from excel.
                        var result = ExcelMappingHelper.GetValuesFromIdentifier(val);
                        var value = row.GetValueAsDouble(val);

                        if (value == null) {
                            continue;
                        }

                        qtyprices.Add(new Tuple<int, int, Double>(Convert.ToInt32(result.Item1), Convert.ToInt32(result.Item2), value.Value));
                    } catch (Exception ex) {
                        LogController.Instance.ItemDebug($"Kunde inte lägga till tuple för {val}", ex);
                    }
                }
            }

            return qtyprices;
        }

        /// <summary>
        /// Only the list index is kept from the identifier, and empty cells are still added. The
        /// consuming overload drops empty codes.
        /// </summary>
        private List<Tuple<int, string>> LoadPriceCodes(ExcelDataItem row) {
            var fieldIdentifiers = this.ExcelModel.FieldToIdentifier.Where(x => x.Key == ExcelFields.PRICELIST_CODE);
            List<Tuple<int, string>> pricecodes = new List<Tuple<int, string>>();
            foreach (var item in fieldIdentifiers) {
                foreach (var val in item.Value) {
                    try {
                        // Gets the values of the special strings saved in cell so we know where to put date and where to get date from excel.
                        var result = ExcelMappingHelper.GetValuesFromIdentifier(val);
                        var value = row.GetValueAsString(val);

                        pricecodes.Add(new Tuple<int, string>(Convert.ToInt32(result.Item1), value));
                    } catch (Exception ex) {
                        LogController.Instance.ItemDebug($"Kunde inte lägga till tuple för {val}", ex);
                    }
                }
            }

            return pricecodes;
        }

        /// <summary>
        /// Not supported here; every call throws.
        /// </summary>
        public void SerializeToXML() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears the shared model instances, so that caches loaded by one mediator are not reused
        /// by the next.
        /// </summary>
        public void Dispose() {
            // All instances are disposed inside one try block, so a failure stops the remaining
            // ones and is logged only at debug level.
            try {
                ArticlesModel.DisposeInstance();
                PriceListsModel.DisposeInstance();
                ArticleGroupsModel.DisposeInstance();
                UnitsModel.DisposeInstance();
                ArticleAccountingModel.DisposeInstance();
                CountryModel.DisposeInstance();
                PurchasePricesModel.DisposeInstance();
                SupplierModel.DisposeInstance();
                ArticleNamesModel.DisposeInstance();
            } catch(Exception ex) {
                LogController.Instance.ItemDebug($"Kunde inte disposa instanser", ex);
            }

        }

        /// <summary>
        /// Reads all languages and filters them by the ExportArticleLanguages setting: all codes,
        /// only ISO codes, or none.
        /// </summary>
        private static LanguageLookupModel[] GetFilteredLanguages() {
            LanguageLookupModel[] filtered = null;
            var langs = LanguageHelper<LanguageLookupModel>.GetAllBySQL();
            switch (Globals.Instance.Settings.ExportArticleLanguages) {
                case ExcelPadLanguagesEnabledModes.ALL:
                    // Languages are made unique by upper-cased code, keeping the first. NONE or an
                    // unknown setting gives no languages, so no language names are loaded.
                    filtered = langs.GroupBy(w => w.Code.ToUpper())
                        .Select(g => g.First()).ToArray();
                    break;
                case ExcelPadLanguagesEnabledModes.ONLYISO:
                    // Applies the same de-duplication as ALL, after keeping only the ISO entries.
                    filtered = langs.Where(q => q.IsISO).GroupBy(w => w.Code.ToUpper())
                        .Select(g => g.First()).ToArray();
                    break;
                case ExcelPadLanguagesEnabledModes.NONE:                
                default:
                    filtered = new LanguageLookupModel[] { };
                    break;
            }

            return filtered;
        }
    }
}
