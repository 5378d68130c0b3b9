using System.ComponentModel;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// How the program logs in to the company's SQL database.
    /// </summary>
    public enum IntegrationSqlAuthModes
    {
        [Description("Windows-inloggning")]
        Windows = 0,
        [Description("SQL-inloggning")]
        Sql = 1
    }
}
