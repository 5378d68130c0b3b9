namespace BELNOLIO.Adk
{
    /// <summary>
    /// Login to the company's SQL database for an ADK session.
    /// </summary>
    public class SqlSettings
    {
    }
}
