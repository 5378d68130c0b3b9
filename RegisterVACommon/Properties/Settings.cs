using System.Configuration;

namespace RegisterVACommon.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>Below this many articles the export reads all articles in sequence instead of looking up each one.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public int ThresholdStrategy => (int)this["ThresholdStrategy"];

        /// <summary>From this many articles on, the export of customer price lists computes no customer prices.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("5000")]
        public int PriceListMaxItemCount => (int)this["PriceListMaxItemCount"];
    }
}
