/*
 * Outcome of a diagnostic check: pass flag, help link and message.
 */
namespace RegisterVALauncher.Models
{
    public class DiagnosticsResult
    {
        public bool PassedValidation { get; set; }
        public string HelpResourceUrl { get; set; }
        public string CustomMessage { get; set; }
    }
}
