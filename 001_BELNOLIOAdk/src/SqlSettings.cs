namespace BELNOLIO.Adk
{
    /// <summary>
    /// Inloggning på företagets SQL-databas för en ADK-session.
    /// </summary>
    public class SqlSettings
    {
    }
}
