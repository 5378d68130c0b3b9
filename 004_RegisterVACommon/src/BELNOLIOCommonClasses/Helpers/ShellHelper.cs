using System.Diagnostics;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Öppnar en fil eller mapp med det program som systemet har för den.
    /// </summary>
    public static class ShellHelper
    {
        public static void ShellExec(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
