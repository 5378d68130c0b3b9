/*
 * Gives an SQL scratchpad one shared ODBCHelper connection to the company database, and uses it to
 * run ad-hoc SQL with ':name' parameters, read table and column schema, and book stock adjustments
 * and reversing verifications through Adk objects. _odbchelper is created lazily by
 * EnsureSqlConnection or replaced by SwitchConnection, and it is disposed and set to null when
 * global settings reload or on Dispose. The three parameter helpers use the same ':(\w*)' pattern,
 * so the names they extract line up one-to-one and in order with the '?' placeholders they
 * produce, which OleDb binds by position in ExecSqlAndReturnTable. AdjustStock and
 * CreateVerificationCounterBooking each open an Adk session, report progress every ten items, call
 * Breathe to keep the UI responsive, and close the session in a finally block.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using BELNOLIO.Adk;
    using BELNOLIO.Adk.Models;
    using BELNOLIO.Helpers.ODBC;
    using BELNOLIO.Logging;
    using BELNOLIO.Settings;
    using Globals = RegisterVACommon.Globals;
    using SettingsCommon_files = BELNOLIO.Settings.CommonBelnolioSettings;
    using RegisterVACommon.Controllers;
    using RegisterVASQLPad.Modules.SQLPad.Models;
    using RegisterVASQLPad.SQLPad.Models;
    using VerificationRow = BELNOLIO.Adk.Models.VerificationRow;



    /// <summary>
    /// Inherits ConnectToAdk and DisconnectFromAdk from BaseAdminController; the two booking
    /// methods call them around their loops.
    /// </summary>
    public class AdminController : BaseAdminController
    {
        #region Fields

        /// <summary>
        /// Holds parameters by name across calls to GenerateOleDbParams, so a value set on a
        /// returned parameter is still there the next time the same name is requested. Nothing in
        /// this class clears it.
        /// </summary>
        private List<OleDbParameter> cachedparams;
        /// <summary>
        /// Null until EnsureSqlConnection or SwitchConnection sets it; reset to null whenever
        /// settings reload.
        /// </summary>
        private ODBCHelper _odbchelper;
        /// <summary>
        /// Time of the last message pump. It starts at DateTime.MinValue, so the first Breathe call
        /// always pumps.
        /// </summary>
        private DateTime lastbreath;

        #endregion



        #region Properties
        /// <summary>
        /// A separate auto-property; it is not backed by the cachedparams field.
        /// </summary>
        public List<OleDbParameter> CachedParams
        {
            get;
            set;
        }

        public ODBCHelper OdbcHelper
        {
            get { return _odbchelper; }
        }
        #endregion

        #region Constructors
        public AdminController() : base()
        {
            this.cachedparams = new List<OleDbParameter>();
            // The handler drops the current connection so that the next EnsureSqlConnection builds
            // one from the new settings.
            Globals.Instance.SettingsLoaded += new EventHandler(Instance_SettingsLoaded);
        }

        void Instance_SettingsLoaded(object sender, EventArgs e)
        {
            // After this, EnsureSqlConnection recreates only the default helper, so a connection
            // picked earlier through SwitchConnection is not restored.
            if (_odbchelper != null)
            {
                _odbchelper.Dispose();
                _odbchelper = null;
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Pumps the Windows message queue at most once per 100 ms, so long loops on the UI thread
        /// stay responsive without paying for DoEvents on every item. Returns true when it pumped.
        /// Example: a pump at t=0 ms, a call at t=50 returns false, and a call at t=120 pumps again
        /// and moves lastbreath to 120.
        /// </summary>
        public Boolean Breathe()
        {
            const Int32 msTreshold=100;
            var ret = DateTime.Now > lastbreath.AddMilliseconds(msTreshold);
            if (ret)
            {
                Application.DoEvents();
                lastbreath = DateTime.Now;
            }
            return ret;
        }

        /// <summary>
        /// Disposes any current helper, re-initialises both Adk SQL helpers from the global
        /// settings, then picks a helper by connection type. A type other than the three handled
        /// leaves _odbchelper null, so the next EnsureSqlConnection falls back to the default
        /// helper. Failures are logged and rethrown as a new Exception that carries only the
        /// message text.
        /// </summary>
        public void SwitchConnection(DbConnectionModel newConnection)
        {
            try
            {
                if (_odbchelper != null)
                {
                    _odbchelper.Dispose();
                    _odbchelper = null;
                }

                // Both Adk helpers are initialised from the current company path and SQL
                // credentials before one of them is fetched below.
                AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                AdkUtils.InitCommonFilesHelper(Globals.Instance.Settings.CommonFiles,Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                switch (newConnection.ConnectionType)
                {
                    case DbConnectionType.AdminFromSettings:
                        _odbchelper = AdkUtils.GetSQLHelper(false);
                        break;

                    case DbConnectionType.AdminCommon:
                        _odbchelper = AdkUtils.GetCommonFilesSQLHelper(false);
                        break;
                    case DbConnectionType.AdminCustom:
                        // A custom connection uses the model's own connection string instead of
                        // the global settings.
                        _odbchelper  = new ODBCHelper(newConnection.ConnectionString, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                var msg = string.Format("Ett fel uppstod när vi skulle byta anslutning: {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// gets all tables and columns in the attached admin database
        /// </summary>
        /// <returns></returns>
        public DataTable GetTableAndColumnInfo()
        {
            // Returns one row per column of every base table, with FIELD_SIZE holding either the
            // character length or "precision, scale". With no company path it returns the empty
            // four-column table. Any error is logged and turns into a null result, including an
            // exception thrown by EnsureSqlConnection.
            try
            {
                var ret = new DataTable();
                var col = ret.Columns.Add(); col.ColumnName = "TABLE_NAME";
                col = ret.Columns.Add(); col.ColumnName = "COLUMN_NAME";
                col = ret.Columns.Add(); col.ColumnName = "DATA_TYPE";
                col = ret.Columns.Add(); col.ColumnName = "FIELD_SIZE";

                // EnsureSqlConnection returns false only when the company path is blank.
                if (!EnsureSqlConnection()) {return ret;}
                if (_odbchelper.Connection.State == ConnectionState.Closed)
                {
                    _odbchelper.Connection.Open();
                }
                //Get database schema
                var tables = _odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                    new object[4] { null, null, null, "TABLE" });

                // The restriction arrays are ordered catalog, schema, table name, table type. Here
                // only type TABLE is listed, so views and system tables are left out, and each
                // table's columns are then fetched with its name in the third slot.
                foreach (DataRow row in tables.Rows)
                {
                    //Get table names
                    var tname = Convert.ToString(row["TABLE_NAME"]);
                    //get column names
                    var tcolumns = _odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
                        new object[4] { null, null, tname, null });

                    foreach (DataRow colatr in tcolumns.Rows)
                    {
                        var newrow = ret.Rows.Add();
                        newrow["TABLE_NAME"] = tname;
                        newrow["COLUMN_NAME"] = Convert.ToString(colatr["COLUMN_NAME"]);
                        // The result columns were added without a type, so they are string
                        // columns, and this OLE DB type code is stored as text, for example "130".
                        newrow["DATA_TYPE"] = Convert.ToInt16(colatr["DATA_TYPE"]);
                        var tmp = colatr["CHARACTER_MAXIMUM_LENGTH"];
                        // Text columns report a maximum length; other columns give DBNull here and
                        // leave FIELD_SIZE empty.
                        if (tmp != null && tmp.GetType() != typeof(DBNull))
                        {
                            newrow["FIELD_SIZE"] = Convert.ToString(tmp);
                        }
                        tmp = colatr["NUMERIC_PRECISION"];
                        // Numeric columns overwrite FIELD_SIZE with precision and scale, for
                        // example 18 and 2 give "18, 2". A DBNull scale converts to an empty
                        // string, giving "10, ".
                        if (tmp != null && tmp.GetType() != typeof(DBNull))
                        {
                            var decimals = Convert.ToString(colatr["NUMERIC_SCALE"]);
                            newrow["FIELD_SIZE"] = String.Format("{0}, {1}", Convert.ToString(tmp), decimals);
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// ensures we have a connection
        /// </summary>
        public Boolean EnsureSqlConnection()
        {
            // Returns false only when no company path is set. Otherwise it re-initialises both Adk
            // helpers on every call and creates the default helper if there is none, while an
            // existing helper, such as a custom one, is kept. Exceptions are logged and rethrown
            // with a prefixed message.
            try
            {
                if (String.IsNullOrWhiteSpace(Globals.Instance.Settings.CompanyPath)){return false;}
                AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath,Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                AdkUtils.InitCommonFilesHelper(Globals.Instance.Settings.CommonFiles,Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);

                if (_odbchelper == null)
                {
                    _odbchelper = AdkUtils.GetSQLHelper(false);
                }
                return true;
            }
            catch (Exception ex)
            {
                var msg = string.Format("Fel uppstod när anslutning till sql skulle säkerställas: {0}",ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// execs sql and returns data in a datatable
        /// </summary>
        /// <param name="aSql">an sql to exec</param>
        /// <param name="aParams">an array of OleDbParameter containing sql parameters</param>
        /// <returns>a datatable if the sql is a select sql, otherwise null</returns>
        public DataTable ExecSqlAndReturnTable(String aSql, OleDbParameter[] aParams, out OleDbDataAdapter adapter)
        {
            // Ensures and opens the connection, runs aSql with the given parameters, and closes
            // the connection in the finally block on every path, including errors. A "select "
            // statement fills and returns a table; any other statement runs as a non-query and
            // gets back an empty table named "Data". Errors are logged and rethrown with the
            // method name prefixed.
            try
            {
                if (!EnsureSqlConnection())
                {
                    // Thrown inside the try, so it reaches the caller wrapped by the catch below.
                    throw new Exception("Ingen sökväg till företaget har angetts.");
                }
                if (_odbchelper.Connection.State == ConnectionState.Closed)
                {
                    _odbchelper.Connection.Open();
                }
                var command = new OleDbCommand(aSql, _odbchelper.Connection);
                // OleDbCommand.CommandTimeout is in seconds, so a statement may run for up to four
                // minutes.
                command.CommandTimeout = 240;
                //add parameters if there are any
                if (aParams != null)
                {
                    foreach (var p in aParams)
                    {
                        // Each parameter is copied into a new instance, because an OleDbParameter
                        // can belong to only one parameter collection. The cached instances from
                        // GenerateOleDbParams can then be passed again on later calls. OleDb binds
                        // '?' by position, so aParams must follow the placeholder order in aSql.
                        var par = new OleDbParameter() { ParameterName = p.ParameterName, Value = p.Value, DbType = p.DbType };
                        // String parameters get a fixed size of 1200.
                        if (par.DbType == DbType.String) { par.Size = 1200; }
                        command.Parameters.Add(par);
                    }
                }
                // Handed back to the caller so it can use the adapter later; DataAdapter.Update
                // opens a closed connection on its own.
                adapter = new OleDbDataAdapter(command);
                var ret = new DataTable("Data");
                //only get a return value when a select query
                if (aSql.ToLower().Trim().Contains("select "))
                {
                    adapter.Fill(ret);
                    // The builder attaches itself to the adapter, so a later adapter.Update can
                    // generate INSERT, UPDATE and DELETE commands. Brackets quote identifiers that
                    // contain spaces.
                    var cb = new OleDbCommandBuilder(adapter);
                    try
                    {
                        cb.QuotePrefix = "[";
                        cb.QuoteSuffix = "]";
                    }
                    catch (Exception ex)
                    {
                        string.Format("Fel när uttryck skulle byggas: {0}", ex.Message);
                    }

                    return ret;
                }

                command.ExecuteNonQuery();
                return ret;
            }
            catch (Exception ex)
            {
                var msg = string.Format("ExecSqlAndReturnTable(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
            finally
            {
                // Closing here means every call reopens the connection, so no connection stays
                // open between calls.
                if (_odbchelper != null)
                {
                    _odbchelper.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Uses regular expressions to extract Sql parameters
        /// </summary>
        /// <param name="sqlExpr"></param>
        /// <returns></returns>
        public String[] ExtractParamsFromSql(String sqlExpr)
        {
            // Returns the names in the order they appear, keeping duplicates. Example: "where
            // a=:art and b=:art" gives ["art", "art"], one entry for each '?' that
            // ReplaceParamsWithQuestionMarks produces.
            var ret = new List<String>();
            var regex = new Regex(":(\\w*)");
            foreach (Match m in regex.Matches(sqlExpr))
            {
                // \w never matches a colon, so this only strips the leading one.
                ret.Add(m.Value.Replace(":", ""));
            }
            return ret.ToArray();
        }

        public String ReplaceParamsWithQuestionMarks(String sqlExpr)
        {
            // Uses the same pattern as ExtractParamsFromSql, so placeholders match the extracted
            // names in count and order. Example: "a=:x and b=:y" becomes "a=? and b=?".
            var regex = new Regex(":(\\w*)");
            return regex.Replace(sqlExpr, "?");
        }

        /// <summary>
        /// Resolves each name against the cache with an exact, case-sensitive match. A new name
        /// gets a String parameter, which is cached. A repeated name returns the same instance
        /// twice, so one value feeds both placeholders.
        /// </summary>
        public OleDbParameter[] GenerateOleDbParams(String[] paramNames)
        {
            var ret = new List<OleDbParameter>();
            foreach (var pname in paramNames)
            {
                var par = cachedparams.Where(w => w.ParameterName == pname).FirstOrDefault();
                if (par == null)
                {
                    par = new OleDbParameter();
                    par.ParameterName = pname;
                    par.DbType = DbType.String;
                    cachedparams.Add(par);
                }
                ret.Add(par);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Lists base table names with the same schema restriction as GetTableAndColumnInfo. The
        /// result of EnsureSqlConnection is not checked: with a blank company path and no existing
        /// helper, the access below throws and the catch returns null, as it does for any other
        /// error.
        /// </summary>
        public String[] GetAllTables()
        {
            try
            {
                EnsureSqlConnection();
                if (_odbchelper.Connection.State == ConnectionState.Closed)
                {
                    _odbchelper.Connection.Open();
                }
                //Get database schema
                var tables = _odbchelper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                    new object[4] { null, null, null, "TABLE" });

                var ret = new List<String>();
                foreach (DataRow row in tables.Rows)
                {
                    ret.Add(Convert.ToString(row["TABLE_NAME"]));
                }
                return ret.ToArray();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Adjust stockvalue items by booking manual delivery in or manual delivery out when needed.
        /// </summary>
        /// <param name="items">a number of StoreValueReportItems to adjust</param>
        public void AdjustStock(StockValueReportItem[] items)
        {
            // Outer catch prefixes any error with the method name; the inner finally always closes
            // the Adk session, even when an item fails.
            try
            {
                try
                {
                    LogController.Instance.NewMessage("Justerar lagret");
                    LogController.Instance.ProgressEventBegin(items.Count());
                    Breathe();
                    //connect to admin
                    LogController.Instance.OpenAdmin();
                    ConnectToAdk();
                    LogController.Instance.NewMessage("Ansluten till Admin - nu kör vi!");
                    using (var article = new Article())
                    {
                        // The sort order is set before any MatchOnKeyField lookup on this article
                        // object.
                        article.AdkSortOrder = (AdkNet4Wrapper.Api.ADK_SORT_ORDER)16;
                        var i = 0;
                        foreach (var sv in items)
                        {
                            // The check runs before the increment, so a step of 10 is reported at
                            // the start of item 11, 21 and so on. The last fewer-than-ten items
                            // produce no step inside the loop.
                            if (i >= 10) { LogController.Instance.ProgressEventStep(i); i = 0; Breathe(); }
                            i++;

                            // Articles missing from the register are only logged at debug level
                            // and skipped.
                            if (!article.MatchOnKeyField(sv.ArtNo))
                            {
                                LogController.Instance.AddEventDebug(string.Format("AdjustStock(): Artikel \"{0}\" finns inte i artikelregistret.", sv.ArtNo), "AdjustStock()");
                                continue;
                            }
                            // Non-stock articles are skipped silently.
                            if (article.Stock_goods)
                            {
                                // Falls back to 4 decimals when the article's unit code matches no
                                // unit.
                                var decimals = 4; //default to 4
                                using (var unit = new Unit())
                                {
                                    if (unit.MatchOnKeyField(article.Unit_code))
                                    {
                                        decimals = unit.Decimals;
                                    }
                                }

                                // Example: quantity 2.3456 with a unit of 2 decimals gives 2.35. A
                                // value that rounds to within 0.00001 of zero books nothing.
                                var toadjust = Math.Round(sv.Quantity, decimals);
                                //check if wee need to adjust the stock with a manual delivery in
                                if (toadjust > 0.00001)
                                {
                                    using (var mdi = new ManualDeliveryIn())
                                    {
                                        try
                                        {
                                            mdi.Article_number = article.ArticleNumber;
                                            mdi.Quantity = toadjust;
                                            mdi.PriceEach = sv.PriceEach;
                                            mdi.Cargo_each = sv.CargoEach;
                                            mdi.Text = "återläsning av lager";
                                            // The adjustment account is set only when the article
                                            // has no accounting code; otherwise Account is left
                                            // unset on the delivery.
                                            if (string.IsNullOrEmpty(article.Accounting_code))
                                            {
                                                LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" saknar artikelkontering.", article.ArticleNumber));
                                                mdi.Account = SQLPad.Models.ModuleSettings.Settings.StockAdjustmentAccount;
                                            }
                                            mdi.AddRecord();
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any failure ends the whole run at this item. No
                                            // rollback is done here for deliveries already booked.
                                            throw new Exception(string.Format("Manuell inleverans av \"{0}\": {1}", sv.ArtNo,ex.Message));
                                        }
                                    }
                                    // A positive quantity never reaches the delivery-out check
                                    // below.
                                    continue; //continue to the next
                                }

                                //check if we need to adjust the stock with a manual delivery out
                                if (toadjust < -0.00001)
                                {
                                    LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" har ett negativt antal i lager, {1}.", sv.ArtNo, toadjust.ToString()));
                                    // Negative stock is always logged but only booked out when
                                    // this module setting is on.
                                    if (SQLPad.Models.ModuleSettings.Settings.AdjustNegativeStockItems)
                                    {
                                        using (var mdo = new ManualDeliveryOut())
                                        {
                                            try
                                            {
                                                mdo.Article_number = sv.ArtNo;
                                                // Delivery out takes a positive quantity, so -3
                                                // becomes 3. Unlike delivery in, no price or cargo
                                                // is set.
                                                mdo.Quantity = Math.Abs(toadjust);
                                                mdo.Text = "återläsning av lager";
                                                if (string.IsNullOrEmpty(article.Accounting_code))
                                                {
                                                    LogController.Instance.NewMessage(string.Format("Artikel \"{0}\" saknar artikelkontering.", article.ArticleNumber));
                                                    mdo.Account = SQLPad.Models.ModuleSettings.Settings.StockAdjustmentAccount;
                                                }
                                                mdo.AddRecord();
                                            }
                                            catch (Exception ex)
                                            {
                                                throw new Exception(string.Format("Manuell utleverans av {0}: {1}", sv.ArtNo, ex.Message));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch { throw; }
                finally
                {
                    // Runs after success or failure; the catch above rethrows the original
                    // exception unchanged to the outer catch.
                    LogController.Instance.CloseAdmin();
                    DisconnectFromAdk();
                    LogController.Instance.NewMessage("Justering klar");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("AdminController.AdjustStock(): {0}", ex.Message));
            }
        }


        /// <summary>
        /// Reset verification.
        /// </summary>
        /// <param name="verificationsToBeBooked"></param>
        public void CreateVerificationCounterBooking(RegisterVASQLPad.SQLPad.Models.Verification[] verificationsToBeBooked)
        {
            // Creates one reversing verification per source verification. Year, series, date and
            // text are copied, and each row is copied with its amount negated, so a row of 500 on
            // an account becomes -500 on the same account. The first failure stops the run, and
            // the finally block still logs how many were booked.
            try
            {
                var numToBeBooked = verificationsToBeBooked.Count();
                var numBooked = 0;
                try
                {
                    LogController.Instance.NewMessage("Skapar ändringsverifikationer...");
                    LogController.Instance.ProgressEventBegin(numToBeBooked);

                    Breathe();
                    //connect to admin
                    LogController.Instance.OpenAdmin();
                    ConnectToAdk();
                    LogController.Instance.NewMessage("Ansluten till Admin");

                    var i = 0;
                    foreach (RegisterVASQLPad.SQLPad.Models.Verification v in verificationsToBeBooked)
                    {
                        if (i >= 10) { LogController.Instance.ProgressEventStep(i); i = 0; Breathe(); }
                        i++;
                        using (var verification = new BELNOLIO.Adk.Models.Verification())
                        {
                            try
                            {
                                verification.Aar_id = v.Aar_id;
                                verification.Ver_serie = v.Ver_serie;
                                verification.Date1 = v.Date1;
                                verification.Info = v.Info;
                                var rowsCount = v.Rows.Count;
                                // Rows are created in the Adk object and then loaded before being
                                // indexed, so Rows[j] exists for each source row.
                                verification.AddRows(rowsCount);
                                verification.LoadRows();
                                for (int j = 0; j < rowsCount; j++)
                                {
                                    VerificationRow targetRow = verification.Rows[j];
                                    RegisterVASQLPad.SQLPad.Models.VerificationRow sourceRow = v.Rows[j];
                                    // DateTime.MinValue marks an unset row date; the target keeps
                                    // its own date in that case.
                                    if (sourceRow.Date1 != DateTime.MinValue)
                                    {
                                        targetRow.Date1 = sourceRow.Date1;
                                    }
                                    targetRow.Account = sourceRow.Account;
                                    targetRow.Amount = (-1.0D * sourceRow.Amount);

                                    // Optional quantity, profit centre, project and sub-account
                                    // are copied only when present.
                                    if (sourceRow.Quantity.HasValue)
                                    {
                                        targetRow.Quantity = sourceRow.Quantity.Value;
                                    }
                                    if (!String.IsNullOrEmpty(sourceRow.Profit_centre))
                                    {
                                        targetRow.Profit_centre = sourceRow.Profit_centre;
                                    }
                                    if (!String.IsNullOrEmpty(sourceRow.Project))
                                    {
                                        targetRow.Project = sourceRow.Project;
                                    }
                                    if (!String.IsNullOrEmpty(sourceRow.Sub_account))
                                    {
                                        targetRow.Sub_account = sourceRow.Sub_account;
                                    }
                                    // Null text fields become empty strings rather than being left
                                    // unset.
                                    targetRow.Info = String.IsNullOrEmpty(sourceRow.Info) ? String.Empty : sourceRow.Info;
                                    targetRow.Ksign = String.IsNullOrEmpty(sourceRow.Ksign) ? String.Empty : sourceRow.Ksign;
                                    if (sourceRow.Date2 != DateTime.MinValue)
                                    {
                                        targetRow.Date2 = sourceRow.Date2;
                                    }
                                }
                                verification.AddRecord();
                                numBooked += 1;
                            }
                            catch (Exception ex)
                            {
                                // Series and number are joined without a separator, for example
                                // series "A" and number 12 give "A12".
                                throw new Exception("Kan inte motkontera " + v.Ver_serie + v.Ver_nr + ": " + ex.Message);
                            }
                        }
                    }
                }
                catch { throw; }
                finally
                {
                    LogController.Instance.CloseAdmin();
                    DisconnectFromAdk();
                    // Runs even after a failure, so the counts show how far the run got.
                    LogController.Instance.NewMessage(String.Format("Skapar ändringsverifikationer klar: {0} verifikationer att motkontera varav {1} motkonterade är gjorda", numToBeBooked, numBooked));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("AdminController.CreateVerificationCounterBooking(): " + ex.Message);
            }
        }

        /// <summary>
        /// The base class is disposed first, then the helper if one exists.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_odbchelper != null) { _odbchelper.Dispose(); }
        }
        #endregion
    }
}
