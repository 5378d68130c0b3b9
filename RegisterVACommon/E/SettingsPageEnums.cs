using System.ComponentModel;

namespace RegisterVACommon.E
{
    /// <summary>The register that the customer-price export's search value applies to (PricelistsExportDefFilterReg).</summary>
    public enum ExcelPadPricelistSearchRegistry
    {
        [Description("Kundnummer")] CustomerNo = 0,
    }

    /// <summary>How the discount agreements' rows are imported (DiscountUpdateMode).</summary>
    public enum ExcelPadDiscountRowModes
    {
        [Description("Uppdatera raderna i filen")] UPDATE = 0,
        [Description("Ersätt avtalets rader")] REPLACE = 1,
    }
}
