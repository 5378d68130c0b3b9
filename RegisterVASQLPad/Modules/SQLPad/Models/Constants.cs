/*
 * Holds two Swedish info texts, for reading stock back and for resetting stock.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class Constants
    {
        public const string INFO_ADJUSTING_STOCK = "återläsning av lager";
        public const string INFO_RESETTING_STOCK = "Nollställer lagret";
    }
}
