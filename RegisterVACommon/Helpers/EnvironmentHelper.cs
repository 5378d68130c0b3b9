/*
 * Builds the log file's path, ExcelConnect.log in the Logs folder under the profile folder,
 * creating that folder.
 */
using System.IO;

namespace RegisterVACommon.Helpers
{
    public static class EnvironmentHelper
    {
        public static string GetDefaultLogFilename()
        {
            return Path.Combine(AppFilesHelper.GetDefaultLogFolder(), "ExcelConnect.log");
        }
    }
}
