using System.ComponentModel;

namespace RegisterVACommon.E
{
    /// <summary>Registret som kundprisexportens sökvärde gäller (PricelistsExportDefFilterReg).</summary>
    public enum ExcelPadPricelistSearchRegistry
    {
        [Description("Kundnummer")] CustomerNo = 0,
    }

    /// <summary>Hur rabattavtalens rader importeras (DiscountUpdateMode).</summary>
    public enum ExcelPadDiscountRowModes
    {
        [Description("Uppdatera raderna i filen")] UPDATE = 0,
        [Description("Ersätt avtalets rader")] REPLACE = 1,
    }
}
