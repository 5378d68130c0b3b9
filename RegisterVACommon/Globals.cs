using BELNOLIO.License;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace RegisterVACommon
{
    /// <summary>
    /// The program's shared state: the settings and the folders they are saved in.
    /// </summary>
    public class Globals
    {
        static Globals instance;

        public static Globals Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Globals();
                }
                return instance;
            }
        }

        public StdAppSettings Settings { get; } = new StdAppSettings();

        public event EventHandler SettingsLoaded;

        public bool AdministratorMode { get; private set; }

        public Profile CurrentProfile { get; set; }

        public List<MappingSettingItem> ExportArticlesMappings { get; set; } = new List<MappingSettingItem>();

        public List<MappingSettingItem> ExportPricelistsMappings { get; set; } = new List<MappingSettingItem>();

        public List<PricelistSetting> PricelistSettings { get; set; } = new List<PricelistSetting>();

        /// <summary>The licence for import and export; it grants no feature.</summary>
        public static ProductLicense GetExcelImExportLicense()
        {
            return new ProductLicense();
        }

        /// <summary>The workbook with the column mappings (old name, new name) for the imports.</summary>
        public string GetMappingFile()
        {
            return Path.Combine(GetProfileFolder(), "mappningar.xlsx");
        }

        /// <summary>The file in the profile folder where a list of export mappings is saved.</summary>
        public static string GetExportMappingsFile(string name)
        {
            return Path.Combine(GetProfileFolder(), name + ".xml");
        }

        static string PricelistSettingsFile
        {
            get { return Path.Combine(GetProfileFolder(), "Prislistor.xml"); }
        }

        static string SettingsFile
        {
            get { return Path.Combine(GetProfileFolder(), "settings.xml"); }
        }

        /// <summary>
        /// Reads the settings from the profile folder; without a file the current ones are kept.
        /// </summary>
        public void Load()
        {
            var settingsFile = SettingsFile;
            if (File.Exists(settingsFile))
            {
                using (var s = File.OpenRead(settingsFile))
                {
                    // The values are copied into the same object, so that bindings and subscribers to
                    // PropertyChanged follow along.
                    var loaded = (StdAppSettings)new XmlSerializer(typeof(StdAppSettings)).Deserialize(s);
                    foreach (var p in typeof(StdAppSettings).GetProperties().Where(p => p.CanWrite && p.GetCustomAttribute<XmlIgnoreAttribute>() == null))
                    {
                        p.SetValue(Settings, p.GetValue(loaded));
                    }
                }
            }

            // The export mappings and the price lists' settings have their own files.
            var articlesMappingsFile = GetExportMappingsFile(nameof(ExportArticlesMappings));
            if (File.Exists(articlesMappingsFile))
            {
                ExportArticlesMappings = MappingSettingItem.DeserializeFromXML(articlesMappingsFile);
            }
            var pricelistsMappingsFile = GetExportMappingsFile(nameof(ExportPricelistsMappings));
            if (File.Exists(pricelistsMappingsFile))
            {
                ExportPricelistsMappings = MappingSettingItem.DeserializeFromXML(pricelistsMappingsFile);
            }
            var pricelistSettingsFile = PricelistSettingsFile;
            if (File.Exists(pricelistSettingsFile))
            {
                PricelistSettings = PricelistSetting.DeserializeFromXML(pricelistSettingsFile);
            }

            SettingsLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Save()
        {
            using (var s = File.Create(SettingsFile))
            {
                new XmlSerializer(typeof(StdAppSettings)).Serialize(s, Settings);
            }
            PricelistSetting.SerializeToXML(PricelistSettings, PricelistSettingsFile);
        }

        public string GetCommonDataDir()
        {
            return CreateFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BELNOLIO", "Common"));
        }

        public static string GetProfileFolder()
        {
            return CreateFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BELNOLIO", "ExcelConnect"));
        }

        internal static string CreateFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A value from appSettings in the program's config file. Without the key the answer is null if
        /// allowMissing, otherwise an error.
        /// </summary>
        public static string GetHardWiredSetting(string key, bool allowMissing)
        {
            var value = ConfigurationManager.AppSettings[key];
            if (value == null && !allowMissing)
            {
                LogController.Log.Error("Saknar inställning " + key);
                throw new ConfigurationErrorsException("Saknar inställning " + key);
            }
            return value;
        }
    }
}
