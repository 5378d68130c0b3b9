// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436); Mono's own OleDbSchemaGuid fields are all
// Guid.Empty, which would make Tables and Columns the same.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// The OLE DB schema rowsets the project asks OleDbConnection.GetOleDbSchemaTable for.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        // DBSCHEMA_TABLES and DBSCHEMA_COLUMNS from oledb.h.
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }
}
