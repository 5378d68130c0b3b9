using BELNOLIO.Helpers.ODBC;
using BELNOLIOCommonClasses.Logging;
using System;
using System.Data;
using System.Data.OleDb;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// An ADK session with the company and the login in the properties, and SQL on the company's
    /// database.
    /// </summary>
    public class AdminController : IDisposable
    {
        AdkUtils adk;

        public string CompanyPath { get; set; }
        public string CommonFiles { get; set; }
        public string CompanyUsername { get; set; }
        public string CompanyPassword { get; set; }
        public string SqlUserName { get; set; }
        public string SqlPassword { get; set; }
        public IntegrationSqlAuthModes CompanySQLAuthMode { get; set; }

        /// <summary>The session connected last.</summary>
        public static AdminController Instance { get; private set; }

        public DataModelManager DataModelManager { get; } = new DataModelManager();

        public bool ConnectedToAdk
        {
            get { return adk != null; }
        }

        public void ConnectToAdk()
        {
            if (adk != null)
            {
                return;
            }
            LogController.Instance.OpenAdmin();
            var a = new AdkUtils();
            a.ConnectAdk(CommonFiles, CompanyPath, CompanyUsername, CompanyPassword);
            // SQL on the same company as the session (AdkUtils.GetSQLHelper).
            AdkUtils.InitDefaultSQLHelper(CompanyPath, CompanySQLAuthMode, SqlUserName, SqlPassword);
            adk = a;
            Instance = this;
        }

        public void DisconnectFromAdk()
        {
            if (adk != null)
            {
                LogController.Instance.CloseAdmin();
                adk.DisconnectAdk();
                adk = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisconnectFromAdk();
            }
        }

        public static DataTable ExecSqlAndReturnTable(string sql, OleDbParameter[] parameters)
        {
            return ExecSqlAndReturnTable(sql, parameters, out OleDbDataAdapter adapter);
        }

        /// <summary>
        /// Runs sql on the company's database, or on sqlHelper's database if it is given. A select gives
        /// the rows, with a command builder on adapter so that changed rows can be saved; other sql
        /// gives an empty table.
        /// </summary>
        public static DataTable ExecSqlAndReturnTable(string sql, OleDbParameter[] parameters, out OleDbDataAdapter adapter, ODBCHelper sqlHelper = null)
        {
            var helper = sqlHelper ?? AdkUtils.GetSQLHelper(false);
            try
            {
                if (helper.Connection.State == ConnectionState.Closed)
                {
                    helper.Connection.Open();
                }
                var command = new OleDbCommand(sql, helper.Connection) { CommandTimeout = 240 };
                foreach (var p in parameters ?? new OleDbParameter[0])
                {
                    var par = new OleDbParameter() { ParameterName = p.ParameterName, Value = p.Value, DbType = p.DbType };
                    if (par.DbType == DbType.String) { par.Size = 1200; }
                    command.Parameters.Add(par);
                }
                adapter = new OleDbDataAdapter(command);
                var ret = new DataTable("Data");
                if (sql.ToLower().Trim().Contains("select "))
                {
                    adapter.Fill(ret);
                    new OleDbCommandBuilder(adapter) { QuotePrefix = "[", QuoteSuffix = "]" };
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
                // Closed but not disposed: the adapter's command opens it again when changes are saved.
                helper.Connection.Close();
            }
        }
    }
}
