/*
 * Describes one Excel column tied to a template item: identifier, headers, Excel field, column
 * name with preferred title, sheet with preferred sheet, and a position that SetPosition builds
 * from a start index.
 */
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Interfaces
{
    public interface IExcelColumnItem
    {
        ITemplateItem TemplateItem { get; set; }
        string ColumnIdentifier { get; set; }
        string[] GetHeaders();
        int GetHeadersLength();        
        RegisterVAExcelPad.DataTypes.Position Position { get; set; }       
        RegisterVAExcelPad.DataTypes.Position SetPosition(int start);      
        ExcelFields ExcelField { get; set; }
        string GetIdentifier();
        string GetColumnName();

        string ColumnName { get; set; }
        string PreferredTitle { get; set; }
        string GetSheet();
        string Sheet { get; set; }
        string PreferredSheet { get; set; }
    }
}
