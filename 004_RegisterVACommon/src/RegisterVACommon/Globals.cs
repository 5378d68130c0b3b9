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
    /// Programmets gemensamma tillstånd: inställningarna och mapparna de sparas i.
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

        /// <summary>Licensen för import och export; den ger ingen funktion.</summary>
        public static ProductLicense GetExcelImExportLicense()
        {
            return new ProductLicense();
        }

        /// <summary>Arbetsboken med kolumnmappningarna (gammalt namn, nytt namn) för importerna.</summary>
        public string GetMappingFile()
        {
            return Path.Combine(GetProfileFolder(), "mappningar.xlsx");
        }

        /// <summary>Filen i profilmappen där en lista med exportmappningar sparas.</summary>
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
        /// Läser inställningarna från profilmappen; utan fil behålls de som finns.
        /// </summary>
        public void Load()
        {
            var settingsFile = SettingsFile;
            if (File.Exists(settingsFile))
            {
                using (var s = File.OpenRead(settingsFile))
                {
                    // Värdena förs över till samma objekt, så att bindningar och prenumeranter på
                    // PropertyChanged följer med.
                    var loaded = (StdAppSettings)new XmlSerializer(typeof(StdAppSettings)).Deserialize(s);
                    foreach (var p in typeof(StdAppSettings).GetProperties().Where(p => p.CanWrite && p.GetCustomAttribute<XmlIgnoreAttribute>() == null))
                    {
                        p.SetValue(Settings, p.GetValue(loaded));
                    }
                }
            }

            // Exportmappningarna och prislistornas inställningar har egna filer.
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
        /// Värde ur appSettings i programmets config-fil. Saknas nyckeln blir svaret null om
        /// allowMissing, annars ett fel.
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
