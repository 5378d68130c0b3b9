using System;
using System.IO;
using System.Net;

namespace BELNOLIO.Helpers.FTP
{
    /// <summary>
    /// Uploads files to the FTP server in Settings.
    /// </summary>
    public class FtpPutHelper
    {
        public FtpPutSettings Settings { get; set; }

        public void PutFile(string localFile)
        {
            // Slashes are trimmed from both ends, so the paths "/in/" and "in" give the same
            // folder. A null or empty Path puts the file at the server root.
            var path = (Settings.Path ?? string.Empty).Trim('/');
            // The remote name is the local file name without its folder, so C:\\tmp\\a.csv goes to
            // in/a.csv.
            var uri = new UriBuilder("ftp", Settings.Hostname, Settings.Port, (path.Length > 0 ? path + "/" : string.Empty) + Path.GetFileName(localFile)).Uri;
            var request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(Settings.Username, Settings.Password);
            request.UsePassive = Settings.PassiveMode;
            using (var s = request.GetRequestStream())
            using (var f = File.OpenRead(localFile))
            {
                f.CopyTo(s);
            }
            // Reading the response after the request stream is closed completes the upload;
            // FtpWebRequest throws a WebException here if the server refuses it.
            using (request.GetResponse())
            {
            }
        }
    }
}
