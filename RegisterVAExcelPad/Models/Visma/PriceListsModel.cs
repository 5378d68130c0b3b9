/*
 * Keeps Visma price lists in memory and writes price list headers back through the ADK. The shared
 * Instance loads every price list by SQL on first access and builds a code cache. LoadAllChildren
 * then reads price list items separately and attaches them to their lists by code. GetQtys and
 * GetMaxQtys query the pris table directly to count distinct quantity tiers per price list and
 * article. Save is static: it reuses one ADK PriceList record to update or insert each given list,
 * reporting progress and a result entry per list.
 */
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using BELNOLIOCommonClasses.Logging;
using log4net;
using System.Reflection;
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PriceListsModel : IVisma, ICloneable, IDisposable
    {
        public List<PriceListModel> PriceLists { get; set; }
        /// <summary>
        /// Keyed by upper-cased code and filled only when Instance builds the shared object.
        /// </summary>
        public Dictionary<string, PriceListModel> Cache { get; private set; }
        private static PriceListsModel instance;

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static PriceListsModel Instance
        {
            get
            {

                if (instance == null)
                {
                    instance = new PriceListsModel();
                    instance.LoadAllBySQL();
                    // Groups by exact code, drops empty codes and keeps the first list per code;
                    // e.g. lists "Bas", "Bas", "" give one entry "BAS" holding the first "Bas".
                    instance.Cache = instance.PriceLists.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key)).ToDictionary(x => x?.Key?.ToUpper(), y => y.FirstOrDefault());
                }
                return instance;
            }
        }

        public PriceListsModel()
        {
            this.PriceLists = new List<PriceListModel>();
        }


        /// <summary>
        /// Appends the SQL result to PriceLists without clearing what is already there.
        /// </summary>
        public void LoadAllBySQL()
        {
            List<PriceListModel> res = BelnolioAdkLib.Helpers.PricelistHelper<PriceListModel>.GetFromPriceListSQL();
            this.PriceLists.AddRange(res);
        }
        public void LoadAllChildren()
        {
            // Delegates with basepriceonly set to true, so only base prices are loaded.
            LoadAllChildren(true);
        }

        /// <summary>
        /// With basepriceonly the items come from PriceListItemsModel.LoadAllBySQL, otherwise from
        /// LoadAllWQty. Items are grouped by their PriceList value, and each list receives the
        /// group whose key equals its Code exactly, so matching is case-sensitive. Items with an
        /// empty PriceList and lists without items are skipped. Any failure is logged and rethrown.
        /// </summary>
        public void LoadAllChildren(bool basepriceonly = true)
        {
            try
            {
                PriceListItemsModel PLImodel = new PriceListItemsModel();

                if (basepriceonly)
                    PLImodel.LoadAllBySQL();
                else
                    PLImodel.LoadAllWQty();

                Dictionary<string, PricelistModelItem[]> picecelistItems = PLImodel.PriceListItems.Where(x => !string.IsNullOrEmpty(x.PriceList)).GroupBy(x => x.PriceList).ToDictionary(x => x.Key, y => y.ToArray());
                foreach (var pl in this.PriceLists)
                {
                    if (picecelistItems.TryGetValue(pl.Code, out PricelistModelItem[] items))
                    {
                        pl.AddItems(items);
                    }
                }

                LogController.Instance.ItemDebug("Done loading price list items");

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug("Unable to load pricelist items", ex);
                throw;
            }

        }

        internal static int GetMaxQtys()
        {
            try
            {
                // Returns the largest number of distinct quantities any article has in any price
                // list, e.g. tuples with counts 1, 3 and 2 give 3. An empty result makes Max
                // throw, which is logged and rethrown.
                return GetQtys().Max(x => x.Item3);
            }
            catch (Exception ex)
            {

                LogController.Instance.ItemError("Misslyckades med att hämta ut max staffling", ex);
                throw;
            }

        }

        internal static Tuple<string, string, int>[] GetQtys()
        {
            try
            {
                // Both ADK helpers are initialised from the company settings before the SQL
                // connection is requested.
                BELNOLIO.Adk.AdkUtils.InitDefaultSQLHelper(RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
                BELNOLIO.Adk.AdkUtils.InitCommonFilesHelper(RegisterVACommon.Globals.Instance.Settings.CommonFiles, RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);

                List<Tuple<string, string, int>> res = new List<Tuple<string, string, int>>();
                using (var conn = BELNOLIO.Adk.AdkUtils.GetSQLHelper(true))
                {
                    // One row per price list and article, counting the distinct values in the
                    // antal column, i.e. how many quantity tiers that pair has.
                    string cmdString = " select count(distinct(antal)) as QTYS, artnr as NUMBER, prisl as PRICELIST from pris " +
                                       " group by prisl, artnr ";
                    using (var cmdx = new OleDbCommand(cmdString, conn.Connection))
                    {
                        using (DataTable dtbl = new DataTable())
                        {
                            using (OleDbDataAdapter adapter = new OleDbDataAdapter(cmdx))
                            {
                                adapter.Fill(dtbl);
                                for (int i = 0; i < dtbl.Rows.Count; i++)
                                {
                                    // Cells are read as trimmed strings and QTYS is parsed back to
                                    // int; each tuple is ordered as price list, article number,
                                    // count.
                                    int qtys = Convert.ToInt32(dtbl.Rows[i]["QTYS"].ToString().Trim());
                                    string pmcode = dtbl.Rows[i]["PRICELIST"].ToString().Trim();
                                    string pmartnr = dtbl.Rows[i]["NUMBER"].ToString().Trim();
                                    res.Add(Tuple.Create(pmcode, pmartnr, qtys));
                                }
                            }
                        }
                    }
                }

                return res.ToArray();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                LogController.Instance.ItemError($"Misslyckades med att hämta ut stafflingar", ex);
                throw;
            }

        }

        public void LoadMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void LoadSingle(string key)
        {
            // Appends the converted list only when the key is found in the ADK; a missing key adds
            // nothing.
            using (BELNOLIO.Adk.Models.PriceList VMpriceList = new BELNOLIO.Adk.Models.PriceList())
            {
                if (VMpriceList.MatchOnKeyField(key))
                {
                    PriceListModel tmpVavModel = new PriceListModel().CreateFrom(VMpriceList);
                    this.PriceLists.Add(tmpVavModel);
                }
            }
        }

        public static Models.Results.SaveToVismaResultsModelItem[] Save(PriceListModel[] pls)
        {
            List<Models.Results.SaveToVismaResultsModelItem> ret = new List<Results.SaveToVismaResultsModelItem>();
            if (pls == null || pls.Length == 0) return ret.ToArray();

            try
            {

                // A single ADK record serves every list, and ResetStruct clears it at the start of
                // each iteration.
                using (BELNOLIO.Adk.Models.PriceList pricelist = new BELNOLIO.Adk.Models.PriceList())
                {
                    int count = 0;
                    LogController.Instance.ProgressEventBegin("Lägger till prislistor", pls.Count());

                    foreach (PriceListModel pl in pls)
                    {
                        pricelist.ResetStruct();
                        // Any integer modulo 1 is 0, so the progress report steps once per price
                        // list.
                        if ((count % 1) == 0)
                        {
                            LogController.Instance.ProgressEventStep(1);
                        }

                        count++;

                        // A match loads the stored list into the record; otherwise Code is set so
                        // that AddRecord creates the list.
                        bool exists = pricelist.MatchOnKeyField(pl.Code);

                        if (!exists)
                        {
                            pricelist.Code = pl.Code;
                        }

                        // Empty strings and a null IncludingVat leave the record's value as it is:
                        // the stored value for an existing list, the cleared value for a new one.
                        if (!string.IsNullOrEmpty(pl.Currency))
                            pricelist.Currency = pl.Currency;
                        if (!string.IsNullOrEmpty(pl.Text))
                            pricelist.Text = pl.Text;
                        if (!string.IsNullOrEmpty(pl.LanguageCode))
                            pricelist.LanguageCode = pl.LanguageCode;
                        if (pl.IncludingVat.HasValue)
                            pricelist.IncludingVat = pl.IncludingVat.Value;

                        if (exists)
                        {
                            // Failures to add or update a single list are logged at debug level
                            // and reported as ERROR results, and the loop continues.
                            try
                            {
                                pricelist.UpdateRecord();
                                ret.Add(new Results.SaveToVismaResultsModelItem("Uppdaterade prislista: " + pl.Code, E.MessageType.ACTION, RegisterVACommon.E.ExcelPadRegistrys.PRICELIST, RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATE, pl.Code));
                            }
                            catch (Exception ex)
                            {
                                LogController.Instance.ItemDebug("Unable to update pricelist in Visma", ex);
                                ret.Add(new Results.SaveToVismaResultsModelItem("Problem med att uppdatera prislista " + pl.Code, E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.PRICELIST, RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATE, pl.Code));
                            }
                        }
                        else
                        {
                            try
                            {
                                pricelist.AddRecord();
                                ret.Add(new Results.SaveToVismaResultsModelItem("Skapade prislista: " + pl.Code, E.MessageType.ACTION, RegisterVACommon.E.ExcelPadRegistrys.PRICELIST, RegisterVACommon.E.ExcelPadAddUpdateAction.INSERT, pl.Code));
                            }
                            catch (Exception ex)
                            {
                                LogController.Instance.ItemDebug("Unable to add pricelist in Visma", ex);
                                ret.Add(new Results.SaveToVismaResultsModelItem("Problem med att lägga till prislista " + pl.Code + " i Visma", E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.PRICELIST, RegisterVACommon.E.ExcelPadAddUpdateAction.INSERT, pl.Code));
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // Any other exception, such as a failing lookup, aborts the whole save: it is
                // logged and rethrown, and the finally block still stops the progress report.
                LogController.Instance.ItemError("Kunde inte spara prislistor & stafflingar", ex);
                throw;
            }
            finally
            {
                LogController.Instance.ProgressEventStop();
            }
            return ret.ToArray();
        }

        private static string ValidateBeforeUpdate(PriceListModel pl)
        {
            return null;
        }

        private static string ValidateBeforeAdd(PriceListModel pl)
        {
            // Returns a message when the code is empty, otherwise null to mean no error.
            if (string.IsNullOrEmpty(pl.Code))
                return "Prislistan måste ha en kod";

            return null;
        }


        private void ValidateItemBeforeSave(PricelistModelItem mitem)
        {
        }
        public void SaveMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotImplementedException();
        }

        internal PriceListModel GetByCode(string pmcode)
        {
            // Case-insensitive match returning the first list, or null when none matches; pmcode
            // must not be null.
            return this.PriceLists.Where(x => x.Code.ToUpper() == pmcode.ToUpper()).FirstOrDefault();
        }

        internal string[] GetPriceLists()
        {
            // Codes in load order, including any duplicates or empty codes.
            return this.PriceLists.Select(x => x.Code).ToArray();
        }

        public object Clone()
        {
            PriceListsModel nyInstance = new PriceListsModel();

            // Copies this object's properties onto a fresh instance through ReflectionHelper; the
            // shared static instance is not involved.
            ReflectionHelper.ReflectObject(this, nyInstance);

            return nyInstance;
        }

        internal PricelistModelItem GetItemBy(string code, string artnr, int? pmstaggeridx)
        {
            // An empty code or article number gives null. Otherwise the first list whose code
            // matches case-insensitively looks the item up by article and optional tier index; no
            // matching list also gives null.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(artnr))
                return null;
            return this.PriceLists.Where(x => x.Code.ToUpper() == code.ToUpper()).Select(x => x.GetItemBy(artnr, pmstaggeridx)).FirstOrDefault();
        }

        internal void AddPricelist(PriceListModel pl)
        {
            // Creates the list if needed, then adds pl only when no list with the same code,
            // ignoring case, exists; a duplicate is dropped without notice.
            if (this.PriceLists == null)
                this.PriceLists = new List<PriceListModel>();

            if (!this.PriceLists.Any(x => x.Code.ToUpper() == pl.Code.ToUpper()))
            {
                this.PriceLists.Add(pl);
            }
        }

        internal void AddByCode(string item)
        {
            // Adds a bare list that carries only the code, subject to the same duplicate check.
            this.AddPricelist(new PriceListModel() { Code = item });
        }


        public Results.SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            // Clears the shared static instance rather than anything on this object, so the next
            // Instance access reloads from SQL.
            instance = null;
        }

        internal static void DisposeInstance()
        {
            instance = null;
        }
    }
}
