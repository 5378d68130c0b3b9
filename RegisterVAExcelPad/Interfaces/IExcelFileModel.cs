/*
 * Loads a data model from CSV or an Excel sheet, saves it to Excel, and supplies default fields
 * and template rules.
 */
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Interfaces
{
    public interface IExcelFileModel
    {
        void LoadFromCSV(string path, string[] separators);      
        void LoadFromExcel(string path, string sheet, bool isPurchasePrices);
        void SaveToExcel(string path);
        ExcelFields[] GetDefaults();
        TemplateBuildingRules[] GetTemplateBuildingRules();
    }
}
