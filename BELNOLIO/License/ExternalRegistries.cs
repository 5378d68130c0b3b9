/*
 * Downloads an INI-formatted text over HTTP and returns its EXCELCONNECT setting from the general
 * section, falling back to the caller's value when any step throws.
 */
using BELNOLIO.Helpers;
using log4net;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BELNOLIO.License
{
    class ExternalRegistries
	{
        /// <summary>
        /// The pw argument is the fallback value, and it is replaced only after the download and
        /// parsing both succeed.
        /// </summary>
        public static async Task<string> LoadExternalRegistry(string pw)
        {
            try
            {
                using (System.Net.Http.HttpClient cli = new System.Net.Http.HttpClient())
                {
                    var resturls = await cli.GetAsync("https://external.registry.example/licens/registry.txt");
                    using (var sr = new StringReader(await resturls.Content.ReadAsStringAsync()))
                    {
                        var prop = new IniParser(sr);
                        pw = prop.GetSetting("general", "EXCELCONNECT");
                    }
                }
            }
            catch
            {
                // ignore
            }
            // Returns the original pw if any step above threw.
            return pw;
        }
    }

}
