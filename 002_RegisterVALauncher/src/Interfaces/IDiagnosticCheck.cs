using RegisterVALauncher.Models;

namespace RegisterVALauncher.Interfaces
{
    /// <summary>
    /// En kontroll i felsökningen, med ett meddelande och en länk till hjälp när den inte går igenom.
    /// </summary>
    public interface IDiagnosticCheck
    {
        DiagnosticsResult Execute();
    }
}
