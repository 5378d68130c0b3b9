// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436).
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Builds the INSERT, UPDATE and DELETE for an OleDbDataAdapter from its single-table SELECT:
    /// System.Data's DbCommandBuilder at work on the key information SQLite gives for the SELECT's
    /// columns, with "?" placeholders. QuotePrefix and QuoteSuffix ("[" and "]") quote the names.
    /// </summary>
    public sealed class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            this.DataAdapter = adapter;
        }

        public new OleDbCommand GetInsertCommand()
        {
            return (OleDbCommand)base.GetInsertCommand();
        }

        public new OleDbCommand GetUpdateCommand()
        {
            return (OleDbCommand)base.GetUpdateCommand();
        }

        public new OleDbCommand GetDeleteCommand()
        {
            return (OleDbCommand)base.GetDeleteCommand();
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // The builder reuses parameter objects from row to row in new places; clear the type an
            // earlier use left (e.g. Int32 of a null test), so SQLite binds each value by its own
            // type, which is the column's type in the DataTable.
            parameter.ResetDbType();
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return "?";
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            // Called with the old adapter to unhook and with the new one to hook.
            if (adapter == this.DataAdapter)
            {
                ((OleDbDataAdapter)adapter).RowUpdating -= this.OnRowUpdating;
            }
            else
            {
                ((OleDbDataAdapter)adapter).RowUpdating += this.OnRowUpdating;
            }
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            this.RowUpdatingHandler(e);
        }
    }
}
