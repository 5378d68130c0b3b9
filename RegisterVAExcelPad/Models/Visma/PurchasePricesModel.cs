/*
 * Reads purchase prices (base prices and quantity tiers) from the Visma database and writes them
 * back through the ADK. The lazily built singleton loads every purchase price once by SQL and
 * indexes it two ways for lookups. Saving is static and runs in up to three stages: optionally
 * delete existing quantity tiers for the article/supplier pairs in the input, add or update one
 * price per pair, then add each non-base row as a tier. The DeletePurchasePriceItemsMode setting
 * decides which stages run. Every outcome, success or failure, is collected as a result item for
 * the caller.
 */
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PurchasePricesModel : IVisma
    {
        /// <summary>
        /// Only the per-row delete failures in DeleteAllStafflingarForArticlesAndPriceListInFile
        /// log here; all other messages go through LogController.
        /// </summary>
        private static log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static PurchasePricesModel instance;
        /// <summary>
        /// With a step of 1 the first save loop advances the progress bar once per row.
        /// </summary>
        private const int ProgressStepSize = 1;
        public List<PurchasePriceModel> Items { get; set; }
        /// <summary>
        /// Built on first access, then reused until DisposeInstance clears it. The caches are
        /// filled only after the load, so they reflect the rows present at that moment.
        /// </summary>
        public static PurchasePricesModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PurchasePricesModel();
                    instance.LoadAllBySQL();
                    // Maps an upper-cased supplier article number to every row carrying it; rows
                    // with no supplier article number are left out, and differently cased numbers
                    // share one entry.
                    instance.SupArtNrCache = instance.Items
                        .GroupBy(x => x.SupplierArticleNumber?.ToUpper())
                        .Where(x => !string.IsNullOrEmpty(x.Key))
                        .ToDictionary(x => x?.Key?.ToUpper(), x => x.ToArray());

                    // Only rows with both an article number and a supplier number are indexed
                    // here, grouped by their upper-cased Key.
                    instance.ArtNrSupNrCache = instance.Items.Where(x => !string.IsNullOrEmpty(x.ArticleNumber)).Where(x => !string.IsNullOrEmpty(x.SupplierNumber))
                        .GroupBy(x => x.Key.ToUpper())
                        .ToDictionary(x => x?.Key?.ToUpper(), x => x.ToArray());
                }
                return instance;
            }
        }
        public Dictionary<string, PurchasePriceModel[]> SupArtNrCache { get; private set; }
        public Dictionary<string, PurchasePriceModel[]> ArtNrSupNrCache { get; private set; }

        /// <summary>
        /// Starts empty so Items is never null before a load.
        /// </summary>
        public PurchasePricesModel()
        {
            Items = new List<PurchasePriceModel>();
        }
        /// <summary>
        /// Replaces Items with every purchase price row; a failure is logged and rethrown, so Items
        /// keeps its previous contents.
        /// </summary>
        public void LoadAllBySQL()
        {
            try
            {
                Items = PurchasePriceHelper<PurchasePriceModel>.GetFromPurchasePricesSQL();
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ladda inköpspriser via SQL", e);
                throw;
            }
        }

        /// <summary>
        /// The interface's key-based load and save members are not supported; callers use Instance
        /// and the static Save methods.
        /// </summary>
        public void LoadMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void LoadSingle(string key)
        {
            throw new NotSupportedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Saves only the rows marked as base prices, ignoring the delete mode. Because no non-base
        /// rows reach AddPurchaseItems, its tier loop has nothing to do.
        /// </summary>
        public static SaveToVismaResultsModelItem[] SaveBasePrices(PurchasePriceModel[] ps)
        {
            var list = new List<SaveToVismaResultsModelItem>();

            if (ps == null || ps.Length == 0)
                return list.ToArray();
            try
            {
                AddPurchaseItems(ps.Where(x => x.Base.GetValueOrDefault(false)).ToArray(), list);
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte spara prislistor & stafflingar", e);
                throw;
            }
            finally
            {
                // Runs on success and failure alike so the progress display is always closed.
                BELNOLIOCommonClasses.Logging.LogController.Instance.ProgressEventStop();
            }

            return list.ToArray();
        }

        /// <summary>
        /// Full save honouring DeletePurchasePriceItemsMode. An empty or null input returns no
        /// results and touches nothing.
        /// </summary>
        public static SaveToVismaResultsModelItem[] Save(PurchasePriceModel[] ps)
        {
            var list = new List<SaveToVismaResultsModelItem>();

            if (ps == null || ps.Length == 0)
                return list.ToArray();

            // In this mode purchase prices are not written at all; only an info message is logged.
            if (Globals.Instance.Settings.DeletePurchasePriceItemsMode == (int)DeletePurchasePriceItemsModes.DELETE_PRICES)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo("Hoppar över leverantörspriser");
                return list.ToArray();
            }
            try
            {
                // The delete runs before AddPurchaseItems so that it removes the old tiers and not
                // the ones about to be added.
                if (Globals.Instance.Settings.DeletePurchasePriceItemsMode == (int)DeletePurchasePriceItemsModes.DELETE_ITEMS_RELATED_TO_ARTICLE_NUMBERS_AND_SUPLLIERS_IN_FILE)
                {

                    DeleteAllStafflingarForArticlesAndPriceListInFile(ps, list);
                }
                AddPurchaseItems(ps, list);
               
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte spara prislistor & stafflingar", e);
                throw;
            }
            finally
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ProgressEventStop();
            }

            return list.ToArray();
        }

        /// <summary>
        /// First loop: one row per article/supplier pair is matched by article and supplier number
        /// and updated, or added if missing. Second loop: every non-base row is added as a quantity
        /// tier. Per-row failures become error results and the loops go on.
        /// </summary>
        private static void AddPurchaseItems(PurchasePriceModel[] pls, List<SaveToVismaResultsModelItem> l)
        {
            // set base and additional items
            var baseitems = pls.Where(x => x.Base.GetValueOrDefault(false));
            // Every non-base row, used later by the tier loop.
            var addotherItems = pls.Where(x => !x.Base.GetValueOrDefault(false));

            // Non-base rows whose article/supplier pair has no base row in the input. They also go
            // through the first loop so the pair gets a price record. Example: base A/S1, tiers
            // A/S1 qty 10 and B/S2 qty 5 gives first-loop rows A/S1 and B/S2, and tier rows A/S1
            // and B/S2. Pairs are compared by upper-casing both numbers.
            PurchasePriceModel[] otheritems = pls.Where(x => !x.Base.GetValueOrDefault(false)).Where(x => !baseitems.Any(y => y.ArticleNumber.ToUpper() == x.ArticleNumber.ToUpper() && y.SupplierNumber.ToUpper() == x.SupplierNumber.ToUpper())).ToArray();

            BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo("Lägger till/uppdaterar baspriser");

            // Both ADK objects are disposed when the method leaves, including the early return for
            // BASE_PRICES_ONLY.
            using (BELNOLIO.Adk.Models.Supplier s = new BELNOLIO.Adk.Models.Supplier())
            {
                using (BELNOLIO.Adk.Models.PurchasePrice pp = new BELNOLIO.Adk.Models.PurchasePrice())
                {
                    // The sort orders select the key used by MatchOnKeyField (supplier number) and
                    // MatchOnArtNoAndSupplierNo (article then supplier).
                    s.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.RK2_SORT_BY_KEY;
                    pp.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.RK123_SORT_BY_ARTNO_SUPNO;

                    int i = 0;

                    // show progress with steps
                    if (baseitems != null)
                        BELNOLIOCommonClasses.Logging.LogController.Instance.ProgressEventBegin("Lägger till stafflingar", baseitems.Count() / ProgressStepSize);

                    foreach (var p in baseitems.Concat(otheritems))
                    {
                        if (i % ProgressStepSize == 0)
                        {
                            BELNOLIOCommonClasses.Logging.LogController.Instance.ProgressEventStep(ProgressStepSize);
                        }

                        i++;
                        try
                        {
                            // A match leaves pp positioned on the existing record, which the
                            // update branch edits in place.
                            if (pp.MatchOnArtNoAndSupplierNo(p.ArticleNumber, p.SupplierNumber))
                            {
                                bool save = false;

                                // update
                                if (!string.IsNullOrEmpty(p.SupplierArticleNumber) && p.SupplierArticleNumber != pp.SupplierArticleNumber)
                                {
                                    save = true;
                                    pp.SupplierArticleNumber = p.SupplierArticleNumber;
                                }

                                if (p.Price.HasValue)
                                {
                                    // Differences of 0.0001 or less count as equal. For example,
                                    // 10.00005 against a stored 10.0 causes no update.
                                    if (Math.Abs(pp.Price - p.Price.Value) > 0.0001)
                                    {
                                        save = true;
                                        pp.Price = p.Price.Value;
                                    }
                                }

                                // UpdateRecord is called only when a field changed, so unchanged
                                // rows produce no result item.
                                if (save)
                                {
                                    pp.UpdateRecord();
                                    l.Add(new SaveToVismaResultsModelItem($"Uppdaterade baspris: ArtNr: {p.ArticleNumber}, LevNr: {p.SupplierNumber}", MessageType.ACTION, ExcelPadRegistrys.RK301_PURCHASE_PRICES, ExcelPadAddUpdateAction.UPDATE, p.Key));
                                }
                            }
                            else
                            {
                                // add
                                pp.ResetStruct();
                                // Both structs are cleared before an add so the new record starts
                                // empty.
                                s.ResetStruct();
                                // A price can only be added for an existing supplier; otherwise
                                // the row is reported as an error and skipped.
                                if (s.MatchOnKeyField(p.SupplierNumber) == false)
                                {
                                    l.Add(new SaveToVismaResultsModelItem($"Ingen leverantör med leverantörsnummer \"{p.SupplierNumber}\" finns.", MessageType.ERROR, ExcelPadRegistrys.RK301_PURCHASE_PRICES, p.Key));
                                    continue;
                                }

                                if (p.Price.HasValue)
                                {
                                    // round price according to settings
                                    double roundPrice = p.Price.Value;
                                    // Setting Price4Decimals allows 4 decimals; when unset or
                                    // false the limit is 2.
                                    var numberOfDecimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;

                                    // Byte 2 of the flags word from decimal.GetBits is the scale,
                                    // the count of decimal digits. Example: 12.34567 has scale 5,
                                    // which is more than 2, so it is rounded to 12.35. A price
                                    // already within the limit is kept as is.
                                    if (BitConverter.GetBytes(decimal.GetBits((decimal)roundPrice)[3])[2] > numberOfDecimals)
                                    {
                                        roundPrice = Math.Round(roundPrice, numberOfDecimals);
                                    }

                                    pp.Price = roundPrice;
                                }
                                if (!string.IsNullOrEmpty(p.ArticleNumber)) pp.ArticleNumber = p.ArticleNumber;
                                if (!string.IsNullOrEmpty(p.SupplierArticleNumber)) pp.SupplierArticleNumber = p.SupplierArticleNumber;
                                if (!string.IsNullOrEmpty(p.SupplierNumber)) pp.SupplierNumber = p.SupplierNumber;

                                pp.AddRecord();
                                l.Add(new SaveToVismaResultsModelItem($"Lade till baspris:ArtNr: {p.ArticleNumber}, LevNr: {p.SupplierNumber}", MessageType.ACTION, ExcelPadRegistrys.RK301_PURCHASE_PRICES, ExcelPadAddUpdateAction.ADD, p.Key));

                            }
                        }
                        catch (Exception e)
                        {
                            // The error is recorded and debug-logged; the loop moves on to the
                            // next row.
                            l.Add(new SaveToVismaResultsModelItem($"Misslyckades med att lägga till/uppdatera baspris:ArtNr: {p.ArticleNumber}, LevNr: {p.SupplierNumber}", MessageType.ERROR, ExcelPadRegistrys.RK301_PURCHASE_PRICES, p.Key));
                            BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug("Kunde inte spara baspris till Visma", e);
                        }
                    }

                    // In this mode the tier loop is skipped.
                    if (Globals.Instance.Settings.DeletePurchasePriceItemsMode == (int)DeletePurchasePriceItemsModes.BASE_PRICES_ONLY)
                    {
                        return;
                    }

                    // Tier records are keyed by article, supplier and quantity, so the sort order
                    // changes before they are added.
                    pp.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.RK124_SORT_BY_ARTNO_SUPNO_QUANTITY;

                    BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo("Uppdaterar stafflingar");
                    i = 0;

                    // OK, now lets write stafflingar and save
                    foreach (PurchasePriceModel p in addotherItems)
                    {
                        // The progress bar advances by one for every 50 tier rows, i.e. on rows 0,
                        // 50, 100 and so on.
                        if (i % 50 == 0)
                        {
                            // show "step" message every 50th item
                            BELNOLIOCommonClasses.Logging.LogController.Instance.ProgressEventStep(1);
                        }

                        i++;

                        // Cleared per row so values from the previous tier do not carry over.
                        pp.ResetStruct();
                        if (p.Price.HasValue)
                        {
                            // round price according to settings
                            double roundPrice = p.Price.Value;
                            var numberOfDecimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;

                            if (BitConverter.GetBytes(decimal.GetBits((decimal)roundPrice)[3])[2] > numberOfDecimals)
                            {
                                roundPrice = Math.Round(roundPrice, numberOfDecimals);
                            }
                            pp.Price = roundPrice;
                        }


                        try
                        {
                            if (p.Base.GetValueOrDefault(false) == false)
                            {
                                // A row without a quantity leaves the quantity at whatever
                                // ResetStruct set.
                                if (p.Quantity.HasValue) pp.Quantity = p.Quantity.Value;

                                if (!string.IsNullOrEmpty(p.ArticleNumber)) pp.ArticleNumber = p.ArticleNumber;
                                if (!string.IsNullOrEmpty(p.SupplierNumber)) pp.SupplierNumber = p.SupplierNumber;
                                if (!string.IsNullOrEmpty(p.SupplierArticleNumber)) pp.SupplierArticleNumber = p.SupplierArticleNumber;

                                // Each tier row is added with AddRecord, never updated. The result
                                // message covers both cases.
                                pp.AddRecord();
                                l.Add(new SaveToVismaResultsModelItem($"Lade till/uppdaterade staffling:" +
                                    $"ArtNr: {p.ArticleNumber}, LevNr: {p.SupplierNumber}, Staffling: {p.Quantity}",
                                    MessageType.ACTION, ExcelPadRegistrys.RK301_PURCHASE_PRICES, ExcelPadAddUpdateAction.ADD, p.Key));
                            }
                        }
                        catch (Exception e)
                        {
                            l.Add(new SaveToVismaResultsModelItem($"Misslyckades med att lägga till/uppdatera staffling:" +
                                $"ArtNr: {p.ArticleNumber}, LevNr: {p.SupplierNumber}, Staffling: {p.Quantity}",
                                MessageType.ERROR, ExcelPadRegistrys.RK301_PURCHASE_PRICES, p.Key));
                            BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug($"Kunde inte spara staffling till Visma {p.Key}", e);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Replaces Items with the rows matching the SQL condition. The join on lev brings in
        /// lev.valutakod, paired with the name "Currency". Failures are logged and rethrown.
        /// </summary>
        internal void LoadAllBySQLAndCondition(string cond)
        {
            try
            {
                Items = BelnolioAdkLib.Helpers.PurchasePriceHelper<PurchasePriceModel>.GetFromPurchasePricesSQLAdvanced(
                    cond,
                    new Tuple<string, string>[] { new Tuple<string, string>("lev.valutakod", "Currency") },
                    "left outer join lev on lev.levnr = inkpris.levnr");
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ladda inköpspriser via SQL och villkor", e);
                throw;
            }
        }

        /// <summary>
        /// Removes existing quantity-tier rows for each article/supplier pair in the input that
        /// already has tiers in the database. Base rows are not touched. Any failure outside the
        /// per-pair loop is logged and rethrown, which aborts the save.
        /// </summary>
        private static void DeleteAllStafflingarForArticlesAndPriceListInFile(PurchasePriceModel[] pls, List<SaveToVismaResultsModelItem> l)
        {
            try
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo("Tar bort stafflingar för inköpspriser.");

                // define staffling items with base = false, all items, i.e not just in file
                List<PurchasePriceModel> curritems = BelnolioAdkLib.Helpers.PurchasePriceHelper<PurchasePriceModel>.GetFromPurchasePricesSQLAdvanced
                    (" grund is not null and grund = 0",
                     null, null);

                // Nothing to compare against, so nothing is deleted.
                if (curritems == null)
                {

                    BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Inga stafflingar att radera för angivna artiklar och prislistor");
                    return;
                }

                // find in what items in current dataset exist in file
                var fileitems = new HashSet<string>(curritems.Where(x => x.Quantity > 0 && !string.IsNullOrEmpty(x.ArticleNumber) && !string.IsNullOrEmpty(x.SupplierNumber))
                    .GroupBy(q => new { ArticleNo = q.ArticleNumber, SupplierNumber = q.SupplierNumber, PlArtKey = q.ArticleNumber + ";" + q.SupplierNumber })
                    .ToArray()
                    .Select(q => q.Key.PlArtKey)
                    .Distinct()
                    .ToArray());

                // The existing tiers (quantity above 0 and both numbers present) become a set of
                // "artno;supno" strings. The input becomes its distinct pairs, so repeated rows
                // for A/S1 lead to one delete. The match is case-sensitive.
                var items = pls.Select(x => new { ArticleNo = x.ArticleNumber, SupplierNumber = x.SupplierNumber, Concat = x.ArticleNumber + ";" + x.SupplierNumber })
                        .Distinct()
                        .ToArray();

                // The SQL helper supplies the open connection the command runs on.
                using (BELNOLIO.Helpers.ODBC.ODBCHelper h = BELNOLIO.Adk.AdkUtils.GetSQLHelper(true))
                {
                    // OLE DB binds "?" placeholders by position, so p1 must stay article number
                    // and p2 supplier number. Rows with a null antal are not deleted.
                    using (System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("delete from inkpris where artnr= ? and levnr = ? and not antal is null "))
                    {
                        cmd.Connection = h.Connection;

                        // One parameter pair is reused, with its values replaced for each pair
                        // before executing.
                        System.Data.OleDb.OleDbParameter p1 = new System.Data.OleDb.OleDbParameter("p1", "");
                        System.Data.OleDb.OleDbParameter p2 = new System.Data.OleDb.OleDbParameter("p2", "");

                        cmd.Parameters.Add(p1);
                        cmd.Parameters.Add(p2);

                        foreach (var item in items)
                        {
                            try
                            {
                                // Pairs from the input with no existing tiers are skipped without
                                // a result item.
                                if (fileitems.Contains(item.Concat))
                                {
                                    p1.Value = item.ArticleNo;
                                    p2.Value = item.SupplierNumber;
                                    cmd.ExecuteNonQuery();
                                    l.Add(new SaveToVismaResultsModelItem($"Tog bort staffling: Artnr: {item.ArticleNo}, Leverantörsnr: {item.SupplierNumber}", MessageType.ACTION, ExcelPadRegistrys.RK301_PURCHASE_PRICES, ExcelPadAddUpdateAction.DELETE, item.ArticleNo + "," + item.SupplierNumber));
                                }
                            }
                            catch (Exception e)
                            {
                                // A failed delete for one pair is recorded as an error and the
                                // remaining pairs are still processed.
                                logger.Error("Failed to remove item", e);
                                l.Add(new SaveToVismaResultsModelItem($"Tog bort staffling: Artnr: {item.ArticleNo}, Leverantörsnr: {item.SupplierNumber}", MessageType.ERROR, ExcelPadRegistrys.RK301_PURCHASE_PRICES, ExcelPadAddUpdateAction.DELETE, item.ArticleNo + "," + item.SupplierNumber));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ta bort stafflingar", e);
                throw;
            }
        }

        public void SaveMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotSupportedException();
        }

        public void LoadAllChildren()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clearing the singleton makes the next Instance access reload and re-index from the
        /// database.
        /// </summary>
        internal static void DisposeInstance()
        {
            instance = null;
        }
    }
}
