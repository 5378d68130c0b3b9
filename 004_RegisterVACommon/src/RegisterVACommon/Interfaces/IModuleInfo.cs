using BELNOLIOCommonClasses.Helpers;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVACommon.Interfaces
{
    /// <summary>
    /// En modul som programmet visar: fönster, inställningssida och inställningsfil.
    /// </summary>
    public interface IModuleInfo
    {
        string Name { get; }
        string Title { get; }
        string Version { get; }
        string SettingsFileName { get; }
        DockContent GUI { get; }
        UserControl SettingsGUI { get; }
        void HandleCommandLineParams(CommandLineParams cmdLineParams);
        void LoadSettings();
        void SaveSettings();
    }
}
