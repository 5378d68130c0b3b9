/*
 * Plain data holder that pairs a connection name and connection string with a connection type.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class DbConnectionModel
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
        public DbConnectionType ConnectionType { get; set; }
    }
}
