// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to the SQLite file named by "Data Source" in an OLE DB connection string such as
    /// "Provider=SQLOLEDB;Data Source=/path/foretag.db;User ID=x;Password=y". Every other key is
    /// ignored. A missing file is not created: Open throws.
    /// </summary>
    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private SqliteLink link;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return this.connectionString; }
            set
            {
                if (this.link != null)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }

                this.connectionString = value ?? string.Empty;
            }
        }

        /// <summary>
        /// The full path of the SQLite file, taken from the connection string's Data Source.
        /// </summary>
        public override string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder();
                builder.ConnectionString = this.connectionString;
                object value;
                if (!builder.TryGetValue("Data Source", out value) || string.IsNullOrWhiteSpace(Convert.ToString(value)))
                {
                    return string.Empty;
                }

                return Path.GetFullPath(Convert.ToString(value).Trim());
            }
        }

        /// <summary>
        /// A SQLite file holds one database; it has no catalog name.
        /// </summary>
        public override string Database
        {
            get { return string.Empty; }
        }

        public override string ServerVersion
        {
            get
            {
                if (this.link == null)
                {
                    throw new InvalidOperationException("The connection is closed.");
                }

                return this.link.Sqlite.ServerVersion;
            }
        }

        public override ConnectionState State
        {
            get { return this.link != null ? ConnectionState.Open : ConnectionState.Closed; }
        }

        /// <summary>
        /// The SQLite connection the commands run on while this connection is open.
        /// </summary>
        internal SqliteLink Link
        {
            get
            {
                if (this.link == null)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }

                return this.link;
            }
        }

        /// <summary>
        /// Opens the SQLite file. Opened while System.Transactions.Transaction.Current is set, the
        /// connection takes part in that transaction (see SqliteLink).
        /// </summary>
        public override void Open()
        {
            if (this.link != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }

            string file = this.DataSource;
            if (file.Length == 0)
            {
                throw new ArgumentException("The connection string has no Data Source: " + this.connectionString);
            }

            this.link = SqliteLink.Open(file);
        }

        public override void Close()
        {
            if (this.link != null)
            {
                SqliteLink old = this.link;
                this.link = null;
                old.Release();
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQLite file holds one database.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The project uses System.Transactions (TransactionScope), never BeginTransaction.
            throw new NotSupportedException("BeginTransaction is not supported by this stand-in; use a TransactionScope.");
        }

        protected override DbCommand CreateDbCommand()
        {
            // Used by OleDbCommandBuilder for the commands it generates.
            return new OleDbCommand(null, this);
        }

        /// <summary>
        /// The OLE DB TABLES and COLUMNS rowsets, read from sqlite_master and PRAGMA table_info.
        /// Restrictions are { catalog, schema, table name, table type } for Tables and
        /// { catalog, schema, table name, column name } for Columns; catalog and schema are ignored
        /// (a SQLite file has one of each), null means no restriction.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            string tableName = Restriction(restrictions, 2);
            if (schema == OleDbSchemaGuid.Tables)
            {
                return this.Link.GetTables(tableName, Restriction(restrictions, 3));
            }

            if (schema == OleDbSchemaGuid.Columns)
            {
                return this.Link.GetColumns(tableName, Restriction(restrictions, 3));
            }

            throw new ArgumentException("Only OleDbSchemaGuid.Tables and OleDbSchemaGuid.Columns are supported by this stand-in.", "schema");
        }

        private static string Restriction(object[] restrictions, int index)
        {
            if (restrictions == null || restrictions.Length <= index || restrictions[index] == null || restrictions[index] is DBNull)
            {
                return null;
            }

            return Convert.ToString(restrictions[index]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }

            base.Dispose(disposing);
        }
    }
}
