/*
 * Describes an export column tied directly to one ExcelFields value, so its name comes from that
 * enum member and not from extra keys. The column name is read from the member's
 * ExcelFieldNameAttribute, and the identifier is the member's name. ExcelColumnItem takes both,
 * along with Title, Sheet and Position, when it builds a column.
 */
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.DataTypes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using System.Xml.Serialization;

namespace RegisterVAExcelPad.Models.Excel.Templates
{ 

    /// <summary>
    /// Representing STATIC Excel-columns for the export, having the same name.
    /// Cells completed for each row depending on row data 
    /// </summary>
    public class StaticExportTemplateItem : ITemplateItem, System.ICloneable
    {


        public Position Position { get; set; }


        public E.ExcelFields ExcelField { get; set; }

        public string Title { get; set; }

        public string Sheet { get; set; }

        public string FixedValue { get; set; }

        public StaticExportTemplateItem(Position pos, E.ExcelFields field)
        {
            this.Position = pos;
            ExcelField = field;
        }
        public StaticExportTemplateItem(int pos, E.ExcelFields field) 
        {
            // An integer position becomes a one-column span, (pos, pos).
            this.Position = new Position(pos, pos);
            ExcelField = field;
        }
        public StaticExportTemplateItem(E.ExcelFields field)
        {            
            ExcelField = field;
        }
        public StaticExportTemplateItem() { }
        /// <summary>
        /// Reads ExcelName from the attribute on the current ExcelField. Any exception during the
        /// lookup or while reading the attribute is logged, and the method returns null instead.
        /// ExcelColumnItem then stores null as ColumnName, and a blank Title would make that null
        /// the header.
        /// </summary>
        public string GetColumnName() {
            try
            {
                ExcelFieldNameAttribute att = ExcelEnumHelper.GetAttribute<ExcelFieldNameAttribute>(ExcelField);
                return att.ExcelName;
            }
            catch (System.Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(string.Format("Kunde inte hämta ut kolumnamn från {0}", ExcelField), ex);
                return null;
            }
        }

        public string GetIdentifier()
        {
            // Returns the enum member's name, so every item with the same ExcelField has the same
            // identifier.
            return ExcelField.ToString();
        }

        /// <summary>
        /// Position, ExcelField, Title, Sheet and FixedValue are copied to the clone.
        /// </summary>
        public object Clone()
        {
            return new StaticExportTemplateItem
            {
                Position = this.Position,
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue
            };
        }
    }
 
}
