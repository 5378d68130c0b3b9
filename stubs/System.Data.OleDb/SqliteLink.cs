// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. This file holds the SQLite connection behind
// OleDbConnection, its part in System.Transactions and the OLE DB schema rowsets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Transactions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// One open SQLite connection. Outside a transaction each OleDbConnection has its own, closed
    /// with it. A connection opened while Transaction.Current is set shares one SQLite connection
    /// with every other OleDbConnection opened on the same file in the same transaction (so that
    /// they do not lock each other out of the file); it is enlisted as a volatile resource, commits
    /// when the transaction commits and rolls back otherwise. It stays open until the transaction
    /// ends, also when the OleDbConnections are closed earlier (as ADO.NET keeps an enlisted
    /// connection). BEGIN is sent just before the first statement that is not a SELECT, so that
    /// reads do not hold SQLite's shared lock for the whole scope and block the other writers of the
    /// file (the Visma ADK stand-in, or a connection opened before the scope).
    /// </summary>
    internal sealed class SqliteLink : IEnlistmentNotification
    {
        // Busy timeout: the Visma ADK stand-in writes to the same file from its own connection.
        private const int BusyTimeoutMs = 5000;

        // The links taking part in a transaction, by transaction and file. Gate guards it and the
        // state of every link (Prepare may run on a thread-pool thread).
        private static readonly Dictionary<string, SqliteLink> InTransaction = new Dictionary<string, SqliteLink>();
        private static readonly object Gate = new object();

        private string transactionKey;
        private bool begun;
        private int users;

        private SqliteLink(string file)
        {
            // FailIfMissing: a missing file is an error, never created. Enlist=False: this class
            // does the enlisting. Journal Mode=Default: leave the file's journal mode alone.
            this.Sqlite = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True;Enlist=False;Pooling=False;Journal Mode=Default");
            this.Sqlite.Open();
            try
            {
                using (var cmd = new SqliteCommand("PRAGMA busy_timeout = " + BusyTimeoutMs.ToString(CultureInfo.InvariantCulture), this.Sqlite))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                this.Sqlite.Dispose();
                throw;
            }
        }

        internal SqliteConnection Sqlite { get; private set; }

        internal static SqliteLink Open(string file)
        {
            Transaction transaction = Transaction.Current;
            if (transaction == null)
            {
                var own = new SqliteLink(file);
                own.users = 1;
                return own;
            }

            string key = transaction.TransactionInformation.LocalIdentifier + "|" + file;
            lock (Gate)
            {
                SqliteLink shared;
                if (InTransaction.TryGetValue(key, out shared))
                {
                    shared.users++;
                    return shared;
                }

                shared = new SqliteLink(file);
                try
                {
                    transaction.EnlistVolatile(shared, EnlistmentOptions.None);
                }
                catch
                {
                    shared.Sqlite.Dispose();
                    throw;
                }

                shared.transactionKey = key;
                shared.users = 1;
                InTransaction[key] = shared;
                return shared;
            }
        }

        /// <summary>
        /// Called when an OleDbConnection using this link closes. The SQLite connection closes with
        /// the last user, but not before the transaction it belongs to has ended.
        /// </summary>
        internal void Release()
        {
            lock (Gate)
            {
                this.users--;
                if (this.users == 0 && this.transactionKey == null)
                {
                    this.Sqlite.Dispose();
                }
            }
        }

        /// <summary>
        /// Called before every statement: inside a transaction, the first statement that may write
        /// starts the SQLite transaction; every later statement runs inside it.
        /// </summary>
        internal void BeforeStatement(string sql)
        {
            lock (Gate)
            {
                if (this.transactionKey != null && !this.begun && !IsSelect(sql))
                {
                    this.Execute("BEGIN");
                    this.begun = true;
                }
            }
        }

        private static bool IsSelect(string sql)
        {
            return Regex.IsMatch(sql, @"^(\s|--[^\n]*\n|/\*.*?\*/|\()*select\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private void Execute(string sql)
        {
            using (var cmd = new SqliteCommand(sql, this.Sqlite))
            {
                cmd.ExecuteNonQuery();
            }
        }

        // Phase one commits, so that a failing COMMIT (e.g. the file stays locked) aborts the
        // transaction and TransactionScope.Dispose throws TransactionAbortedException.
        void IEnlistmentNotification.Prepare(PreparingEnlistment preparingEnlistment)
        {
            lock (Gate)
            {
                try
                {
                    if (this.begun)
                    {
                        this.Execute("COMMIT");
                        this.begun = false;
                    }
                }
                catch (Exception ex)
                {
                    this.RollbackAndEnd();
                    preparingEnlistment.ForceRollback(ex);
                    return;
                }
            }

            preparingEnlistment.Prepared();
        }

        void IEnlistmentNotification.Commit(Enlistment enlistment)
        {
            lock (Gate)
            {
                this.End();
            }

            enlistment.Done();
        }

        void IEnlistmentNotification.Rollback(Enlistment enlistment)
        {
            lock (Gate)
            {
                this.RollbackAndEnd();
            }

            enlistment.Done();
        }

        void IEnlistmentNotification.InDoubt(Enlistment enlistment)
        {
            lock (Gate)
            {
                this.RollbackAndEnd();
            }

            enlistment.Done();
        }

        private void RollbackAndEnd()
        {
            if (this.begun)
            {
                try
                {
                    this.Execute("ROLLBACK");
                }
                catch (SqliteException)
                {
                    // SQLite has already rolled back on its own (some errors do that).
                }

                this.begun = false;
            }

            this.End();
        }

        /// <summary>
        /// The transaction is over: leave the shared list; close the SQLite connection if no
        /// OleDbConnection is still open on it, else it goes on in autocommit mode.
        /// </summary>
        private void End()
        {
            if (this.transactionKey == null)
            {
                return;
            }

            InTransaction.Remove(this.transactionKey);
            this.transactionKey = null;
            if (this.users == 0)
            {
                this.Sqlite.Dispose();
            }
        }

        /// <summary>
        /// The OLE DB TABLES rowset: TABLE_TYPE is "TABLE", "VIEW" or "SYSTEM TABLE" (sqlite_*).
        /// </summary>
        internal DataTable GetTables(string tableName, string tableType)
        {
            var result = new DataTable("Tables");
            result.Columns.Add("TABLE_CATALOG", typeof(string));
            result.Columns.Add("TABLE_SCHEMA", typeof(string));
            result.Columns.Add("TABLE_NAME", typeof(string));
            result.Columns.Add("TABLE_TYPE", typeof(string));

            using (var cmd = new SqliteCommand("select name, type from sqlite_master where type in ('table', 'view') order by name", this.Sqlite))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    string type = reader.GetString(1) == "view" ? "VIEW" : name.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase) ? "SYSTEM TABLE" : "TABLE";
                    if ((tableName == null || string.Equals(name, tableName, StringComparison.OrdinalIgnoreCase)) &&
                        (tableType == null || string.Equals(type, tableType, StringComparison.OrdinalIgnoreCase)))
                    {
                        result.Rows.Add(DBNull.Value, DBNull.Value, name, type);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The OLE DB COLUMNS rowset, in column order. DATA_TYPE is the OleDbType code SQL Server's
        /// OLE DB provider reports for the column's declared type (see DataTypeOf).
        /// </summary>
        internal DataTable GetColumns(string tableName, string columnName)
        {
            var result = new DataTable("Columns");
            result.Columns.Add("TABLE_CATALOG", typeof(string));
            result.Columns.Add("TABLE_SCHEMA", typeof(string));
            result.Columns.Add("TABLE_NAME", typeof(string));
            result.Columns.Add("COLUMN_NAME", typeof(string));
            result.Columns.Add("DATA_TYPE", typeof(int));
            result.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(long));
            result.Columns.Add("NUMERIC_PRECISION", typeof(int));
            result.Columns.Add("NUMERIC_SCALE", typeof(int));

            foreach (DataRow table in this.GetTables(tableName, null).Rows)
            {
                string name = (string)table["TABLE_NAME"];
                using (var cmd = new SqliteCommand("PRAGMA table_info([" + name.Replace("]", "]]") + "])", this.Sqlite))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string column = Convert.ToString(reader["name"]);
                        if (columnName != null && !string.Equals(column, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        string declared = Convert.ToString(reader["type"]);
                        OleDbType type = DataTypeOf(declared);
                        int[] size = SizeOf(declared);
                        object length = DBNull.Value;
                        object precision = DBNull.Value;
                        object scale = DBNull.Value;
                        switch (type)
                        {
                            case OleDbType.Char:
                            case OleDbType.WChar:
                            case OleDbType.Binary:
                                if (size.Length > 0)
                                {
                                    length = (long)size[0];
                                }

                                break;
                            case OleDbType.Numeric:
                                precision = size.Length > 0 ? size[0] : 18;
                                scale = size.Length > 1 ? size[1] : 0;
                                break;
                            case OleDbType.TinyInt:
                            case OleDbType.UnsignedTinyInt:
                                precision = 3;
                                break;
                            case OleDbType.SmallInt:
                                precision = 5;
                                break;
                            case OleDbType.Integer:
                                precision = 10;
                                break;
                            case OleDbType.BigInt:
                            case OleDbType.Currency:
                                precision = 19;
                                break;
                            case OleDbType.Single:
                                precision = 7;
                                break;
                            case OleDbType.Double:
                                precision = 15;
                                break;
                        }

                        result.Rows.Add(DBNull.Value, DBNull.Value, name, column, (int)type, length, precision, scale);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The type code SQL Server's OLE DB provider gives in the COLUMNS rowset for a declared
        /// type: varchar/char/text give Char (DBTYPE_STR), nvarchar/nchar/ntext WChar, datetime
        /// DBTimeStamp, decimal/numeric Numeric and so on. SQLite's INTEGER is 64-bit (and comes
        /// back as Int64), so it gives BigInt. A type name SQL Server does not have falls back on
        /// SQLite's affinity rules.
        /// </summary>
        private static OleDbType DataTypeOf(string declared)
        {
            string name = Regex.Replace(declared.ToLowerInvariant(), @"\(.*$", string.Empty).Trim();
            switch (name)
            {
                case "": return OleDbType.Variant;
                case "bigint": case "integer": return OleDbType.BigInt;
                case "int": return OleDbType.Integer;
                case "smallint": return OleDbType.SmallInt;
                case "tinyint": return OleDbType.UnsignedTinyInt;
                case "bit": case "boolean": return OleDbType.Boolean;
                case "float": case "double": case "double precision": return OleDbType.Double;
                case "real": return OleDbType.Single;
                case "decimal": case "numeric": return OleDbType.Numeric;
                case "money": case "smallmoney": return OleDbType.Currency;
                case "date": return OleDbType.DBDate;
                case "time": return OleDbType.DBTime;
                case "datetime": case "smalldatetime": case "datetime2": return OleDbType.DBTimeStamp;
                case "char": case "varchar": case "text": return OleDbType.Char;
                case "nchar": case "nvarchar": case "ntext": return OleDbType.WChar;
                case "binary": case "varbinary": case "image": case "blob": case "timestamp": case "rowversion": return OleDbType.Binary;
                case "uniqueidentifier": return OleDbType.Guid;
            }

            if (name.Contains("int")) return OleDbType.Integer;
            if (name.Contains("char") || name.Contains("clob") || name.Contains("text")) return OleDbType.Char;
            if (name.Contains("blob")) return OleDbType.Binary;
            if (name.Contains("real") || name.Contains("floa") || name.Contains("doub")) return OleDbType.Double;
            return OleDbType.Numeric;
        }

        /// <summary>
        /// The numbers in a declared type's parentheses: "varchar(20)" gives { 20 },
        /// "decimal(15,2)" gives { 15, 2 }; "varchar(max)" or none gives { }.
        /// </summary>
        private static int[] SizeOf(string declared)
        {
            Match m = Regex.Match(declared, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
            if (!m.Success)
            {
                return new int[0];
            }

            if (m.Groups[2].Success)
            {
                return new[] { int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) };
            }

            return new[] { int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) };
        }
    }
}
