using System.Diagnostics;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Opens a file or folder with the program the system has for it.
    /// </summary>
    public static class ShellHelper
    {
        public static void ShellExec(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
