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

        /// <summary>The same column of the same table, as MainGUI's Distinct compares them.</summary>
        public override bool Equals(object obj)
        {
            return obj is TableColInfoItem other && TableName == other.TableName && ColumnName == other.ColumnName;
        }

        public override int GetHashCode()
        {
            return (TableName, ColumnName).GetHashCode();
        }
    }
}
