using System;
using System.Data.OleDb;

namespace BELNOLIO.Helpers.ODBC
{
    /// <summary>
    /// A connection to a database, opened at once if openConnection.
    /// </summary>
    public class ODBCHelper : IDisposable
    {
        public ODBCHelper(string connectionString, bool openConnection)
        {
            Connection = new OleDbConnection(connectionString);
            if (openConnection)
            {
                Connection.Open();
            }
        }

        public OleDbConnection Connection { get; private set; }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
