/*
 * Describes the SQLPad module to its host through IModuleInfo: a fixed name and title, a version
 * read from the assembly, and main and settings controls that are built when first asked for.
 * Loading and saving settings, and handling command line parameters, are passed straight on to
 * ModuleSettings and ModuleController. One shared instance is created on first use of Instance,
 * which also loads the settings once at that point. SettingsFileName works out where the module's
 * config file lives and creates its folder if it can.
 */
using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon;
using RegisterVACommon.Interfaces;
using RegisterVASQLPad.Modules.SQLPad.Controllers;
using RegisterVASQLPad.Modules.SQLPad.Dialogs;
using RegisterVASQLPad.Modules.SQLPad.Models;
using RegisterVASQLPad.Modules.SQLPad.UserControls;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVASQLPad.Modules.SQLPad
{
    /// <summary>
    /// ModuleInfo
    /// </summary>
    public class ModuleInfo : IModuleInfo
    {
        private static ModuleInfo instance;
        private DockContent gui;
        private UserControl settingsgui;

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get { return "SQLPad"; } }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get { return "SQLPad"; } }

        /// <summary>
        /// Version
        /// </summary>
        public string Version { get { return Assembly.GetAssembly(GetType()).GetName().Version.ToString(); } }

        /// <summary>
        /// GUI of module
        /// </summary>
        public DockContent GUI
        {
            // The main window is built on the first call and the same one is returned on every
            // later call.
            get { if (gui == null) { gui = new MainGUI(); } return gui; }
        }

        /// <summary>
        /// SettingsGUI of module
        /// This Control may be embedded within another control
        /// </summary>
        public UserControl SettingsGUI
        {
            // Unlike the main window, this control is rebuilt when the previous one is disposed or
            // being disposed, so a host that embeds and then disposes it still gets a usable
            // control next time.
            get { if (settingsgui == null || settingsgui.IsDisposed || settingsgui.Disposing) { settingsgui = new SettingsUserControl(); } return settingsgui; }
        }

        /// <summary>
        /// Handle command line parameters
        /// </summary>
        /// <param name="cmdLineParams">CommandLineParams</param>
        public virtual void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
            ModuleController.HandleCommandLineParams(cmdLineParams);
        }

        /// <summary>
        /// Load settings
        /// </summary>
        public void LoadSettings()
        {
            ModuleSettings.Load();
        }

        /// <summary>
        /// Save settings on close
        /// </summary>
        public void SaveSettings()
        {
            ModuleSettings.Save();
        }

        /// <summary>
        /// Singelton
        /// </summary>
        public static ModuleInfo Instance
        {
            get { if (instance == null) { instance = new ModuleInfo(); ModuleSettings.Load(); } return instance; }
        }

        /// <summary>
        /// Returns name of settingsfilename
        /// </summary>
        public string SettingsFileName
        {
            get
            {
                // The common data folder is the default, and a current profile replaces it with
                // its CommonFiles folder.
                string settingsFileName = Globals.Instance.GetCommonDataDir();
                if (Globals.Instance.CurrentProfile != null)
                {
                    settingsFileName = Globals.Instance.CurrentProfile.CommonFiles;
                }

                // Any failure to check or create the folder is ignored, and the path is still
                // built and returned.
                try
                {
                    if (!Directory.Exists(settingsFileName))
                    {
                        Directory.CreateDirectory(settingsFileName);
                    }
                }
                catch
                { }

                // For example, a folder X gives X\SQLPad.config, because Name is always SQLPad.
                settingsFileName = Path.Combine(settingsFileName, ModuleInfo.Instance.Name + ".config");
                return settingsFileName;
            }
        }
    }
}
