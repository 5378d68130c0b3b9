/*
 * Represents one price row (article, price list, optional quantity tier, price and base flag) and
 * writes a batch of such rows to Visma Administration. Save picks a mode from the Globals
 * settings. In mode 0 it first deletes, through a prepared OleDb statement, the existing quantity
 * tiers for each article and price list pair in the batch, and then adds base prices and tiers. In
 * mode 2 it updates base prices only, and any other mode saves nothing. AddPriceListItems reuses
 * one PriceItem record for every row and appends an ACTION or ERROR entry per row to a shared
 * result list, so a bad row does not stop the batch.
 */
using AdkNet4Wrapper;
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIO.Helpers.ODBC;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using log4net;
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PricelistModelItem : ICloneable, IPriceListItemCacheModel
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public string PriceList { get; set; }
        public string ArticleNumber { get; set; }
        /// <summary>
        /// In the database, rows whose antal is null are left alone by the tier delete; import rows
        /// are sorted into base price or tier by Base, not by this value.
        /// </summary>
        public double? Quantity { get; set; }
        public double? Price { get; set; }
        /// <summary>
        /// Selects the branch in AddPriceListItems: true means base price, while false or null
        /// means quantity tier.
        /// </summary>
        public bool? Base { get; set; }
        public double? PerCent { get; set; }
        public DateTime? DateOfChange { get; set; }
        public DateTime? TimeStamp { get; set; }
        /// <summary>
        /// Progress is stepped every ProgressStepSize rows; with 1, every row advances it.
        /// </summary>
        public const int ProgressStepSize = 1;

        /// <summary>
        /// Creates a new instance from Visma Priceitem object
        /// </summary>
        /// <param name="vmodel"></param>
        /// <returns></returns>
        public static PricelistModelItem CreateFrom(BELNOLIO.Adk.Models.PriceItem vmodel)
        {
            PricelistModelItem pl = new PricelistModelItem();
            RegisterVAExcelPad.Helpers.ReflectionHelper.ReflectObject(vmodel, pl);
            return pl;
        }

        public object Clone()
        {
            PricelistModelItem pl = new PricelistModelItem();
            // Builds the copy through the same ReflectionHelper call that the static CreateFrom
            // uses, with the source object passed first.
            ReflectionHelper.ReflectObject(this, pl);
            return pl;
        }

        public void CreateFrom(DataRow dr)
        {
            ReflectionHelper.ReflectObject(this, dr);
        }

        public override string ToString()
        {
            // Used as the row description inside result messages written by AddPriceListItems.
            return $"Artnr: {ArticleNumber}, Prislista: {PriceList}, Staffling: {Quantity}, Pris: {Price}";
        }

        /// <summary>
        /// Sparar prislistorna till Visma Administration
        /// </summary>
        /// <param name="priceitems"></param>
        public static SaveToVismaResultsModelItem[] Save(PricelistModelItem[] priceitems)
        {
            var responseItems = new List<SaveToVismaResultsModelItem>();
            // A null or empty batch returns an empty array without logging and without touching
            // the database.
            if (priceitems == null || priceitems.Length == 0)
            {
                return responseItems.ToArray();
            }
            LogController.Instance.ItemInfo($"Lägger till/uppdaterar {priceitems.Length} stafflingar & baspriser");
            try
            {
                bool basepricesonly;
                //Delete mode 0, ta bort alla stafflingar, lägg till nya och uppdatera baspriserna
                if (Globals.Instance.Settings.DeletePriceItemsMode == 0)
                {
                    LogController.Instance.ItemInfo($"Lägger till/uppdaterar {priceitems.Length} baspriser och stafflingar");

                    LogController.Instance.ItemInfo("Tar bort alla stafflingar");
                    basepricesonly = false;

                    //Radera först alla stafflingar för de artiklar och prislistor som ingår.
                    DeleteAllStafflingarForArticlesAndPriceListInFile(priceitems, responseItems);
                }
                //Uppdatera baspriserna i alla prislistor
                else if (Globals.Instance.Settings.DeletePriceItemsMode == 2)
                {
                    LogController.Instance.ItemInfo($"Lägger till/uppdaterar {priceitems.Length} baspriser");
                    basepricesonly = true;
                }
                else
                {
                    // Any DeletePriceItemsMode other than 0 or 2 leaves Visma unchanged and
                    // returns no results.
                    return responseItems.ToArray();
                }
                // Runs after the delete, so in mode 0 the batch's tiers are added to pairs whose
                // old tiers were just removed.
                AddPriceListItems(priceitems, responseItems, basepricesonly);

            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara prislistor & stafflingar, " + e.Message, e);
                // Failures outside the per-row handlers are logged with their message and
                // rethrown, and the results gathered so far never reach the caller.
                throw;
            }
            return responseItems.ToArray();
        }

        /// <summary>
        /// Remove existing price items that exist in the file to be imported
        /// </summary>
        /// <param name="pls"></param>
        /// <param name="l"></param>
        private static void DeleteAllStafflingarForArticlesAndPriceListInFile(PricelistModelItem[] pls, List<SaveToVismaResultsModelItem> l)
        {
            // Issues a DELETE only for pairs found both in the batch and among existing tiers.
            // Each failed delete becomes an ERROR result, and the loop then moves on to the next
            // key.
            try
            {
                //Load existing price items - hämta alla prislistor med antal 
                var existitems = PricelistItemHelper<PricelistModelItem>.GetFromPriceListSQLWithQty(false);
                // With no existing rows nothing is deleted, and Save still goes on to add the
                // batch.
                if (existitems == null)
                {
                    LogController.Instance.ItemError("Inga stafflingar att radera för angivna artiklar och prislistor");
                    return;
                }

                //Get a unique list of existing pl and articles, filter out pl without articles
                //and quantities not greater than 0;
                var existingkey = new HashSet<string>(existitems.Where(x => x.Quantity > 0)
                    .Where(x => !string.IsNullOrEmpty(x.ArticleNumber))
                    .Where(x => !string.IsNullOrEmpty(x.PriceList))
                    .GroupBy(x => new { x.ArticleNumber, x.PriceList, PlArtKey = $"{x.ArticleNumber};{x.PriceList}" }).ToArray().Select(q => q.Key.PlArtKey).Distinct().ToArray());
                //Get the same for imported file
                var keys = pls.Select(x => new { ArticleNo = x.ArticleNumber, x.PriceList, Concat = $"{x.ArticleNumber};{x.PriceList}" }).Distinct().ToArray();

                // Keys take the form "artnr;prislista", so article A1 in list P gives "A1;P". Only
                // existing rows with a quantity above 0 and a non-empty article and list are
                // counted, and a null quantity fails the > 0 test. Batch values are not trimmed
                // and the HashSet compares strings ordinally, so "A1 " does not match "A1".
                using (ODBCHelper helper = AdkUtils.GetSQLHelper(true))
                {
                    // The antal filter keeps base-price rows, which have no quantity, so only
                    // tiers are removed.
                    string sql = "delete from pris where artnr= ? and prisl = ? and not antal is null ";
                    using (System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql))
                    {
                        cmd.Connection = helper.Connection;
                        // OleDb binds ? markers by position and ignores the names, so p1 must be
                        // added before p2 to map to artnr and prisl. The command is built once,
                        // and only the parameter values change per key.
                        System.Data.OleDb.OleDbParameter p1 = new System.Data.OleDb.OleDbParameter("p1", string.Empty);
                        System.Data.OleDb.OleDbParameter p2 = new System.Data.OleDb.OleDbParameter("p2", string.Empty);
                        //Add params and create prepared statement
                        cmd.Parameters.Add(p1);
                        cmd.Parameters.Add(p2);

                        // keys is distinct on article, list and joined string together, so
                        // duplicate batch rows for a pair produce one delete.
                        foreach (var k in keys)
                        {
                            try
                            {
                                //remove item if in imported file
                                if (existingkey.Contains(k.Concat))
                                {
                                    p1.Value = k.ArticleNo;
                                    p2.Value = k.PriceList;
                                    cmd.ExecuteNonQuery();
                                    // The result key here is "artnr,prislista" without a quantity,
                                    // unlike the Key property used for the other results.
                                    l.Add(new SaveToVismaResultsModelItem($"Tog bort staffling: Artnr: {k.ArticleNo}, Prislista: {k.PriceList}", E.MessageType.ACTION, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.REMOVE, k.ArticleNo + "," + k.PriceList));
                                }
                            }
                            catch (System.Exception e)
                            {
                                logger.Error("Failed to remove item", e);
                                l.Add(new SaveToVismaResultsModelItem($"Tog bort staffling: Artnr: {k.ArticleNo}, Prislista: {k.PriceList}, {e.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.REMOVE, k.ArticleNo + "," + k.PriceList));
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ta bort stafflingar", e);
                // Failures outside the per-key handler, such as loading existing rows or opening
                // the connection, abort the whole save.
                throw;
            }
        }

        /// <summary>
        /// Add and update priceitems
        /// </summary>
        /// <param name="pls"></param>
        private static void AddPriceListItems(PricelistModelItem[] pls, List<SaveToVismaResultsModelItem> l, bool basepricesonly)
        {
            // Handles base prices first, then tiers unless basepricesonly is set, using one
            // PriceItem that is reset for each row. Each row's outcome is added to l, and a row
            // that throws inside its try is recorded as ERROR without stopping the loop.
            try
            {
                //Separate pit items from the ones to base prices
                var baseprices = pls.Where(x => x.Base.GetValueOrDefault(false)).ToArray();
                // A null Base counts as a tier.
                var pitprices = pls.Where(x => !x.Base.GetValueOrDefault(false)).ToArray();

                int nrOfStafflingar = 0;

                // The progress total covers the whole batch, base and tier rows together, while
                // the status text counts each group separately.
                if (pls.Any())
                {
                    LogController.Instance.ProgressEventBegin("Försäljningspriser", pls.Count());
                    using (PriceItem pr = new BELNOLIO.Adk.Models.PriceItem() { AdkSortOrder = Api.ADK_PRI_SortOrders.ADK_PRI_Id })
                    {
                        #region Handle base prices
                        if (baseprices.Any())
                        {
                            nrOfStafflingar = 0;
                            LogController.Instance.ItemInfo("Uppdaterar baspriser");
                            foreach (var pl in baseprices)
                            {
                                pr.ResetStruct();
                                // With ProgressStepSize 1 this test always passes. The status
                                // shows the rows done before this one, so the first of three base
                                // prices shows "0/3".
                                if (nrOfStafflingar % ProgressStepSize == 0)
                                {
                                    LogController.Instance.ProgressEventStep(ProgressStepSize);
                                    LogController.Instance.ProgressStatusEvent($"{nrOfStafflingar}/{baseprices.Count()}");
                                }
                                nrOfStafflingar++;
                                try
                                {
                                    bool updated = false;
                                    //Update price if updated
                                    if (pr.MatchOnArtNoAndPriceList(pl.ArticleNumber.Trim(), pl.PriceList.Trim()))
                                    {
                                        // After the delete attempt, continue skips the ADD_UPDATE
                                        // result below, whether the delete succeeded or not.
                                        if (pl.Remove)
                                        {
                                            try
                                            {
                                                pr.Delete();
                                                l.Add(new SaveToVismaResultsModelItem($"Tog bort baspris: Artnr: {pl.ArticleNumber}, Prislista: {pl.PriceList}", E.MessageType.ACTION, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.REMOVE, pl.Key));
                                            }
                                            catch (System.Exception e)
                                            {
                                                l.Add(new SaveToVismaResultsModelItem($"Kunde inte ta bort baspris: Artnr: {pl.ArticleNumber}, Prislista: {pl.PriceList}, {e.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.REMOVE, pl.Key));
                                                LogController.Instance.ItemDebug("Kunde inte ta bort baspris", e);
                                            }
                                            continue;
                                        }
                                        if (pl.Price.HasValue)
                                        {
                                            double price = pl.Price.Value;
                                            var decimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;
                                            var bits = decimal.GetBits((decimal)price);
                                            // The scale of the decimal form is kept in bits 16-23
                                            // of GetBits element 3, which is byte 2 of its
                                            // little-endian bytes. For example, 19.9876 has scale
                                            // 4: with 2 decimals it becomes 19.99, and with 4 it
                                            // is kept as is.
                                            var exp = System.BitConverter.GetBytes(bits[3])[2];
                                            if (exp > decimals)
                                            {
                                                price = Math.Round(price, decimals);
                                            }
                                            // Differences up to 0.0001 count as unchanged, so
                                            // there is no UpdateRecord call and no result entry; a
                                            // null Price also leaves the record and the results
                                            // untouched.
                                            updated = Math.Abs(pr.Price - price) > 0.0001;
                                            if (updated)
                                            {
                                                pr.Price = price;
                                            }
                                        }
                                        if (updated)
                                        {
                                            pr.UpdateRecord();
                                        }
                                    }
                                    else //Add a new price item
                                    {
                                        // A new base price is always reported as added, with a
                                        // price only if one was given. Empty article or list
                                        // values are simply not assigned.
                                        updated = true;
                                        if (pl.Price.HasValue)
                                        {
                                            double price = pl.Price.Value;
                                            var decimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;
                                            var bits = decimal.GetBits((decimal)price);
                                            var exp = System.BitConverter.GetBytes(bits[3])[2];
                                            if (exp > decimals)
                                            {
                                                price = Math.Round(price, decimals);
                                            }
                                            pr.Price = price;
                                        }
                                        if (!string.IsNullOrEmpty(pl.ArticleNumber))
                                        {
                                            pr.ArticleNumber = pl.ArticleNumber;
                                        }
                                        if (!string.IsNullOrEmpty(pl.PriceList))
                                        {
                                            pr.PriceList = pl.PriceList;
                                        }
                                        pr.AddRecord();
                                    }
                                    if (updated)
                                    {
                                        l.Add(new SaveToVismaResultsModelItem($"Lade till/uppdaterade baspris {pl.ToString()}", E.MessageType.ACTION, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.ADD_UPDATE, pl.Key));
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    l.Add(new SaveToVismaResultsModelItem($"Misslyckades med att lägga till/uppdatera baspris {pl.ToString()}, {e.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.ADD_UPDATE, pl.Key));
                                    LogController.Instance.ItemDebug("Kunde inte spara baspris till Visma", e);
                                }
                            }
                        }
                        #endregion

                        // In mode 2 the method ends here; the finally block still stops progress,
                        // and the using disposes pr.
                        if (basepricesonly)
                        {
                            return;
                        }

                        #region Add pit items
                        if (pitprices.Any())
                        {
                            // The counter restarts so the status text counts tiers from 0.
                            nrOfStafflingar = 0;
                            LogController.Instance.ItemInfo("Skapar stafflingar på nytt");
                            //Add price items
                            foreach (var pl in pitprices)
                            {
                                if (nrOfStafflingar % ProgressStepSize == 0)
                                {
                                    LogController.Instance.ProgressEventStep(ProgressStepSize);
                                    LogController.Instance.ProgressStatusEvent($"{nrOfStafflingar}/{pitprices.Count()}");
                                }
                                nrOfStafflingar++;

                                pr.ResetStruct();

                                // The price is converted and set before the try, so an exception
                                // here is not caught per row and instead aborts the import through
                                // the outer catch.
                                if (pl.Price.HasValue)
                                {
                                    double price = pl.Price.Value;
                                    var decimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;
                                    var bits = decimal.GetBits((decimal)price);
                                    var exp = System.BitConverter.GetBytes(bits[3])[2];
                                    if (exp > decimals)
                                    {
                                        price = Math.Round(price, decimals);
                                    }
                                    pr.Price = price;
                                }
                                try
                                {
                                    // A tier marked "R" was removed with the others above and is not added again.
                                    if (!pl.Base.GetValueOrDefault(false) && !pl.Remove)
                                    {
                                        if (pl.Quantity.HasValue)
                                        {
                                            double qty = pl.Quantity.Value;
                                            var bits = decimal.GetBits((decimal)qty);
                                            var exp = System.BitConverter.GetBytes(bits[3])[2];
                                            // Quantities keep up to 4 decimals whatever the price
                                            // setting, so 2.123456 is rounded to 2.1235.
                                            if (exp > 4)
                                            {
                                                qty = Math.Round(qty, 4);
                                            }
                                            pr.Quantity = qty;
                                        }
                                        if (!string.IsNullOrEmpty(pl.ArticleNumber))
                                        {
                                            pr.ArticleNumber = pl.ArticleNumber;
                                        }
                                        if (!string.IsNullOrEmpty(pl.PriceList))
                                        {
                                            pr.PriceList = pl.PriceList;
                                        }
                                        // Each tier is added as a new record without a lookup; in
                                        // mode 0 this follows the delete of the old tiers for that
                                        // pair.
                                        pr.AddRecord();
                                        l.Add(new SaveToVismaResultsModelItem($"Lade till/uppdaterade staffling: {pl.ToString()}", E.MessageType.ACTION, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.ADD_UPDATE, pl.Key));
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    l.Add(new SaveToVismaResultsModelItem($"Misslyckades med att lägga till/uppdatera staffling: {pl.ToString()}, {e.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.PRICELISTS, E.ExcelPadAddUpdateAction.ADD_UPDATE, pl.Key));
                                    LogController.Instance.ItemDebug("Kunde inte spara staffling till Visma", e);
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (System.Exception e)
            {
                // Failures outside the per-row handlers, such as creating the PriceItem, are
                // logged and rethrown to Save.
                LogController.Instance.ItemError("Kunde inte importera försäljningspriser", e);
                throw;
            }
            finally
            {
                // Runs on success, on error and on the early return for base prices only, so the
                // progress begun above is stopped in every case.
                LogController.Instance.ProgressEventStop();
                System.Console.WriteLine("Import av priser klar.");
            }
        }

        /// <summary>
        /// Identifier passed with each result entry, for example "A1, P, 10" for article A1, list P
        /// and quantity 10; a null quantity leaves the text after the last comma empty.
        /// </summary>
        private string Key => $"{ArticleNumber}, {PriceList}, {Quantity}";

        /// <summary>
        /// Settable only within this assembly. An existing base price with Remove is deleted, and a
        /// tier with Remove is skipped without a result entry.
        /// </summary>
        public bool Remove { get; internal set; }
    }
}
