using Microsoft.Win32;
using System;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Läser installationsmappen för Visma Administration i registret. Finns den inte där
    /// (till exempel utan Windows-register) blir svaret null.
    /// </summary>
    public static class AdkRegInfo
    {
        const string KeyName = @"SOFTWARE\Visma\Administration";

        public static string GetProgramPath()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(KeyName))
                {
                    return key?.GetValue("ProgramPath") as string;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
