/*
 * Keeps every setting in one dictionary keyed by property name. Each property passes through Get
 * and Set, where CallerMemberName supplies that name. Set also raises PropertyChanged for the
 * name, and a property that was never set reads as the default of its type.
 * CompanySQLAuthModeAsInt is an integer view of CompanySQLAuthMode that XML serialization skips.
 */
using BELNOLIO.Adk;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace BELNOLIO.Settings
{
    /// <summary>
    /// Settings for the connection to Visma Administration. Each change is announced through
    /// PropertyChanged, so that bound controls read the value again.
    /// </summary>
    public class CommonBelnolioSettings : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            // The cast (T)v expects the stored value to be of the property's own type, which holds
            // as long as only Set with the same T writes under that name.
            return values.TryGetValue(name, out object v) ? (T)v : defaultValue;
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            // PropertyChanged is raised even when the value is unchanged.
            values[name] = value;
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The dictionary key is the property's own name, so renaming a property changes the key it
        /// stores under.
        /// </summary>
        public string ProgramPath { get => Get<string>(); set => Set(value); }
        public string CompanyPath { get => Get<string>(); set => Set(value); }
        public string CommonFiles { get => Get<string>(); set => Set(value); }
        public string CompanyUsername { get => Get<string>(); set => Set(value); }
        public string CompanyPassword { get => Get<string>(); set => Set(value); }
        public string CompanySQLUsername { get => Get<string>(); set => Set(value); }
        public string CompanySQLPassword { get => Get<string>(); set => Set(value); }
        public IntegrationSqlAuthModes CompanySQLAuthMode { get => Get<IntegrationSqlAuthModes>(); set => Set(value); }

        [XmlIgnore]
        public int? CompanySQLAuthModeAsInt
        {
            get => (int)CompanySQLAuthMode;
            // A null integer sets the mode to the enum's zero value.
            set => CompanySQLAuthMode = (IntegrationSqlAuthModes)value.GetValueOrDefault();
        }
    }
}
