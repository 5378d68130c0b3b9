using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Opens a file or folder with the program the system has for it.
    /// </summary>
    public static class ShellHelper
    {
        public static void ShellExec(string path)
        {
            // Mono would run the path as a program: on Unix the desktop's opener gets it. A missing
            // file or folder throws, as Process.Start does on Windows; links go to the opener.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (!path.Contains("://") && !File.Exists(path) && !Directory.Exists(path))
                    throw new Win32Exception(2);
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
            }
            else
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
