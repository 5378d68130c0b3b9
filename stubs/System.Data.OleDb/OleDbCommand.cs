// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436).
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A SQL statement run on the SQLite connection behind an OleDbConnection. Positional "?"
    /// parameters are bound in the order of Parameters; their names play no part. The few SQL
    /// Server constructs the project's SQL uses are translated by TranslateSql.
    /// </summary>
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        private string commandText = string.Empty;
        private int commandTimeout = 30;

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText)
        {
            this.CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            this.CommandText = cmdText;
            this.Connection = connection;
        }

        public override string CommandText
        {
            get { return this.commandText; }
            set { this.commandText = value ?? string.Empty; }
        }

        /// <summary>
        /// Seconds; SQLite gets it as the time to keep retrying while the file is locked.
        /// </summary>
        public override int CommandTimeout
        {
            get { return this.commandTimeout; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("CommandTimeout cannot be negative.");
                }

                this.commandTimeout = value;
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set
            {
                if (value != CommandType.Text)
                {
                    throw new NotSupportedException("Only CommandType.Text is supported by this stand-in.");
                }
            }
        }

        public new OleDbConnection Connection { get; set; }

        public new OleDbParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        protected override DbConnection DbConnection
        {
            get { return this.Connection; }
            set { this.Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            // The project uses no OleDbTransaction; a TransactionScope is taken up on Open.
            get { return null; }
            set
            {
                if (value != null)
                {
                    throw new NotSupportedException("OleDbTransaction is not supported by this stand-in; use a TransactionScope.");
                }
            }
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = this.CreateSqliteCommand())
            {
                try
                {
                    return cmd.ExecuteNonQuery();
                }
                catch (SqliteException ex) when (ex.Message.Contains("UNIQUE constraint failed"))
                {
                    // A key already taken, in SQL Server's words, which DataRenamer reads. The
                    // company schema has no unique keys but the primary keys.
                    throw new SqliteException("Violation of PRIMARY KEY constraint. " + ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// SQLite gives every integer as Int64; SQL Server gives count(*) and int columns as Int32,
        /// and the project casts such a result to int (ArticlesModel.GetTotArticles), so an Int64
        /// that fits is returned as Int32.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (SqliteCommand cmd = this.CreateSqliteCommand())
            {
                object result = cmd.ExecuteScalar();
                if (result is long && (long)result >= int.MinValue && (long)result <= int.MaxValue)
                {
                    return (int)(long)result;
                }

                return result;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // CloseConnection would close the SQLite connection, not the OleDbConnection, and
            // nothing in the project asks for it.
            SqliteCommand cmd = this.CreateSqliteCommand();
            return cmd.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
        }

        public override void Prepare()
        {
            // SQLite prepares each statement when it runs.
        }

        public override void Cancel()
        {
            // Statements run synchronously on the caller's thread; there is nothing to cancel.
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (this.Connection == null)
            {
                throw new InvalidOperationException("The command has no Connection.");
            }

            SqliteLink link = this.Connection.Link;
            string sql = TranslateSql(this.CommandText);
            link.BeforeStatement(sql);

            var cmd = new SqliteCommand(sql, link.Sqlite);
            cmd.CommandTimeout = this.CommandTimeout;
            foreach (OleDbParameter p in this.parameters)
            {
                // Unnamed SQLite parameters are bound in order to the "?" in the text.
                var sp = new SqliteParameter();
                if (p.HasType)
                {
                    sp.DbType = p.DbType;
                }

                sp.Value = p.Value;
                cmd.Parameters.Add(sp);
            }

            return cmd;
        }

        /// <summary>
        /// Turns the SQL Server syntax that the project's SQL uses, and SQLite lacks, into SQLite:
        /// <list type="bullet">
        /// <item>"ALTER TABLE t NOCHECK CONSTRAINT ALL" and "ALTER TABLE t CHECK CONSTRAINT ALL"
        /// (DataRenamer, SQLPad import) do nothing: these SQLite connections never enforce foreign
        /// keys (PRAGMA foreign_keys stays at its default, off), so there is nothing to switch.</item>
        /// <item>"[dbo].[ART]" becomes "[ART]": a SQLite file has no dbo schema (ArticleValidator).</item>
        /// <item>"isnull(a, b)" becomes "ifnull(a, b)" (the article export's join on inkpris.grund).</item>
        /// </list>
        /// </summary>
        internal static string TranslateSql(string sql)
        {
            if (Regex.IsMatch(sql, @"^\s*alter\s+table\s+.+?\s+(no)?check\s+constraint\s+all\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                return "select 0 where 0";
            }

            sql = Regex.Replace(sql, @"\[dbo\]\s*\.\s*", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            return sql;
        }
    }
}
