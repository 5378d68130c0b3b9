using BELNOLIOCommonClasses.Logging;
using System.Collections.Generic;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Miljöinformation för felsökning; varje värde skrivs också till loggen.
    /// </summary>
    public static class EnvInfo
    {
        public static Dictionary<string, string> Items { get; } = new Dictionary<string, string>();

        public static void Add(string key, string value)
        {
            Items[key] = value;
            LogController.Log.Debug(key + ": " + value);
        }
    }
}
