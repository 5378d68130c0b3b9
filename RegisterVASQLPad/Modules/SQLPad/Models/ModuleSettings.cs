/*
 * Holds this module's user options as one shared instance that is persisted as XML. Settings
 * lazily creates that instance with constructor defaults. Save serializes it to the file named by
 * ModuleInfo. Load writes that file first if it does not exist, then deserializes it and replaces
 * the shared instance. Every property setter raises PropertyChanged so bound controls stay in
 * sync.
 */
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class ModuleSettings : INotifyPropertyChanged
    {
        private static ModuleSettings instance;

        /// <summary>
        /// XmlSerializer runs this constructor before applying stored elements. Any option missing
        /// from the file therefore keeps these defaults.
        /// </summary>
        public ModuleSettings()
        {
            OpenExcelAfterExport = true;
            Exclude_Rev_Col = true;
            HaltImportOnDataError = true;
            // This is the default account text. It is stored as a string, not a number.
            StockAdjustmentAccount = "4990";
            AdjustNegativeStockItems = false;
        }
        private bool openxlafterexport;
        private bool haltimpondataerr;
        private bool exclude_rev;
        private string stockadjustmentaccoount;
        private bool adjustnegitems;

        private void FirePropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        /// <summary>
        /// When the file is missing, Save writes the current Settings, which are defaults unless
        /// something assigned them earlier. The file is then read back. Anything bound to the
        /// previous instance keeps that old object.
        /// </summary>
        public static ModuleSettings Load()
        {
            if (!File.Exists(ModuleInfo.Instance.SettingsFileName))
            {
                Save();
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModuleSettings));
            using (TextReader textReader = new StreamReader(ModuleInfo.Instance.SettingsFileName))
            {
                instance = (ModuleSettings)xmlSerializer.Deserialize(textReader);
            }
            return instance;
        }
        /// <summary>
        /// Writes Settings, not this object, so the instance that is saved is always the shared
        /// one. If nothing has been loaded yet, that means a fresh default instance.
        /// </summary>
        public static void Save()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModuleSettings));
            using (TextWriter textWriter = new StreamWriter(ModuleInfo.Instance.SettingsFileName))
            {
                try
                {
                    xmlSerializer.Serialize(textWriter, ModuleSettings.Settings);
                }
                finally
                {
                    textWriter.Close();
                }
            }
        }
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

        public bool OpenExcelAfterExport
        {
            get => openxlafterexport;
            set
            {
                openxlafterexport = value;
                FirePropertyChanged("OpenExcelAfterExport");
            }
        }
        public bool Exclude_Rev_Col
        {
            get => exclude_rev;
            set
            {
                exclude_rev = value;
                FirePropertyChanged("Exclude_Rev_Col");
            }
        }

        public bool HaltImportOnDataError
        {
            get => haltimpondataerr;
            set
            {
                haltimpondataerr = value;
                FirePropertyChanged("HaltImportOnDataError");
            }
        }

        public string StockAdjustmentAccount
        {
            get => stockadjustmentaccoount;
            set
            {
                stockadjustmentaccoount = value;
                FirePropertyChanged("StockAdjustmentAccount");
            }
        }

        public bool AdjustNegativeStockItems
        {
            get => adjustnegitems;
            set
            {
                adjustnegitems = value;
                FirePropertyChanged("AdjustNegativeStockItems");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
