/*
 * Reads the table and column layout of the company database through OLE DB, selects columns by
 * name from that layout, and rewrites old values to new ones in those columns inside one
 * transaction. FindColumns reads the TABLE_NAME, COLUMN_NAME and DATA_TYPE columns that
 * GetTableAndColumnInfo builds. ProcessTheseRenames keeps its helper in the ODBCHelper property,
 * which Dispose releases. The remaining methods turn :name placeholders into positional question
 * marks and hand out OleDbParameter objects reused by name.
 */
using BELNOLIO.Adk;
using BELNOLIO.Helpers.ODBC;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVADataRenamer.Modules.DataRenamer.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text.RegularExpressions;
using System.Transactions;
using System.Windows.Forms;

namespace RegisterVADataRenamer.Modules.DataRenamer.Controllers
{
    public class DataRenamerAdminController : ECAdminController
    {
        bool _is_disposed;
        public ODBCHelper ODBCHelper { get; set; }

        /// <summary>
        /// Holds one parameter per name for the life of this object, so a name always maps to the
        /// same object, and a Value set through one returned array shows in all of them.
        /// </summary>
        List<OleDbParameter> cachedparams;

        public DataRenamerAdminController()
        {
            cachedparams = new List<OleDbParameter>();
        }

        protected override void Dispose(bool disposing)
        {
            if (_is_disposed)
                return;
            if (ODBCHelper != null)
            {
                ODBCHelper.Dispose();
            }
            _is_disposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the ADK SQL helpers from the company settings, then adds one row for each
        /// column of each base table. DATA_TYPE holds the OleDbType code and FIELD_SIZE holds the
        /// text length or "precision, scale". Errors are logged and null is returned, so callers
        /// must check for null.
        /// </summary>
        public DataTable GetTableAndColumnInfo()
        {
            try
            {
                BELNOLIO.Adk.AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                BELNOLIO.Adk.AdkUtils.InitCommonFilesHelper(Globals.Instance.Settings.CommonFiles, Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                using (ODBCHelper helper = BELNOLIO.Adk.AdkUtils.GetSQLHelper(true))
                {
                    var retval = new DataTable();
                    retval.Columns.Add().ColumnName = "TABLE_NAME";
                    retval.Columns.Add().ColumnName = "COLUMN_NAME";
                    retval.Columns.Add().ColumnName = "DATA_TYPE";
                    retval.Columns.Add().ColumnName = "FIELD_SIZE";
            
                    // The restrictions are catalog, schema, table name and table type; "TABLE"
                    // limits the list to base tables, leaving out views and system tables.
                    foreach (var tbinfoitem in helper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }).Rows)
                    {
                        var tablename = Convert.ToString(((DataRow)tbinfoitem)["TABLE_NAME"]);
                        foreach (DataRow colinfoitem in helper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tablename }).Rows)
                        {
                            var row = retval.Rows.Add();
                            row["TABLE_NAME"] = tablename;
                            row["COLUMN_NAME"] = Convert.ToString(colinfoitem["COLUMN_NAME"]);
                            row["DATA_TYPE"] = Convert.ToInt16(colinfoitem["DATA_TYPE"]);
                            object fieldsize = colinfoitem["CHARACTER_MAXIMUM_LENGTH"];
                            if (fieldsize != null && fieldsize.GetType() != typeof(System.DBNull))
                                row["FIELD_SIZE"] = Convert.ToString(fieldsize);
                            // Written after the text length, so any column with a numeric
                            // precision gets "precision, scale"; for example, decimal(18,2) gives
                            // "18, 2". Columns with neither keep DBNull.
                            fieldsize = colinfoitem["NUMERIC_PRECISION"];
                            if (fieldsize != null && fieldsize.GetType() != typeof(System.DBNull))
                            {
                                var scale = Convert.ToString(colinfoitem["NUMERIC_SCALE"]);
                                row["FIELD_SIZE"] = string.Format("{0}, {1}", Convert.ToString(fieldsize), scale);
                            }
                        }
                    }
                    return retval;
                }
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError(exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Lists base tables the same way as GetTableAndColumnInfo and also returns null after
        /// logging a failure.
        /// </summary>
        public string[] GetAllTables()
        {
            try
            {
                BELNOLIO.Adk.AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                BELNOLIO.Adk.AdkUtils.InitCommonFilesHelper(Globals.Instance.Settings.CommonFiles, Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                using (ODBCHelper helper = BELNOLIO.Adk.AdkUtils.GetSQLHelper(true))
                {
                    var retval = new List<string>();

                    foreach (var tbinfoitem in helper.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }).Rows)
                    {
                        var tablename = Convert.ToString(((DataRow)tbinfoitem)["TABLE_NAME"]);
                        retval.Add(tablename);
                    }
                    return retval.ToArray();
                }
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError(exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns placeholder names in order of appearance, with duplicates kept: "where a = :id
        /// and b = :name" gives id, name. A colon followed by no word characters also matches and
        /// yields an empty name.
        /// </summary>
        public string[] ExtractParamsFromSql(string sqlExpr)
        {
            var retval = new List<string>();
            var rgx = new Regex(":(\\w*)");
            var matches = rgx.Matches(sqlExpr);
            foreach (Match match in matches)
            {
                retval.Add(match.Value.Replace(":", ""));
            }
            return retval.ToArray();
        }

        /// <summary>
        /// Uses the same pattern, so the n-th question mark lines up with the n-th name from
        /// ExtractParamsFromSql: "where a = :id" becomes "where a = ?".
        /// </summary>
        public string ReplaceParamsWithQuestionMarks(string sqlExpr)
        {
            var rgx = new Regex(":(\\w*)");
            return rgx.Replace(sqlExpr, "?");
        }

        /// <summary>
        /// Returns one parameter per name in the given order, which positional markers need. A name
        /// not yet cached gets a new String-typed parameter that is added to the cache.
        /// </summary>
        public OleDbParameter[] GenerateOleDbParams(string[] paramNames)
        {
            var retval = new List<OleDbParameter>();
            foreach (var pname in paramNames)
            {
                var param = (from w in cachedparams where w.ParameterName == pname select w).FirstOrDefault();
                if(param == null)
                {
                    param = new OleDbParameter();
                    param.ParameterName = pname;
                    param.DbType = DbType.String;
                    cachedparams.Add(param);
                }
                retval.Add(param);
            }
            return retval.ToArray();
        }

        /// <summary>
        /// The column name and lookFor are compared in lower case.
        /// </summary>
        public TableColInfoItem[] FindColumns(string lookFor, bool partial, DataTable tblInfo)
        {
            try
            {
                // A null lookFor throws here and is rethrown as a FindColumns error. With partial
                // set, "id" matches orderid and idx; without it, only a column named id matches.
                lookFor = lookFor.ToLower();
                var retval = new List<TableColInfoItem>();
                foreach (DataRow row in tblInfo.Rows)
                {
                    string colname = Convert.ToString(row["COLUMN_NAME"]).ToLower();
                    if((!partial && colname == lookFor) || (partial && colname.Contains(lookFor)))
                    {
                        var retitem = new TableColInfoItem()
                        {
                            TableName = Convert.ToString(row["TABLE_NAME"]).ToLower(),
                            ColumnName = colname,
                            DataType = (OleDbType)Convert.ToInt16(row["DATA_TYPE"])
                        };
                        retval.Add(retitem);
                    }
                }
                return retval.ToArray();
            }
            catch (Exception exc)
            {
                var errtxt = string.Format("FindColumns(): {0}", exc.Message);
                LogController.Instance.ItemError(errtxt, exc);
                throw new Exception(errtxt);
            }
        }

        /// <summary>
        /// For each column, then each batch and each pair in the given order, runs UPDATE column =
        /// new WHERE column = old, so pairs sorted by SortToAvoidConflicts keep their order. All of
        /// it runs in one TransactionScope; if any step throws, the scope is disposed without
        /// Complete and every update rolls back.
        /// </summary>
        public void ProcessTheseRenames(TableColInfoItem[] tablecolItems, List<RenameDataItem[]> bunchWithDataItems)
        {
            try
            {
                var currentCP = Globals.Instance.Settings.CompanyPath;
                if (string.IsNullOrWhiteSpace(currentCP))
                    throw new Exception("Ingen sökväg till företaget har angetts.");

                ODBCHelper = BELNOLIO.Adk.AdkUtils.GetSQLHelper(false);

                var tranOptions = new TransactionOptions();
                // Two hours instead of the one-minute TransactionScope default, since one
                // transaction spans every column and pair.
                tranOptions.Timeout = new TimeSpan(2, 0, 0);
                using (TransactionScope trans = new TransactionScope(TransactionScopeOption.Required, tranOptions))
                {
                    // Opened inside the scope, so that the connection takes part in the transaction.
                    ODBCHelper.Connection.Open();
                    // GetAllTables uses its own helper and returns null on failure; the loop below
                    // then throws and the transaction rolls back.
                    var tableNames = GetAllTables();
                    foreach (var tname in tableNames)
                    {
                        // NOCHECK CONSTRAINT ALL turns off foreign key and check constraints on
                        // every table. A key and the columns that reference it can then be renamed
                        // one after another without breaking a foreign key in between, while
                        // primary keys and unique indexes stay enforced.
                        using (OleDbCommand cmd = new OleDbCommand(string.Format("ALTER TABLE {0} NOCHECK CONSTRAINT ALL", tname), ODBCHelper.Connection))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }

                    foreach (var column in tablecolItems)
                    {
                        LogController.Instance.ItemInfo(string.Format("Behandlar {0}, {1}", column.TableName, column.ColumnName));
                        // Table and column names are put into the command text; the values go
                        // through parameters bound by position.
                        OleDbCommand command = new OleDbCommand(string.Format("update {0} set {1} = ? where {1} = ?;", column.TableName, column.ColumnName), ODBCHelper.Connection);
                        command.CommandTimeout = 300;
                        var pNewVal = new OleDbParameter();
                        pNewVal.ParameterName = "NewValue";
                        pNewVal.OleDbType = column.DataType;
                        var pOldVal = new OleDbParameter();
                        pOldVal.ParameterName = "OldValue";
                        pOldVal.OleDbType = column.DataType;

                        if (column.DataType == OleDbType.VarChar)
                        {
                            pNewVal.Size = 1200;
                            pOldVal.Size = 1200;
                        }
                        // Order matters here: the first marker is the SET value and the second is
                        // the WHERE value.
                        command.Parameters.Add(pNewVal);
                        command.Parameters.Add(pOldVal);
                        foreach (var bunch in bunchWithDataItems)
                        {
                            foreach (var dataitem in bunch)
                            {
                                Application.DoEvents();
                                pOldVal.Value = dataitem.OriginalValue;
                                pNewVal.Value = dataitem.NewValue;
                                try
                                {
                                    command.ExecuteNonQuery();
                                }
                                catch (Exception exc)
                                {
                                    // Errors are told apart by substrings of the SQL Server
                                    // message text, compared in lower case. A primary key or
                                    // unique-index clash leaves those rows with the old value,
                                    // logs a warning and goes on with the next pair.
                                    if (exc.Message.ToLower().Contains("Violation of PRIMARY KEY constraint".ToLower()))
                                    {
                                        var warningtxt = column.TableName + "." + column.ColumnName + " - Nyckelvärdet " + dataitem.NewValue + " finns redan och det gick alltså inte att byta från " + dataitem.OriginalValue + ". Dessa får raderas manuellt i efterhand.";
                                        LogController.Instance.ItemWarning(warningtxt);
                                    }
                                    else if (exc.Message.ToLower().Contains("Cannot insert duplicate key row".ToLower()))
                                    {
                                        var warningtxt = column.TableName + "." + column.ColumnName + " - Det nya värdet " + dataitem.NewValue + " finns redan i en post som ingår i ett index och det gick alltså inte att byta från " + dataitem.OriginalValue + ". Dessa får raderas manuellt i efterhand.";
                                        LogController.Instance.ItemWarning(warningtxt);
                                    }
                                    else
                                    {
                                        // Any other error ends the run: the outer catch wraps it
                                        // and the scope rolls back every update.
                                        throw new Exception(string.Format("{3}.{4} - {0} -> {1}: {2}", dataitem.OriginalValue, dataitem.NewValue, exc.Message, column.TableName, column.ColumnName));
                                    }
                                }
                            }
                        }
                    }

                    // CHECK CONSTRAINT without WITH CHECK turns the constraints back on without
                    // checking rows already in the tables.
                    foreach (var tname in tableNames)
                    {
                        using (OleDbCommand cmd = new OleDbCommand(string.Format("ALTER TABLE {0} CHECK CONSTRAINT all", tname), ODBCHelper.Connection))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }

                    try
                    {
                        // Complete only marks the scope for commit; the commit itself happens when
                        // the using block disposes the scope, and a failure there reaches the
                        // outer catch.
                        trans.Complete();
                    }
                    catch (Exception exc)
                    {
                        var errtxt = string.Format("Fel när transaktionen skulle genomföras: {0}", exc.Message);
                        if (exc.InnerException != null)
                            errtxt += "\n" + exc.InnerException.Message;
                        throw new Exception(errtxt);
                    }
                }
            }
            catch(Exception exc)
            {
                // Logs the error and throws a new Exception prefixed with the method name; the
                // helper stays in ODBCHelper until Dispose.
                var errtxt = string.Format("ProcessTheseRenames(): {0}", exc.Message);
                LogController.Instance.ItemError(errtxt, exc);
                throw new Exception(errtxt);
            }
        }
    }
}
