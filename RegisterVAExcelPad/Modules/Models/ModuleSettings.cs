using System.IO;
using System.Xml.Serialization;

namespace RegisterVAExcelPad.Modules.Models
{
    /// <summary>
    /// The module's own settings, saved as XML in ModuleInfo.Instance.SettingsFileName.
    /// ExcelConnect's other settings are in Globals.Instance.Settings.
    /// </summary>
    public class ModuleSettings
    {
        private static ModuleSettings instance;

        public static ModuleSettings Settings
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModuleSettings();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the file; if there is none, the current settings are written first.
        /// </summary>
        public static ModuleSettings Load()
        {
            if (!File.Exists(ModuleInfo.Instance.SettingsFileName))
            {
                Save();
            }
            using (TextReader reader = new StreamReader(ModuleInfo.Instance.SettingsFileName))
            {
                instance = (ModuleSettings)new XmlSerializer(typeof(ModuleSettings)).Deserialize(reader);
            }
            return instance;
        }

        public static void Save()
        {
            using (TextWriter writer = new StreamWriter(ModuleInfo.Instance.SettingsFileName))
            {
                new XmlSerializer(typeof(ModuleSettings)).Serialize(writer, Settings);
            }
        }
    }
}
