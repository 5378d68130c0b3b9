using BELNOLIOCommonClasses.Logging;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Environment information for diagnostics; each value is written to the log.
    /// </summary>
    public static class EnvInfo
    {
        public static void Add(string key, string value)
        {
            LogController.Log.Debug(key + ": " + value);
        }
    }
}
