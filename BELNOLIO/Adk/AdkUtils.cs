/*
 * Opens and closes the ADK session with Visma Administration, reads the program variant, and
 * builds OLE DB connection strings for the company database and the common-files database. The
 * connection strings are kept in static fields, so every instance and caller shares them.
 * InitDefaultSQLHelper must run before GetSQLHelper, and InitCommonFilesHelper before
 * GetCommonFilesSQLHelper, because the helpers are built from whatever string the last Init call
 * stored. ConnectAdk reports a failed open by throwing, so the session is open when it returns.
 */
using AdkNet4Wrapper;
using BELNOLIO.Adk.Models;
using BELNOLIO.Helpers.ODBC;
using BelnolioAdkLib.Adk.Models;
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// The ADK session with Visma Administration and the SQL connections to the company's database and
    /// the common files' database.
    /// </summary>
    public class AdkUtils : IDisposable
    {
        /// <summary>
        /// These file names are appended to the folder passed to the Init methods to form the Data
        /// Source.
        /// </summary>
        public const string CompanyDatabaseFile = "foretag.db";
        public const string CommonFilesDatabaseFile = "gemensam.db";

        /// <summary>
        /// Static, so they are shared across instances, and each Init call replaces the string that
        /// every later helper uses.
        /// </summary>
        static string companyConnectionString;
        static string commonFilesConnectionString;

        public AdkUtils()
        {
        }

        public AdkUtils(SqlSettings settings)
        {
        }

        /// <summary>
        /// The company's database is an SQL database.
        /// </summary>
        public static bool IsSqlVersion
        {
            get { return true; }
        }

        /// <summary>
        /// A nonzero return code from AdkOpen becomes an AdkConnectionException. It carries the
        /// error text and both folders, so the caller can see which company failed.
        /// </summary>
        public void ConnectAdk(string commonFiles, string companyFolder, string user, string password)
        {
            int rc = Api.AdkOpen(commonFiles, companyFolder, user, password);
            if (rc != 0)
            {
                throw new AdkConnectionException(AdkRecord.ErrorText(rc))
                {
                    Company = companyFolder,
                    CommonFiles = commonFiles
                };
            }
        }

        public void DisconnectAdk()
        {
            Api.AdkClose();
        }

        /// <summary>The variant of Visma Administration that the company runs in.</summary>
        public VariantModel GetVariant()
        {
            // Reads the first Prm record into the buffer and casts its numeric Variant into the
            // VariantModel enum. The Prm record is released when the using block ends.
            using (var prm = new Prm())
            {
                prm.AdkNavFirst();
                return new VariantModel { Variant = (VariantModel.Variants)prm.Variant };
            }
        }

        public void Dispose()
        {
        }

        public static void InitDefaultSQLHelper(string companyPath, IntegrationSqlAuthModes authMode, string sqlUser, string sqlPassword)
        {
            // A null companyPath is treated as empty, so Path.Combine returns just "foretag.db".
            companyConnectionString = ConnectionString(Path.Combine(companyPath ?? string.Empty, CompanyDatabaseFile), authMode, sqlUser, sqlPassword);
        }

        public static void InitCommonFilesHelper(string commonFilesPath, string companyPath, IntegrationSqlAuthModes authMode, string sqlUser, string sqlPassword)
        {
            commonFilesConnectionString = ConnectionString(Path.Combine(commonFilesPath ?? string.Empty, CommonFilesDatabaseFile), authMode, sqlUser, sqlPassword);
        }

        static string ConnectionString(string database, IntegrationSqlAuthModes authMode, string sqlUser, string sqlPassword)
        {
            // Sql mode with user "u" and password "p" gives "Provider=SQLOLEDB;Data
            // Source=dir\foretag.db;User ID=u;Password=p". Every other mode gives Integrated
            // Security=SSPI instead.
            var login = authMode == IntegrationSqlAuthModes.Sql
                ? string.Format("User ID={0};Password={1}", sqlUser, sqlPassword)
                : "Integrated Security=SSPI";
            return string.Format("Provider=SQLOLEDB;Data Source={0};{1}", database, login);
        }

        public static ODBCHelper GetSQLHelper(bool openConnection = true)
        {
            return new ODBCHelper(companyConnectionString, openConnection);
        }

        public static ODBCHelper GetCommonFilesSQLHelper(bool openConnection)
        {
            return new ODBCHelper(commonFilesConnectionString, openConnection);
        }

        /// <summary>
        /// The connection string to the company's database, with the password hidden unless
        /// includePassword.
        /// </summary>
        public static string GetCurrentCompanyConnectionString(bool includePassword)
        {
            // The builder parses the stored string into keys. ContainsKey matches key names
            // regardless of case, and the Password value is replaced with "*****".
            var builder = new DbConnectionStringBuilder { ConnectionString = companyConnectionString };
            if (!includePassword && builder.ContainsKey("Password"))
            {
                builder["Password"] = "*****";
            }
            return builder.ConnectionString;
        }

        public static string GetCompanyNameFromSQL()
        {
            // The helper opens its connection by default. The name comes from the first row's namn
            // column, and a null or DBNull result converts to an empty string.
            using (var helper = GetSQLHelper())
            using (var command = new OleDbCommand("select namn from prm", helper.Connection))
            {
                return Convert.ToString(command.ExecuteScalar());
            }
        }
    }
}
