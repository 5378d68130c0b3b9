using RegisterVALauncher.Models;

namespace RegisterVALauncher.Interfaces
{
    /// <summary>
    /// A check in the diagnostics, with a message and a link to help when it does not pass.
    /// </summary>
    public interface IDiagnosticCheck
    {
        DiagnosticsResult Execute();
    }
}
