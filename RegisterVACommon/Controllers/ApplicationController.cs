/*
 * Holds one shared registry of IModuleInfo modules and drives loading and saving of their
 * settings, together with static helpers for the rest of the application. Modules are registered
 * with AddModule, then loaded or saved in registration order through a snapshot array. The static
 * methods read and write mapping XML files, download and open the manual, and upload exported
 * files by FTP, moving them from the Skickas work folder to Skickat. Each path logs its errors
 * through LogController before they propagate.
 */
using BELNOLIO.Helpers.FTP;
using RegisterVACommon.Helpers;
using RegisterVACommon.Interfaces;
using System;
using System.Collections.Generic;

using System.IO;

namespace RegisterVACommon.Controllers
{
    public class ApplicationController
    {
        #region Singleton pattern
        static ApplicationController instance;

        /// <summary>
        /// Created lazily on first access. The constructor is public, so an instance built with new
        /// gets its own separate module list.
        /// </summary>
        public static ApplicationController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ApplicationController();
                }
                return instance;
            }
        }
        #endregion

        public ApplicationController()
        {
            modules = new List<IModuleInfo>();
        }

        #region Lista med tillgängliga moduler
        List<IModuleInfo> modules;
        /// <summary>
        /// Returns a copy of the list, so callers can iterate the array even while modules are
        /// being added to the registry.
        /// </summary>
        public IModuleInfo[] AvailibleModules
        {
            get
            {
                return modules.ToArray();
            }
        }

        /// <summary>
        /// Duplicates are skipped using the list's Equals check, which is reference equality unless
        /// the module type overrides it.
        /// </summary>
        public void AddModule(IModuleInfo module)
        {
            if (!modules.Contains(module))
            {
                modules.Add(module);
            }
        }
        #endregion

        #region Load & save module settings
        /// <summary>
        /// Stops at the first module whose LoadSettings throws, so later modules stay unloaded. The
        /// new exception carries only the prefixed message, not the original as inner exception.
        /// </summary>
        public void LoadModuleSettings()
        {
            try
            {
                foreach (IModuleInfo mod in AvailibleModules)
                {
                    mod.LoadSettings();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("LoadModuleSettings(): {0}", ex.Message);
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Same pattern as LoadModuleSettings: modules after a failing one are not saved.
        /// </summary>
        public void SaveModuleSettings()
        {
            try
            {
                foreach (IModuleInfo mod in AvailibleModules)
                {
                    mod.SaveSettings();
                }

            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveModuleSettings(): {0}", ex.Message);
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
        #endregion

        #region Mappings
        /// <summary>
        /// A missing path becomes a FileNotFoundException, which is logged with the other failures
        /// and rethrown unchanged.
        /// </summary>
        public static DataTypes.MappingSettingItem[] LoadMappings(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("Kunde inte hitta fil " + path);
                }

                return DataTypes.MappingSettingItem.DeserializeFromXML(path).ToArray();
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ladda mappningar", ex);
                throw;
            }
        }

        public static void SaveMappings(List<DataTypes.MappingSettingItem> datasource, string filename)
        {
            try
            {
                RegisterVACommon.DataTypes.MappingSettingItem.SerializeToXML(datasource, filename);
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte spara mappningar", ex);
                throw;
            }
        }
        #endregion

        public static void DownloadAndOpenManual()
        {
            try
            {
                var localpath = BELNOLIO.Helpers.ManualDownloadHelper.Download(RegisterVACommon.Globals.Instance.GetCommonDataDir());
                BELNOLIOCommonClasses.Helpers.ShellHelper.ShellExec(localpath);
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte hämta och öppna manual", ex);
                throw;
            }
        }

        /// <summary>
        /// Lists the Skickas folder once, uploads each file and only then moves it to Skickat. If
        /// an upload fails, files already sent have been moved, while the failing file and the rest
        /// stay in Skickas for the next call; the exception is logged at debug level and rethrown.
        /// Returns the number of files sent, or 0 for an empty folder.
        /// </summary>
        public static int SendToFTP()
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(AppFilesHelper.GetExportFolder(AppFilesHelper.ExportWorkFolders.Skickas));
                // FTP settings are read from Globals on every call, so changed settings apply to
                // the next send.
                var settings = new FtpPutSettings()
                {
                    Active = Globals.Instance.Settings.FTPActive,
                    Hostname = Globals.Instance.Settings.FTPHostname,
                    Password = Globals.Instance.Settings.FTPPassword,
                    PassiveMode = Globals.Instance.Settings.FTPPassiveMode,
                    Path = Globals.Instance.Settings.FTPPath,
                    Port = Globals.Instance.Settings.FTPPort,
                    Username = Globals.Instance.Settings.FTPUsername
                };
                var helper = new FtpPutHelper
                {
                    Settings = settings
                };
                foreach (var file in files)
                {
                    helper.PutFile(file);
                    AppFilesHelper.MoveToFolder(file, AppFilesHelper.ExportWorkFolders.Skickat);
                }
                return files.Length;
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug("Failed to Send to FTP", ex);
                throw;
            }
        }

        /// <summary>
        /// Points AppFilesHelper's work folder at the profile folder returned by Globals.
        /// </summary>
        internal static void Init()
        {
            AppFilesHelper.SetWorkFolder(Globals.GetProfileFolder());
        }

        public static string GetTheSecretKey()
        {
            return "SECRET_KEY_PLACEHOLDER";
        }

    }
}
