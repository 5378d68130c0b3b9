using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon;
using RegisterVACommon.Interfaces;
using RegisterVADataRenamer.Modules.DataRenamer.Controllers;
using RegisterVADataRenamer.Modules.DataRenamer.Dialogs;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVADataRenamer.Modules.DataRenamer
{
    /// <summary>
    /// DataRenamer as the program sees it: name, window and settings file. The module has no
    /// settings of its own, so it has no settings page and nothing to load or save.
    /// </summary>
    public class ModuleInfo : IModuleInfo
    {
        private static ModuleInfo instance;
        private DockContent gui;

        public static ModuleInfo Instance
        {
            get { if (instance == null) { instance = new ModuleInfo(); } return instance; }
        }

        public string Name { get { return "DataRenamer"; } }

        public string Title { get { return "DataRenamer"; } }

        public string Version { get { return Assembly.GetAssembly(GetType()).GetName().Version.ToString(); } }

        public DockContent GUI
        {
            // A closed window is disposed, so a new one is made the next time.
            get { if (gui == null || gui.IsDisposed) { gui = new MainGUI(); } return gui; }
        }

        public UserControl SettingsGUI { get { return null; } }

        public string SettingsFileName
        {
            get { return Path.Combine(Globals.Instance.GetCommonDataDir(), Name + ".config"); }
        }

        public virtual void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
            ModuleController.HandleCommandLineParams(cmdLineParams);
        }

        public void LoadSettings()
        {
        }

        public void SaveSettings()
        {
        }
    }
}
