using System;
using System.Data.OleDb;

namespace BELNOLIO.Helpers.ODBC
{
    /// <summary>
    /// En anslutning till en databas, öppnad direkt om openConnection.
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
