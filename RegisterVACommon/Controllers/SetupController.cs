/*
 * Applies values from a setup.xml file in the current directory to the application's stored
 * settings. Setup loads the app config next to the running assembly and writes it back, keeping a
 * dated .old copy. It then reloads Properties.Settings, loads Globals, overwrites the connection
 * fields from the parsed setup, and saves Globals. Globals must be loaded before the setup values
 * are applied, so that fields the setup leaves empty keep their saved values.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml.XPath;
using BELNOLIO.Setup.Models;

namespace RegisterVACommon.Controllers
{
    public class SetupController
    {
        XDocument appconfigxmldata;
        public string AppConfigFilename { get; set; }
        /// <summary>
        /// Applies setup.xml to the saved settings and rewrites the app config file. Every failure
        /// is logged as an error and rethrown, so the caller can tell that setup failed.
        /// </summary>
        public static void Setup()
        {
            try
            {
                // The current directory is used here, while the config path below uses the
                // assembly's folder, and the two can differ. A missing file is logged as an error,
                // and Setup returns without changing anything.
                var filename = Path.Combine(Directory.GetCurrentDirectory(), "setup.xml");
                if (!File.Exists(filename))
                {
                    BELNOLIOCommonClasses.Logging.LogController.Log.Error("SetupValues file does not exist: " + filename);
                    return;
                }
                BELNOLIOCommonClasses.Logging.LogController.Log.Debug("Loading values from setup.");

                var setupconfig = LoadSetupConfig(filename);

                var sc = new SetupController();
                sc.AppConfigFilename = Path.Combine(GetExecutingFolder(), GetAppConfigName());
                sc.LoadAppConfig();
                // Nothing changes the loaded document in between, so this writes the same content
                // back and leaves the previous file as the .old backup.
                sc.SaveAppConfig();

                // Re-reads Properties.Settings from disk after the config has been rewritten.
                Properties.Settings.Default.Reload();

                RegisterVACommon.Globals.Instance.Load();

                sc.SetupVisma(setupconfig.VismaSetupConfig);

                RegisterVACommon.Globals.Instance.Save();

                BELNOLIOCommonClasses.Logging.LogController.Log.Debug("Stored settings success");
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Log.Error("Setup", ex);
                throw;
            }
        }

        public static string GetExecutingFolder()
        {
            // CodeBase is a file URI; LocalPath turns it into a file system path, and its
            // directory is returned.
            var u = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            return System.IO.Path.GetDirectoryName(u.LocalPath);
        }

        public static string GetAppConfigName()
        {
            return "ExcelConnect.exe.config";
        }

        /// <summary>
        /// Parse errors are logged at debug level and rethrown to Setup, which logs them again as
        /// errors.
        /// </summary>
        internal static SetupModel LoadSetupConfig(string filename)
        {
            try
            {
                var model = new SetupModel();
                var setupXml = XDocument.Load(filename);

                model.VismaSetupConfig = VismaSetupConfig.CreateFrom(setupXml);

                return model;
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Log.Debug("LoadSetupConfig", ex);
                throw;
            }
        }

        internal class SetupModel
        {
            public SetupModel()
            {
                VismaSetupConfig = null;
            }
            public VismaSetupConfig VismaSetupConfig { get; set; }
        }

        /// <summary>
        /// Sets the value attribute of the first param under the DefaultLog log4net appender that
        /// has a name attribute to the default log file name.
        /// </summary>
        private static void SetLogFile(XDocument doc)
        {
            var elements = doc.XPathSelectElements("//configuration/log4net/appender[@name='DefaultLog']/param");
            if (elements == null)
            {
                return;
            }

            foreach (var el in elements)
            {
                if (el.Attribute("name") != null)
                {
                    el.Attribute("value").Value = RegisterVACommon.Helpers.EnvironmentHelper.GetDefaultLogFilename();
                    return;
                }
            }
        }

        /// <summary>
        /// The document is first saved to the file named by FileResource, so a serialization
        /// failure stops before the original is moved. The backup name adds year, month and day
        /// digits and .old to the config path. An existing backup for the same day is deleted; if
        /// that delete fails it is only logged, and File.Move then throws because the target
        /// exists.
        /// </summary>
        private void SaveAppConfig()
        {
            using (var s = new BELNOLIOCommonClasses.Utils.FileResource())
            {
                this.appconfigxmldata.Save(s.Filename);
                var configBackupFile = AppConfigFilename + DateTime.Now.ToString("yyyyMMdd") + ".old";
                if (File.Exists(configBackupFile))
                {
                    try
                    {
                        File.Delete(configBackupFile);
                    }
                    catch (Exception e)
                    {
                        BELNOLIOCommonClasses.Logging.LogController.Log.Debug($"Failed to rename file {configBackupFile} to .old", e);
                    }
                }
                File.Move(AppConfigFilename, configBackupFile);
                this.appconfigxmldata.Save(AppConfigFilename);
            }
        }

        /// <summary>
        /// A load failure is logged at debug level and rethrown, so Setup stops before any file is
        /// written.
        /// </summary>
        private void LoadAppConfig()
        {
            try
            {
                appconfigxmldata = XDocument.Load(AppConfigFilename);
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Log.Debug($"Failed to load {AppConfigFilename}, please replace it, or re-install", e);
                throw;
            }
        }

        /// <summary>
        /// Paths and passwords overwrite saved values only when they have content: paths are
        /// skipped when null or empty, and passwords also when only whitespace. The integration
        /// user name, SQL auth mode and SQL user name are always overwritten, even with an empty
        /// value.
        /// </summary>
        private void SetupVisma(VismaSetupConfig vismaSetupConfig)
        {
            if (!string.IsNullOrEmpty(vismaSetupConfig.CompanyPath))
            {
                Globals.Instance.Settings.CompanyPath = vismaSetupConfig.CompanyPath;
            }

            if (!string.IsNullOrEmpty(vismaSetupConfig.VismaAdminInstallDir))
            {
                Globals.Instance.Settings.ProgramPath = vismaSetupConfig.VismaAdminInstallDir;
            }

            if (!string.IsNullOrEmpty(vismaSetupConfig.VismaAdminCommonFilesDir))
            {
                Globals.Instance.Settings.CommonFiles = vismaSetupConfig.VismaAdminCommonFilesDir;
            }

            Globals.Instance.Settings.CompanyUsername = vismaSetupConfig.IntegrationUsername;
            if (!string.IsNullOrWhiteSpace(vismaSetupConfig.IntegrationPassword))
            {
                Globals.Instance.Settings.CompanyPassword = vismaSetupConfig.IntegrationPassword;
            }

            Globals.Instance.Settings.CompanySQLAuthModeAsInt = vismaSetupConfig.SQLAuthMode;
            Globals.Instance.Settings.CompanySQLUsername = vismaSetupConfig.SQLUsername;

            if (!string.IsNullOrWhiteSpace(vismaSetupConfig.SQLPassword))
            {
                Globals.Instance.Settings.CompanySQLPassword = vismaSetupConfig.SQLPassword;
            }
        }
    }
}
