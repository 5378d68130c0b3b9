using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Loads Visma's ADK wrapper (adkDll) from the program folder in the settings, or from the
    /// registry's program folder when it is not beside the program.
    /// </summary>
    public static class AssemblyLocator
    {
        static string dllName;
        static string[] folders;

        public static void Init(string adkDllName, string programPath, string registryProgramPath)
        {
            dllName = adkDllName;
            folders = new[] { programPath, registryProgramPath }.Where(f => !string.IsNullOrEmpty(f)).ToArray();
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (string.IsNullOrEmpty(dllName)
                || !string.Equals(new AssemblyName(args.Name).Name, Path.GetFileNameWithoutExtension(dllName), StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var file = folders.Select(f => Path.Combine(f, dllName)).FirstOrDefault(File.Exists);
            return file == null ? null : Assembly.LoadFrom(file);
        }
    }
}
