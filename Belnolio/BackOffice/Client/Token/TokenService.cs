/*
 * Posts the organisation number and secret as JSON to the back office token endpoint and returns
 * the Token field of the JSON reply. One static HttpClient serves every instance.
 */
using RegisterVALauncher.Models;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Belnolio.BackOffice.Client.Token
{
    /// <summary>
    /// Fetches a token from the back office for the organisation number and its secret.
    /// </summary>
    public class TokenService
    {
        static readonly HttpClient httpClient = new HttpClient();

        public async Task<string> GetTokenFromBackOfficeAsync(string orgNumber, Guid secret, string baseUrl)
        {
            var json = new JavaScriptSerializer();
            var request = new RequestToken { OrganizationNumber = orgNumber, Secret = secret };
            // The base URL is joined as text, so a trailing slash on it gives a double slash
            // before api.
            var response = await httpClient.PostAsync(baseUrl + "/api/v1/token", new StringContent(json.Serialize(request), Encoding.UTF8, "application/json"));
            // A non-success status throws HttpRequestException before the body is read.
            response.EnsureSuccessStatusCode();
            return json.Deserialize<TokenResponse>(await response.Content.ReadAsStringAsync()).Token;
        }
    }
}
