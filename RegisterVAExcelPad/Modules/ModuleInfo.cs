/*
 * Presents the ExcelConnect module to its host through IModuleInfo. It offers one shared instance,
 * created on first use, along with the module's name, title, version, main docking window,
 * settings control and settings file path. Creating that instance also loads the module settings.
 * LoadSettings and SaveSettings call the same settings class. Command-line parameters go to the
 * module controller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon;
using RegisterVAExcelPad.Modules.Models;
using RegisterVAExcelPad.UserControls;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVAExcelPad.Modules
{
    public class ModuleInfo : RegisterVACommon.Interfaces.IModuleInfo
    {
        private static ModuleInfo instance;

        private DockContent gui = null;
        private UserControl settingsgui = null;

        public static ModuleInfo Instance
        {
            get
            {
                // On first access the settings are loaded right after construction, so callers of
                // Instance see loaded settings without calling LoadSettings.
                if (instance == null)
                {
                    instance = new ModuleInfo();
                    ModuleSettings.Load();
                }
                return instance;
            }
        }

        public DockContent GUI
        {
            get
            {
                // The main window is built on first use and then reused; a closed (disposed) window is
                // built anew.
                if (gui == null || gui.IsDisposed)
                {
                    gui = new MainGUI();
                }
                return gui;
            }
        }

        public string Name
        {
            get { return "ExcelConnect"; }
        }

        public string SettingsFileName
        {
            get
            {
                // The common data directory is the default; an active profile replaces it with the
                // profile's common files folder.
                string dir = Globals.Instance.GetCommonDataDir();
                if (Globals.Instance.CurrentProfile != null)
                {
                    dir = Globals.Instance.CurrentProfile.CommonFiles;
                }
                // Runs on every read so the returned path can be written at once; an existing
                // directory is left as is.
                Directory.CreateDirectory(dir);
                // With Name returning ExcelConnect, the path ends in ExcelConnect.config inside
                // the chosen directory.
                dir = Path.Combine(dir, Instance.Name + ".config");
                return dir;
            }
        }

        public UserControl SettingsGUI
        {
            get
            {
                // Unlike GUI, a control that is still disposing is also replaced.
                if (settingsgui == null || settingsgui.IsDisposed || settingsgui.Disposing)
                {
                    settingsgui = new SettingsUserControl();
                }
                return settingsgui;
            }
        }

        public string Title
        {
            get { return "ExcelConnect"; }
        }

        public string Version
        {
            // GetType gives the runtime type, so a subclass in another assembly reports that
            // assembly's version.
            get { return Assembly.GetAssembly(GetType()).GetName().Version.ToString(); }
        }

        public virtual void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
            Controllers.ModuleController.HandleCommandLineParams(cmdLineParams);
        }


        public void LoadSettings()
        {
            ModuleSettings.Load();
        }

        public void SaveSettings()
        {
            ModuleSettings.Save();
        }
        
    }
}
