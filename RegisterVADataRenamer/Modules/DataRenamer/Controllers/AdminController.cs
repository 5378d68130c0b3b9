/*
 * Reads the company database's schema through OLE DB, runs ad-hoc SQL with named parameters, and
 * rewrites column values across tables in one transaction. Each database method first
 * reinitialises the default and common-files SQL helpers from the global settings. The schema
 * readers use a helper that is disposed when the call ends, while ExecSqlAndReturnTable and
 * ProcessTheseRenames share the _odbchelper field, which is opened per call and closed in finally.
 * A typical flow is that GetTableAndColumnInfo builds the schema table, FindColumns filters it
 * into TableColInfoItem entries, and ProcessTheseRenames applies old-to-new value pairs to those
 * columns. SQL written with :name placeholders is converted to positional ? markers with matching
 * parameters by ExtractParamsFromSql, ReplaceParamsWithQuestionMarks and GenerateOleDbParams.
 */
using BELNOLIO.Adk;
using RegisterVACommon.Controllers;
using System;
using System.Data;
using System.Data.OleDb;
using BELNOLIOCommonClasses.Logging;
using BELNOLIO.Helpers.ODBC;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using RegisterVADataRenamer.Modules.DataRenamer.Models;
using System.Linq;
using System.Windows.Forms;
using System.Transactions;

namespace RegisterVADataRenamer.Modules.DataRenamer.Controllers
{
	public class AdminController : BaseAdminController
	{
		/// <summary>
		/// Parameters handed out by GenerateOleDbParams, kept so that a name reused in a later call
		/// returns the same object with any value set on it earlier.
		/// </summary>
		private List<OleDbParameter> cachedparams;
		/// <summary>
		/// Shared helper, created lazily on first use, dropped when settings reload and released in
		/// Dispose.
		/// </summary>
		private ODBCHelper _odbchelper = null;
		public List<System.Data.OleDb.OleDbParameter> CachedParams { get; set; }

		public AdminController()
			: base()
		{
			cachedparams = new List<OleDbParameter>();
			RegisterVACommon.Globals.Instance.SettingsLoaded += new EventHandler(Instance_SettingsLoaded);
		}

		/// <summary>
		/// Disposes and clears the shared helper, so the next call builds a new one from the
		/// reloaded connection settings instead of reusing one built from the old ones.
		/// </summary>
		private void Instance_SettingsLoaded(object sender, EventArgs e)
		{
			if (_odbchelper != null)
			{
				_odbchelper.Dispose();
				_odbchelper = null;
			}
		}

