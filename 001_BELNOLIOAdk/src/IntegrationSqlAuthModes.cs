using System.ComponentModel;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Hur programmet loggar in på företagets SQL-databas.
    /// </summary>
    public enum IntegrationSqlAuthModes
    {
        [Description("Windows-inloggning")]
        Windows = 0,
        [Description("SQL-inloggning")]
        Sql = 1
    }
}
