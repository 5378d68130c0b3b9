using Microsoft.Win32;
using System;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Reads Visma Administration's installation folder from the registry. If it is not there
    /// (for example without a Windows registry) the answer is null.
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