		/// <summary>
		/// Wraps a name in square brackets and doubles any closing bracket inside it, so a table
		/// named a]b becomes [a]]b] and cannot end the identifier early; null becomes [].
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Returns one row per column of every base table, with the numeric OLE DB type and a size
		/// text; any error is logged and null is returned instead of throwing.
		/// </summary>
		public DataTable GetTableAndColumnInfo()
		{
			try
			{
				AdkUtils.InitDefaultSQLHelper(RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
				AdkUtils.InitCommonFilesHelper(RegisterVACommon.Globals.Instance.Settings.CommonFiles, RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);

				using (ODBCHelper odbchelper = AdkUtils.GetSQLHelper(true))
				{
					DataTable tbl = new DataTable();
					tbl.Columns.Add().ColumnName = "TABLE_NAME";
					tbl.Columns.Add().ColumnName = "COLUMN_NAME";
					tbl.Columns.Add().ColumnName = "DATA_TYPE";
					tbl.Columns.Add().ColumnName = "FIELD_SIZE";
					// The fourth restriction is TABLE_TYPE, so views and system tables are left
					// out.
					DataTable dt = odbchelper.Connection.GetOleDbSchemaTable(
						OleDbSchemaGuid.Tables,
						new object[] { null, null, null, "TABLE" });
					foreach (DataRow row in dt.Rows)
					{
						string tableName = System.Convert.ToString(row["TABLE_NAME"]);
						// The third restriction is the table name, so only this table's columns
						// come back.
						DataTable dtCol = odbchelper.Connection.GetOleDbSchemaTable(
						OleDbSchemaGuid.Columns,
						new object[] { null, null, tableName });
						foreach (DataRow row2 in dtCol.Rows)
						{
							DataRow newrow = tbl.Rows.Add();
							newrow["TABLE_NAME"] = tableName;
							string columnName = System.Convert.ToString(row2["COLUMN_NAME"]);
							newrow["COLUMN_NAME"] = columnName;
							newrow["DATA_TYPE"] = System.Convert.ToInt16(row2["DATA_TYPE"]);

							// Text columns report a maximum length, which becomes FIELD_SIZE;
							// columns with neither length nor precision leave FIELD_SIZE empty.
							object o = row2["CHARACTER_MAXIMUM_LENGTH"];
							if (o != null && o.GetType() != typeof(System.DBNull))
							{
								newrow["FIELD_SIZE"] = System.Convert.ToString(o);
							}

							// For numeric columns, precision and scale replace any length, so
							// precision 18 with scale 2 gives "18, 2".
							o = row2["NUMERIC_PRECISION"];
							if (o != null && o.GetType() != typeof(System.DBNull))
							{
								string predigits = System.Convert.ToString(row2["NUMERIC_SCALE"]);
								newrow["FIELD_SIZE"] = string.Format("{0}, {1}", System.Convert.ToString(o), predigits);
							}
						}
					}
					return tbl;
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Lists the base table names with the same restriction as above, or returns null after
		/// logging if anything fails.
		/// </summary>
		public string[] GetAllTables()
		{
			try
			{
				AdkUtils.InitDefaultSQLHelper(RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
				AdkUtils.InitCommonFilesHelper(RegisterVACommon.Globals.Instance.Settings.CommonFiles, RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
				using (ODBCHelper odbchelper = AdkUtils.GetSQLHelper(true))
				{
					DataTable dt = odbchelper.Connection.GetOleDbSchemaTable(
						OleDbSchemaGuid.Tables,
						new object[] { null, null, null, "TABLE" });

					List<string> tableNames = new List<string>();
					foreach (DataRow row in dt.Rows)
					{
						string tableName = System.Convert.ToString(row["TABLE_NAME"]);
						tableNames.Add(tableName);
					}
					return tableNames.ToArray();
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Statements starting with select are filled into a table named Data, and the adapter gets
		/// generated delete, insert and update commands so edits can be saved later; other
		/// statements are executed and an empty table is returned. Errors are logged and rethrown
		/// with the SQL text in the message.
		/// </summary>
		public DataTable ExecSqlAndReturnTable(string aSql, OleDbParameter[] aParams, out OleDbDataAdapter adapter)
		{
			try
			{
				AdkUtils.InitDefaultSQLHelper(RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
				AdkUtils.InitCommonFilesHelper(RegisterVACommon.Globals.Instance.Settings.CommonFiles, RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);

				if(_odbchelper == null)
					_odbchelper = AdkUtils.GetSQLHelper(false);
				
				_odbchelper.Connection.Open();

				OleDbCommand command = new OleDbCommand(aSql, _odbchelper.Connection);

				if (aParams != null)
				{
					foreach (OleDbParameter p in aParams)
					{
						// Fresh copies are added, so the caller's parameter objects are never
						// attached to this command; only the name, value and type carry over.
						OleDbParameter parameter = new OleDbParameter
						{
							ParameterName = p.ParameterName,
							Value = p.Value,
							DbType = p.DbType
						};
						// String parameters get a fixed size of 1200.
						if(parameter.DbType == DbType.String)
							parameter.Size = 1200;
						command.Parameters.Add(parameter);
					}
				}

				adapter = new OleDbDataAdapter(command);

				DataTable tbl = new DataTable("Data");

				// Only surrounding whitespace is trimmed and case is ignored, so text that does
				// not start with select, such as a leading comment, takes the non-query path.
				if (aSql.ToLower().Trim().StartsWith("select"))
				{
					adapter.Fill(tbl);
					//update command
					OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
					// Command generation throws when the builder cannot derive key information
					// from the result; commands assigned before the failure stay set, later ones
					// stay null, and the filled table is still returned.
					try
					{
						adapter.DeleteCommand = builder.GetDeleteCommand();
						adapter.InsertCommand = builder.GetInsertCommand();
						adapter.UpdateCommand = builder.GetUpdateCommand();
					}
					catch (Exception ex)
					{
						string logmsg = string.Format("Fel när uttryck skulle byggas: {0}", ex.Message);
					}
					return tbl;
				}
				else
				{
					command.ExecuteNonQuery();
					return tbl;
				}
			}
			catch (Exception ex)
			{
				string logmsg = string.Format("ExecSqlAndReturnTable({0}): {1}", aSql, ex.Message);
				LogController.Instance.ItemError(logmsg, ex);
				throw new Exception(logmsg);
			}
			finally
			{
					// The connection is closed after every call, whether it succeeded or not,
					// while the helper object itself is kept for reuse.
					_odbchelper.Connection.Close();
			}
		}

		/// <summary>
		/// Returns the names after each colon in order, duplicates included: "a = :id or b = :id"
		/// gives id, id, which matches one ? each from ReplaceParamsWithQuestionMarks. A colon
		/// followed by no word character yields an empty name.
		/// </summary>
		public string[] ExtractParamsFromSql(string sqlExpr)
		{
			List<string> paramnames = new List<string>();
			Regex re = new Regex(@":(\w*)");
			MatchCollection mc = re.Matches(sqlExpr);
			foreach (Match m in mc)
			{
				paramnames.Add(m.Value.Replace(":", ""));
			}
			return paramnames.ToArray();
		}

		/// <summary>
		/// Replaces each :name with ? in the same order; OLE DB binds by position, so the names
		/// must be kept in the order ExtractParamsFromSql returns.
		/// </summary>
		public string ReplaceParamsWithQuestionMarks(string sqlExpr)
		{
			Regex re = new Regex(@":(\w*)");
			return re.Replace(sqlExpr, @"?");
		}

		/// <summary>
		/// A name seen for the first time gets a new String parameter that is cached; a name
		/// repeated in paramNames yields the same object twice, so every ? for it receives one
		/// value.
		/// </summary>
		public OleDbParameter[] GenerateOleDbParams(string[] paramNames)
		{
			List<OleDbParameter> parameters = new List<OleDbParameter>();
			foreach (string pname in paramNames)
			{
				OleDbParameter p = this.cachedparams.Where(w => w.ParameterName == pname).FirstOrDefault();
				if (p == null)
				{
					p = new OleDbParameter();
					p.ParameterName = pname;
					p.DbType = DbType.String;
					this.cachedparams.Add(p);
				}
				parameters.Add(p);
			}
			return parameters.ToArray();
		}

		public override void Dispose()
		{
			base.Dispose();
			if (_odbchelper != null)
				_odbchelper.Dispose();
		}

		/// <summary>
		/// Compares the lower-cased COLUMN_NAME with lookFor, exactly or as a substring, so lookFor
		/// must already be lower case to match. The table and column names in the results are lower
		/// case too.
		/// </summary>
		public TableColInfoItem[] FindColumns(string lookFor, bool partial, DataTable tblInfo)
		{
			try
			{
				List<TableColInfoItem> tableColumns = new List<TableColInfoItem>();
				foreach (DataRow row in tblInfo.Rows)
				{
					string columnName = System.Convert.ToString(row["COLUMN_NAME"]).ToLower();
					if ((!partial && columnName == lookFor) || (partial && columnName.Contains(lookFor)))
					{
						TableColInfoItem item = new TableColInfoItem();
						item.TableName = System.Convert.ToString(row["TABLE_NAME"]).ToLower();
						item.ColumnName = columnName;
						item.DataType = (OleDbType)System.Convert.ToInt16(row["DATA_TYPE"]);
						tableColumns.Add(item);
					}
				}
				return tableColumns.ToArray();
			}
			catch (Exception ex)
			{
				string logmsg = string.Format("FindColumns(): {0}", ex.Message);
				LogController.Instance.ItemError(logmsg, ex);
				throw new Exception(logmsg);
			}
		}

		/// <summary>
		/// For each column, every OriginalValue to NewValue pair runs an UPDATE, all inside one
		/// transaction with a 120-minute timeout. Duplicate-key failures are logged as warnings and
		/// skipped; any other failure ends the scope without Complete, so every update is rolled
		/// back.
		/// </summary>
		public void ProcessTheseRenames(TableColInfoItem[] tablecolItems, List<RenameDataItem[]> bunchWithDataItems)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(RegisterVACommon.Globals.Instance.Settings.CompanyPath))
				{
					throw new Exception("Ingen sökväg till företaget har angetts.");
				}

				AdkUtils.InitDefaultSQLHelper(RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);
				AdkUtils.InitCommonFilesHelper(RegisterVACommon.Globals.Instance.Settings.CommonFiles, RegisterVACommon.Globals.Instance.Settings.CompanyPath, RegisterVACommon.Globals.Instance.Settings.CompanySQLAuthMode, RegisterVACommon.Globals.Instance.Settings.CompanySQLUsername, RegisterVACommon.Globals.Instance.Settings.CompanySQLPassword);

				if (_odbchelper == null)
					_odbchelper = AdkUtils.GetSQLHelper(false);
				
				_odbchelper.Connection.Open();
				if (_odbchelper == null)
					_odbchelper = AdkUtils.GetSQLHelper(false);

				var transOptions = new TransactionOptions
				{
					Timeout = TimeSpan.FromMinutes(120),
				};

				using (var transaction = new TransactionScope(TransactionScopeOption.Required, transOptions))
				{
					// The connection was opened before the scope existed, so it has to be enlisted
					// explicitly to join the transaction.
					_odbchelper.Connection.EnlistTransaction(Transaction.Current);
					// The table names are read once and reused to re-enable constraints at the
					// end.
					string[] tablenames = GetAllTables();
					foreach (string tablename in tablenames)
					{
						// NOCHECK CONSTRAINT ALL suspends foreign key and check constraints, so a
						// renamed key that is still referenced elsewhere does not fail between
						// updates; primary keys and unique indexes still apply, which is why those
						// errors are handled below.
						using (OleDbCommand command = new OleDbCommand(string.Format("ALTER TABLE {0} NOCHECK CONSTRAINT ALL", QuoteIdentifier(tablename)), _odbchelper.Connection))
						{
							command.ExecuteNonQuery();
						}
					}

					foreach (TableColInfoItem item in tablecolItems)
					{
						LogController.Instance.ItemInfo(string.Format("Behandlar {0}, {1}", item.TableName, item.ColumnName));
						// {1} is used twice, so the same column appears in SET and WHERE, and
						// every row holding the old value is changed. Because the markers are
						// positional, pNew must be added before pOld.
						OleDbCommand command = new OleDbCommand(string.Format("update {0} set {1} = ? where {1} = ?;", QuoteIdentifier(item.TableName), QuoteIdentifier(item.ColumnName)), _odbchelper.Connection);
						command.CommandTimeout = 300;
						var pNew = new OleDbParameter
						{
							ParameterName = @"NewValue",
							OleDbType = item.DataType
						};
						var pOld = new OleDbParameter
						{
							ParameterName = @"OldValue",
							OleDbType = item.DataType
						};
						// VarChar columns get a size of 1200 on both parameters.
						if (item.DataType == OleDbType.VarChar)
						{
							pNew.Size = 1200;
							pOld.Size = 1200;
						}

						command.Parameters.Add(pNew);
						command.Parameters.Add(pOld);

						foreach (RenameDataItem[] bunch in bunchWithDataItems)
						{
							foreach (RenameDataItem renameitem in bunch)
							{
								// Keeps the window responsive during what can be a long run of
								// updates.
								Application.DoEvents();
								pOld.Value = renameitem.OriginalValue;
								pNew.Value = renameitem.NewValue;
								try
								{
									command.ExecuteNonQuery();
								}
								catch (Exception ex)
								{
									// The error kind is recognised only by its message text,
									// compared in lower case.
									if (ex.Message.ToLower().Contains(@"Violation of PRIMARY KEY constraint".ToLower()))
									{
										string msg = item.TableName + "." + item.ColumnName + " - Nyckelvärdet " + renameitem.NewValue + " finns redan och det gick alltså inte att byta från " + renameitem.OriginalValue + ". Dessa får raderas manuellt i efterhand.";
										LogController.Instance.ItemWarning(msg);
									}
									else if (ex.Message.ToLower().Contains(@"Cannot insert duplicate key row".ToLower()))
									{
										string msg = item.TableName + "." + item.ColumnName + " - Det nya värdet " + renameitem.NewValue + " finns redan i en post som ingår i ett index och det gick alltså inte att byta från " + renameitem.OriginalValue + ". Dessa får raderas manuellt i efterhand.";
										LogController.Instance.ItemWarning(msg);
									}
									else
									{
										// The message carries table.column and the old and new
										// values, and leaving the scope here rolls back every
										// change made so far.
										throw new Exception(string.Format("{3}.{4} - {0} -> {1}: {2}", renameitem.OriginalValue, renameitem.NewValue, ex.Message, item.TableName, item.ColumnName));
									}
								}
							}
						}
					}

					foreach (string tablename in tablenames)
					{
						// Turning constraints back on without WITH CHECK does not re-validate
						// existing rows, so this step does not fail on the data changed above.
						using (OleDbCommand command = new OleDbCommand(string.Format("ALTER TABLE {0} CHECK CONSTRAINT all", QuoteIdentifier(tablename)), _odbchelper.Connection))
						{
							command.ExecuteNonQuery();
						}
					}

					try
					{
						// Complete only marks the scope for commit; the commit itself happens when
						// the using block disposes the scope, and any failure there reaches the
						// outer catch.
						transaction.Complete();
					}
					catch (Exception ex)
					{
						string logmsg = string.Format("Fel när transaktionen skulle genomföras: {0}", ex.Message);
						if (ex.InnerException != null)
						{
							logmsg = logmsg + "\n" + ex.InnerException.Message;
						}
						throw new Exception(logmsg);
					}
				}

			}
			catch (Exception ex)
			{
				// The original exception is passed only to the log; callers receive a new
				// exception with the method name prepended.
				string logmsg = string.Format("ProcessTheseRenames(): {0}", ex.Message);
				LogController.Instance.ItemError(logmsg, ex);
				throw new Exception(logmsg);
			}
			finally
			{
				// Closes the connection but keeps the helper for later calls.
				if (_odbchelper != null)
					_odbchelper.Connection.Close();
			}
		}
	}
}
