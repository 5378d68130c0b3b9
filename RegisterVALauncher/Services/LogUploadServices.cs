/*
 * Handle copies the top-level files of the application log folder into a temporary LogsToUpload
 * folder. It uploads each copy to the back office as multipart form data, fetching a bearer token
 * before each file, then deletes that folder. Next it moves every log whose path lacks today's
 * date in yyyyMMdd form into an OldLogs subfolder, replacing same-named files there. A failed
 * upload throws out of Handle before the cleanup and archiving steps run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Belnolio.BackOffice.Client.Token;
using RegisterVACommon;
using RegisterVACommon.Defs;
using RegisterVACommon.Helpers;

namespace RegisterVALauncher.Services
{
    public class LogUploadServices
    {
        /// <summary>
        /// A single shared client. Its default Authorization header is set before each post and so
        /// applies to every request it sends.
        /// </summary>
        private static readonly HttpClient _httpClient = new();

        public async Task Handle()
        {
            var source = AppFilesHelper.GetApplicationFolder(ApplicationFolders.Logs);
            string target = Path.Combine(AppFilesHelper.GetApplicationFolder(ApplicationFolders.Temp), "LogsToUpload");
            
            Copy(source, target);
            
            // Keyed by file name with the full path as value. Names within one folder are unique,
            // so ToDictionary meets no duplicate keys.
            Dictionary<string, string> logDictionary = Directory.GetFiles(target).ToDictionary(Path.GetFileName, x => x);
            
            foreach (var kvp in logDictionary)
            {
                // Uploads run one at a time, each awaited before the next starts.
                await UploadLogsToBackOffice(kvp.Value, kvp.Key);
            }

            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }
            
            var forSource = Directory.GetFiles(source);
            Directory.CreateDirectory(Path.Combine(AppFilesHelper.GetApplicationFolder(ApplicationFolders.Logs), "OldLogs"));

            foreach (var file in forSource)
            {
                // Today's local date in yyyyMMdd form is looked for anywhere in the full path.
                // Only files containing it stay in the log folder.
                if (!file.Contains(DateTime.Now.ToString("yyyyMMdd")))
                {
                    string destination = Path.Combine(AppFilesHelper.GetApplicationFolder(ApplicationFolders.Logs), "OldLogs");
                    if (File.Exists(Path.Combine(destination, Path.GetFileName(file))))
                    {
                        File.Delete(Path.Combine(destination, Path.GetFileName(file)));
                    }
                    File.Move(file, Path.Combine(destination, Path.GetFileName(file)));
                    // The whole Temp folder is removed after archiving a file. This happens once,
                    // because on later files the folder no longer exists.
                    if (Directory.Exists(AppFilesHelper.GetApplicationFolder(ApplicationFolders.Temp)))
                    {
                        Directory.Delete(AppFilesHelper.GetApplicationFolder(ApplicationFolders.Temp), true);
                    }
                }
            }
        }

        /// <summary>
        /// The target is emptied first so copies left from an earlier run are not uploaded again.
        /// Only top-level files are copied, so the contents of OldLogs are never uploaded.
        /// </summary>
        private void Copy(string sourceDir, string targetDir)
        {
            if (Directory.Exists(targetDir))
            {
                Directory.Delete(targetDir, true);
            }
            Directory.CreateDirectory(targetDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// Reads the whole file into memory, blocking on .Result. The uploaded name is prefixed
        /// with the machine name. Guid.Parse throws FormatException if the stored organization
        /// secret is not a GUID.
        /// </summary>
        private async Task UploadLogsToBackOffice(string filePath, string fileName)
        {
            using var stream = File.OpenRead(filePath);
            
            byte[] bytearray = new StreamContent(stream).ReadAsByteArrayAsync().Result;
            
            MultipartFormDataContent form = new();
            form.Add(new StringContent(Environment.MachineName + "_" + fileName), "fileName");
            form.Add(new StringContent("ExcelConnect"), "application");
            form.Add(new ByteArrayContent(bytearray, 0, bytearray.Length), "file", fileName);
            
            string jwt = await new TokenService().GetTokenFromBackOfficeAsync(Globals.Instance.Settings.OrganizationNumber, Guid.Parse(Globals.Instance.Settings.OrganizationSecret), Globals.Instance.Settings.BackOfficeUrl);
            
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", jwt);
            
            var response = await _httpClient.PostAsync(Globals.Instance.Settings.BackOfficeUrl + "/api/v1/upload-logs", form);
            // A non-success status throws HttpRequestException, which propagates to Handle.
            response.EnsureSuccessStatusCode();
        }
    }
}
