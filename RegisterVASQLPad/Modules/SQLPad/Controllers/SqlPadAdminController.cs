/*
 * Runs the SQL pad's database work and its bookkeeping writes through the Adk library. It keeps
 * one ODBC helper that SwitchConnection or EnsureSqlConnection builds from the current settings,
 * and the schema queries GetTableAndColumnInfo and GetAllTables reuse it. SQL written with :name
 * markers becomes positional OleDb parameters through ExtractParamsFromSql,
 * ReplaceParamsWithQuestionMarks and GenerateOleDbParams, whose parameter objects last as long as
 * the controller. AdjustStock and CreateVerificationCounterBooking connect to Adk, post records
 * item by item while calling Breathe so the window keeps updating, and disconnect in a finally
 * block. A settings reload or Dispose discards the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using RegisterVACommon.Controllers;
using BELNOLIO.Adk;
using BELNOLIOCommonClasses.Logging;
using BELNOLIO.Adk.Models;
using System.Data.OleDb;
using BELNOLIO.Helpers.ODBC;
using static AdkNet4Wrapper.Api;
using System.Text.RegularExpressions;
using RegisterVASQLPad.Modules.SQLPad.Models;
using RegisterVASQLPad.SQLPad.Models;
using RegisterVACommon;
using BELNOLIO.Settings;

namespace RegisterVASQLPad.Modules.SQLPad.Controllers
{
    public class SqlPadAdminController : ECAdminController
    {
        /// <summary>
        /// Set by Dispose so that a second call returns at once without disposing the helper again.
        /// </summary>
        private bool _is_disposed = false;
        /// <summary>
        /// GenerateOleDbParams reads and fills the private cachedparams list below, not this
        /// property.
        /// </summary>
        public List<OleDbParameter> CachedParams { get; set; }
        /// <summary>
        /// One parameter object per name, kept for the controller's lifetime, so a value set on a
        /// parameter carries over to later calls that ask for the same name.
        /// </summary>
        private List<OleDbParameter> cachedparams;
        /// <summary>
        /// Shared connection helper: null until SwitchConnection or EnsureSqlConnection fills it,
        /// and reset to null when settings reload.
        /// </summary>
        private ODBCHelper _odbchelper;
        public ODBCHelper OdbcHelper
        {
            get
            {
                return _odbchelper;
            }
        }

        public SqlPadAdminController()
        {
            cachedparams = new List<OleDbParameter>();

            // Ties the helper to the settings: after a reload the handler drops it, and the next
            // EnsureSqlConnection builds one from the new values.
            Globals.Instance.SettingsLoaded += new EventHandler(Instance_SettingsLoaded);
        }

        void Instance_SettingsLoaded(object sender, EventArgs e)
        {
            if (_odbchelper != null)
            {
                _odbchelper.Dispose();
                // Setting null is what makes EnsureSqlConnection create a new helper instead of
                // handing out the disposed one.
                _odbchelper = null;
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, so the first Breathe call always pumps messages.
        /// </summary>
        private DateTime lastbreath;
        /// <summary>
        /// Throttles Application.DoEvents to at most once per 100 ms. With the last pump at 10.000
        /// s, a call at 10.050 s returns false and does nothing, and a call at 10.150 s pumps
        /// messages and restarts the clock. The return value tells whether messages were processed.
        /// </summary>
        public bool Breathe()
        {
            // passar på att låta programmet arbeta med sina fönster
            // och ska programmet avbryta proceduren så ekar det i params
            bool result = DateTime.Now > lastbreath.AddMilliseconds(100);

            if (result)
            {
                // DoEvents lets the window handle clicks and repaints in the middle of a long
                // loop, so other event handlers can run before this call returns.
                Application.DoEvents();
                lastbreath = DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// Replaces the shared helper with one for the chosen connection kind. Both Adk helpers are
        /// set up again from the current settings values before the switch, and AdminCustom instead
        /// opens the model's own ConnectionString.
        /// </summary>
        public void SwitchConnection(DbConnectionModel newConnection)
        {
            try
            {
                // The old helper is disposed and cleared, so if the switch below hits Salary
                // or an unknown type EnsureSqlConnection builds a fresh one on next use.
                if (_odbchelper != null)
                {
                    _odbchelper.Dispose();
                    _odbchelper = null;
                }

                AdkUtils.InitDefaultSQLHelper(
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLAuthMode,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLUsername,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLPassword);

                AdkUtils.InitCommonFilesHelper(((CommonBelnolioSettings)Globals.Instance.Settings).CommonFiles,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLAuthMode,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLUsername,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLPassword);

                switch (newConnection.ConnectionType)
                {
                    case DbConnectionType.AdminFromSettings:
                        _odbchelper = AdkUtils.GetSQLHelper(false);
                        break;
                    case DbConnectionType.AdminCommon:
                        _odbchelper = AdkUtils.GetCommonFilesSQLHelper(false);
                        break;
                    case DbConnectionType.AdminCustom:
                        _odbchelper = new ODBCHelper(newConnection.ConnectionString, false);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message text goes into the new exception, so callers see the wrapped
                // text while the log keeps the original exception.
                string error = string.Format("Ett fel uppstod när vi skulle byta anslutning: {0}", ex.Message);
                LogController.Instance.ItemError(error, ex);
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Returns one row for each column of every base table. The result is an empty, column-only
        /// table when no company path is set, and null when anything fails, because errors,
        /// including those rethrown by EnsureSqlConnection, are logged and swallowed here.
        /// </summary>
        public DataTable GetTableAndColumnInfo()
        {
            try
            {
                var ret = new DataTable();
                // skapa upp kolumner i vårt temporära kollektion
                var col = ret.Columns.Add();
                // Columns.Add() with no type creates string columns, so the Int16 written to
                // DATA_TYPE below is stored as its text, e.g. 3 becomes "3".
                col.ColumnName = "TABLE_NAME";

                col = ret.Columns.Add();
                col.ColumnName = "COLUMN_NAME";

                col = ret.Columns.Add();
                col.ColumnName = "DATA_TYPE";

                col = ret.Columns.Add();
                col.ColumnName = "FIELD_SIZE";

                // False here means a blank company path, so the caller gets the empty table rather
                // than null.
                if (!EnsureSqlConnection())
                {
                    return ret;
                }

                // GetOleDbSchemaTable needs an open connection, and the helper's connection may be
                // closed after it was created or last used; it is left open afterwards.
                if (_odbchelper.Connection.State == ConnectionState.Closed)
                {
                    _odbchelper.Connection.Open();
                }

                // The restrictions are catalog, schema, table name and type; "TABLE" keeps base
                // tables and leaves out views and system tables.
                var dt = _odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                foreach (DataRow tbl in dt.Rows)
                {
                    var tblName = Convert.ToString(tbl["TABLE_NAME"]);


                    // One schema query per table, restricted by table name, so the number of round
                    // trips grows with the number of tables.
                    var cols = this._odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tblName });
                    foreach (DataRow c in cols.Rows)
                    {
                        var row = ret.Rows.Add();
                        row["TABLE_NAME"] = tblName;
                        row["COLUMN_NAME"] = Convert.ToString(c["COLUMN_NAME"]);
                        row["DATA_TYPE"] = Convert.ToInt16(c["DATA_TYPE"]);

                        // For text columns FIELD_SIZE is the maximum length, e.g. "50". For
                        // numeric columns the precision branch below overwrites it with precision
                        // and scale, e.g. "18, 2". A column with neither value stays DBNull.
                        var fieldSize = c["CHARACTER_MAXIMUM_LENGTH"];

                        if (fieldSize != null && fieldSize.GetType() != typeof(DBNull))
                        {
                            row["FIELD_SIZE"] = Convert.ToString(fieldSize);
                        }

                        fieldSize = c["NUMERIC_PRECISION"];

                        if (fieldSize != null && fieldSize.GetType() != typeof(DBNull))
                        {
                            string scale = Convert.ToString(c["NUMERIC_SCALE"]);
                            row["FIELD_SIZE"] = string.Format("{0}, {1}", Convert.ToString(fieldSize), scale);
                        }
                    }

                }

                return ret;

            }
            catch (Exception besterr)
            {
                LogController.Instance.ItemError(besterr.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns false without touching anything when CompanyPath is blank. Otherwise it sets up
        /// both Adk helpers from the settings on every call and creates the default helper only if
        /// none exists, so a helper chosen by SwitchConnection is kept. Failures are logged and
        /// rethrown as a new exception that carries only the message.
        /// </summary>
        public bool EnsureSqlConnection()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath))
                {
                    return false;
                }

                AdkUtils.InitDefaultSQLHelper(
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLAuthMode,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLUsername,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLPassword);

                AdkUtils.InitCommonFilesHelper(((CommonBelnolioSettings)Globals.Instance.Settings).CommonFiles,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLAuthMode,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLUsername,
                    ((CommonBelnolioSettings)Globals.Instance.Settings).CompanySQLPassword);

                //
                // GetSQLHelper kommer att initiera SQL-hanteringen i adk
                // om det inte tidigare gjorts
                //
                if (_odbchelper == null)
                {
                    _odbchelper = AdkUtils.GetSQLHelper(false);
                }
                return true;
            }
            catch (Exception error)
            {
                string msg = string.Format("Fel uppstod när anslutning till sql skulle säkerställas: {0}", error.Message);

                LogController.Instance.ItemError(msg, error);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Collects the name after each colon in order of appearance, duplicates included: "where a
        /// = :nr or b = :nr" gives ["nr", "nr"]. The pattern allows zero word characters, so a lone
        /// colon yields an empty name. Every colon counts, including one inside a literal such as
        /// '12:30', which gives "30".
        /// </summary>
        public string[] ExtractParamsFromSql(string sqlExpr)
        {
            var paramnames = new List<string>();

            var re = new Regex(":(\\w*)");
            foreach (Match match in re.Matches(sqlExpr))
            {
                paramnames.Add(match.Value.Replace(":", ""));
            }

            return paramnames.ToArray();
        }

        /// <summary>
        /// Uses the same pattern as ExtractParamsFromSql, so the n-th ? lines up with the n-th
        /// extracted name: "a = :x and b = :y" becomes "a = ? and b = ?", the positional form OleDb
        /// uses.
        /// </summary>
        public string ReplaceParamsWithQuestionMarks(string sqlExpr)
        {
            var re = new Regex(":(\\w*)");
            return re.Replace(sqlExpr, "?");
        }

        /// <summary>
        /// Builds the parameter list in the order of paramNames. Each name is looked up in
        /// cachedparams, and a miss creates a String-typed parameter and caches it. A repeated
        /// name, as in ["nr", "nr"], therefore yields the same object at both positions, and later
        /// calls reuse whatever value it holds.
        /// </summary>
        public OleDbParameter[] GenerateOleDbParams(string[] paramNames)
        {
            var ret = new List<OleDbParameter>();

            foreach (var pname in paramNames)
            {
                var dp = cachedparams.Where(w => { return w.ParameterName == pname; }).FirstOrDefault();

                if (dp == null)
                {
                    dp = new OleDbParameter();

                    dp.ParameterName = pname;
                    dp.DbType = DbType.String;

                    cachedparams.Add(dp);
                }

                ret.Add(dp);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Lists base table names through the shared helper. When CompanyPath is blank and no
        /// helper exists yet, the access to _odbchelper below throws, and the catch logs it and
        /// returns null, as it does for any error.
        /// </summary>
        public string[] GetAllTables()
        {
            try
            {
                EnsureSqlConnection();

                if (_odbchelper.Connection.State == ConnectionState.Closed)
                {
                    _odbchelper.Connection.Open();
                }

                var tbls = new List<string>();

                var dt = this._odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                foreach (DataRow tbl in dt.Rows)
                {
                    var tblName = Convert.ToString(tbl["TABLE_NAME"]);

                    tbls.Add(tblName);
                }

                return tbls.ToArray();

            }
            catch (Exception besterr)
            {
                LogController.Instance.ItemError(besterr.Message);
                return null;

            }

        }

        /// <summary>
        /// Posts stock corrections for the report items. Articles missing from the register or not
        /// kept in stock are skipped. Positive quantities become manual deliveries in, and negative
        /// ones become manual deliveries out only when AdjustNegativeStockItems is set. The first
        /// failing record aborts the run, the inner finally still disconnects, and the outer catch
        /// prefixes the message with the method name.
        /// </summary>
        public void AdjustStock(StockValueReportItem[] items)
        {
            try
            {
                try
                {
                    LogController.Instance.NewMessage("Justerar lagret");
                    LogController.Instance.ProgressEventBegin(items.Count());

                    Breathe();

                    #region connect
                    // Connecting inside the try means the finally also disconnects when
                    // ConnectToAdk itself fails.
                    LogController.Instance.OpenAdmin();
                    ConnectToAdk();
                    LogController.Instance.NewMessage("Ansluten till Admin - nu kör vi!");
                    #endregion

                    #region adjust - HERE WE GO!

                    using (var artReg = new Article())
                    {
                        artReg.AdkSortOrder = ADK_SORT_ORDER.ADK_SORT_ORDER_1; // önskar sortering på artikelnummer

                        int currentcount = 0;

                        foreach (var importArt in items)
                        {
                            currentcount++;
                            // Progress advances in steps of 10 with a Breathe in between: with 25
                            // items the steps come at items 10 and 20, and the last 5 are not
                            // reported.
                            if (currentcount >= 10)
                            {
                                LogController.Instance.ProgressEventStep(currentcount);
                                currentcount = 0;
                                Breathe();
                            }

                            if (artReg.MatchOnKeyField(importArt.ArtNo) == false)
                            {
                                LogController.Instance.AddEventDebug(string.Format("AdjustStock(): Artikel \"{0}\" finns inte i artikelregistret.", importArt.ArtNo), "AdjustStock()");
                                continue;
                            }

                            if (artReg.Stock_goods == false)
                            {
                                continue;
                            }

                            // Four decimals is the fallback when the article's unit code is not
                            // found in the unit register.
                            int decimals = 4;

                            using (var unitReg = new Unit())
                            {
                                if (unitReg.MatchOnKeyField(artReg.Unit_code))
                                {
                                    decimals = unitReg.Decimals;
                                }
                            }

                            // Example: 2.56789 with a unit of 2 decimals rounds to 2.57. With 0
                            // decimals, 0.4 rounds to 0 and falls through both branches below, so
                            // no record is posted.
                            double antal = Math.Round(importArt.Quantity, decimals);

                            // The ±0.00001 band treats rounded quantities that are practically
                            // zero as nothing to adjust.
                            if (antal > 0.00001)
                            {

                                #region inleverans
                                using (ManualDeliveryIn inleverans = new ManualDeliveryIn())
                                {
                                    try
                                    {
                                        inleverans.Article_number = artReg.ArticleNumber;
                                        inleverans.Quantity = antal;
                                        inleverans.PriceEach = importArt.PriceEach;
                                        inleverans.Cargo_each = importArt.CargoEach;
                                        inleverans.Text = Constants.INFO_ADJUSTING_STOCK;
                                        // Account is set only when the article has no accounting
                                        // code of its own; otherwise the record is posted without
                                        // an explicit account.
                                        if (String.IsNullOrEmpty(artReg.Accounting_code))
                                        {
                                            LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" saknar artikelkontering.", artReg.ArticleNumber));
                                            inleverans.Account = ModuleSettings.Settings.StockAdjustmentAccount;
                                        }

                                        inleverans.AddRecord();
                                    }
                                    catch (Exception besterr)
                                    {
                                        // Rethrowing ends the whole loop, so the items after a
                                        // failing one are not adjusted.
                                        throw new Exception(string.Format("Manuell inleverans av \"{0}\": {1}", importArt.ArtNo, besterr.Message));
                                    }
                                }
                                #endregion
                            }
                            else if (antal < -0.00001)
                            {
                                LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" har ett negativt antal i lager, {1}.", importArt.ArtNo, antal.ToString()));
                                if (ModuleSettings.Settings.AdjustNegativeStockItems)
                                {
                                    #region utleverans
                                    using (ManualDeliveryOut utdel = new ManualDeliveryOut())
                                    {
                                        try
                                        {
                                            utdel.Article_number = importArt.ArtNo;
                                            // The delivery out takes a positive quantity, so -3
                                            // becomes 3, and unlike the delivery in it sets no
                                            // price or cargo.
                                            utdel.Quantity = Math.Abs(antal);
                                            utdel.Text = Constants.INFO_ADJUSTING_STOCK;
                                            if (String.IsNullOrEmpty(artReg.Accounting_code))
                                            {
                                                LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" saknar artikelkontering.", artReg.ArticleNumber));
                                                utdel.Account = ModuleSettings.Settings.StockAdjustmentAccount;
                                            }
                                            utdel.AddRecord();
                                        }
                                        catch (Exception besterr)
                                        {
                                            throw new Exception(string.Format("Manuell utleverans av {0}: {1}", importArt.ArtNo, besterr.Message));
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }


                    }
                    #endregion adjust
                }
                finally
                {
                    LogController.Instance.CloseAdmin();
                    DisconnectFromAdk();

                    LogController.Instance.NewMessage("Justering klar");
                }
            }
            catch (Exception besterr)
            {
                throw new Exception(string.Format("AdminController.AdjustStock(): {0}", besterr.Message));
            }
        }

        /// <summary>
        /// Books a reversing verification for each given one, with the same year, series, date and
        /// text and every row amount negated (1500 becomes -1500), so the pair sums to zero.
        /// Optional row fields are copied only when set. A failing verification aborts the rest,
        /// and the finally reports how many were requested and how many were booked.
        /// </summary>
        public void CreateVerificationCounterBooking(RegisterVASQLPad.SQLPad.Models.Verification[] verificationsToBeBooked)
        {
            try
            {
                int itemcount = verificationsToBeBooked.Count();
                int entriesbooked = 0;

                try
                {
                    LogController.Instance.NewMessage("Skapar ändringsverifikationer...");
                    LogController.Instance.ProgressEventBegin(itemcount);


                    Breathe();

                    #region connect
                    LogController.Instance.OpenAdmin();
                    ConnectToAdk();
                    LogController.Instance.NewMessage("Ansluten till Admin");
                    #endregion

                    #region add things
                    // The same stepping as in AdjustStock: progress and Breathe every 10
                    // verifications.
                    int counter = 0;
                    foreach (var item in verificationsToBeBooked)
                    {
                        // ska vi pausa
                        counter++;
                        if (counter >= 10)
                        {
                            LogController.Instance.ProgressEventStep(counter);
                            counter = 0;
                            Breathe();
                        }

                        using (var newbv = new BELNOLIO.Adk.Models.Verification())
                        {

                            try
                            {
                                #region new verification

                                newbv.Aar_id = item.Aar_id;
                                newbv.Ver_serie = item.Ver_serie;
                                newbv.Date1 = item.Date1;
                                newbv.Info = item.Info;

                                var newrows = item.Rows.Count;
                                // Rows are created and loaded before the loop, which then pairs
                                // new row i with original row i.
                                newbv.AddRows(newrows);
                                newbv.LoadRows();


                                for (int i = 0; i < newrows; i++)
                                {
                                    var newRow = newbv.Rows[i];
                                    var motsattRow = item.Rows[i];

                                    // DateTime.MinValue stands for an unset date, and the new row
                                    // then keeps its own default; Date2 below follows the same
                                    // rule.
                                    if (motsattRow.Date1 != DateTime.MinValue)
                                    {
                                        newRow.Date1 = motsattRow.Date1;
                                    }

                                    newRow.Account = motsattRow.Account;
                                    newRow.Amount = (-1 * motsattRow.Amount);

                                    if (motsattRow.Quantity.HasValue)
                                    {
                                        newRow.Quantity = motsattRow.Quantity.Value;
                                    }
                                    if (!string.IsNullOrEmpty(motsattRow.Profit_centre))
                                    {
                                        newRow.Profit_centre = motsattRow.Profit_centre;
                                    }
                                    if (!string.IsNullOrEmpty(motsattRow.Project))
                                    {
                                        newRow.Project = motsattRow.Project;
                                    }
                                    if (!string.IsNullOrEmpty(motsattRow.Sub_account))
                                    {
                                        newRow.Sub_account = motsattRow.Sub_account;
                                    }

                                    newRow.Info = string.IsNullOrEmpty(motsattRow.Info) ? string.Empty : motsattRow.Info;
                                    newRow.Ksign = string.IsNullOrEmpty(motsattRow.Ksign) ? string.Empty : motsattRow.Ksign;

                                    if (motsattRow.Date2 != DateTime.MinValue)
                                    {
                                        newRow.Date2 = motsattRow.Date2;
                                    }
                                }

                                newbv.AddRecord();
                                // Counted only after AddRecord succeeds, so with 40 verifications
                                // and a failure on the 13th the final message reports 40 and 12.
                                entriesbooked++;
                                #endregion end new verification
                            }
                            catch (Exception ferr)
                            {
                                #region fail
                                // The identifier is the series and number joined without a
                                // separator, e.g. "A" and 17 give "A17".
                                throw new Exception("Kan inte motkontera " + item.Ver_serie + item.Ver_nr + ": " + ferr.Message);
                                #endregion
                            }
                        }
                    }

                    #endregion ok add things!
                }
                finally
                {
                    LogController.Instance.CloseAdmin();

                    DisconnectFromAdk();

                    LogController.Instance.NewMessage(
                                    string.Format("Skapar ändringsverifikationer klar: {0} verifikationer att motkontera varav {1} motkonterade är gjorda", itemcount, entriesbooked));
                }
            }
            catch (Exception besterr)
            {
                throw new Exception("AdminController.CreateVerificationCounterBooking(): " + besterr.Message);
            }
        }
        
        #region IDisposable Members

        /// <summary>
        /// The flag makes repeated Dispose calls return early, so the helper and the base resources
        /// are released once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this._is_disposed == true)
            {
                return;
            }

            if (_odbchelper != null)
            {
                _odbchelper.Dispose();
            }

            this._is_disposed = true;

            base.Dispose(disposing);
        }

        #endregion

    }
}
