using BELNOLIOCommonClasses.Logging;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Miljöinformation för felsökning; varje värde skrivs till loggen.
    /// </summary>
    public static class EnvInfo
    {
        public static void Add(string key, string value)
        {
            LogController.Log.Debug(key + ": " + value);
        }
    }
}
