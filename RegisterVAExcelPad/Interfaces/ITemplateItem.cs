/*
 * Defines a cloneable template entry: an Excel field with title, sheet, position and optional
 * fixed value, plus its column name and identifier.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.DataTypes;
using System;

namespace RegisterVAExcelPad.Interfaces
{
    public interface ITemplateItem : ICloneable 
    {
        Position Position { get; set; }
        ExcelFields ExcelField { get; set; }
        string Title { get; set; }
        string Sheet { get; set; }
        string FixedValue { get; set; }
        string GetColumnName();
        string GetIdentifier();
    }
}
