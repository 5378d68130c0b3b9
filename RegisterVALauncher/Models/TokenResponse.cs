/*
 * Holds a single token string and no other data.
 */
namespace RegisterVALauncher.Models
{
    public class TokenResponse
    {
        public string Token { get; set; }
    }
}
