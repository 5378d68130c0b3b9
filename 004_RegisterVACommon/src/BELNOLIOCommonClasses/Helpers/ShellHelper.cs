using System;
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
            // Mono would run the path as a program: on Unix the desktop's opener gets it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
            else
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
