namespace BELNOLIO.Adk
{
    /// <summary>
    /// Inloggning på företagets SQL-databas för en ADK-session.
    /// </summary>
    public class SqlSettings
    {
        public IntegrationSqlAuthModes AuthMode { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
