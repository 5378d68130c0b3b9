/*
 * Downloads the manual PDF from the back office URL in the global settings into the given folder,
 * keeping the file name from the URL, and returns the local path.
 */
using System;
using System.IO;
using System.Net;

namespace BELNOLIO.Helpers
{
    /// <summary>
    /// Fetches the program's manual into a local folder.
    /// </summary>
    public static class ManualDownloadHelper
    {
        /// <summary>
        /// The URL is built on each read, so it follows any change to BackOfficeUrl.
        /// </summary>
        public static string Url => RegisterVACommon.Globals.Instance.Settings.BackOfficeUrl + "/manual/ExcelConnect.pdf";

        public static string Download(string targetDir)
        {
            var localpath = Path.Combine(targetDir, Path.GetFileName(new Uri(Url).LocalPath));
            using (var client = new WebClient())
            {
                client.DownloadFile(Url, localpath);
            }
            return localpath;
        }
    }
}
