using System.Configuration;

namespace RegisterVACommon.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>Under så många artiklar läser exporten alla artiklar i följd i stället för att söka var och en.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public int ThresholdStrategy => (int)this["ThresholdStrategy"];

        /// <summary>Från så många artiklar räknas inga kundpriser i exporten av kundprislistor.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("5000")]
        public int PriceListMaxItemCount => (int)this["PriceListMaxItemCount"];
    }
}
