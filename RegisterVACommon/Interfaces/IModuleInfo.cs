using BELNOLIOCommonClasses.Helpers;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVACommon.Interfaces
{
    /// <summary>
    /// A module that the program shows: window, settings page and settings file.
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
