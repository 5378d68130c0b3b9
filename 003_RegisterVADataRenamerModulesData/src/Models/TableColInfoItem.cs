using System.Data.OleDb;

namespace RegisterVADataRenamer.Modules.DataRenamer.Models
{
    /// <summary>
    /// A column of the company database that a rename changes.
    /// </summary>
    public class TableColInfoItem
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public OleDbType DataType { get; set; }
    }
}
