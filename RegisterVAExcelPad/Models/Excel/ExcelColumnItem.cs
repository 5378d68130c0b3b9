using RegisterVAExcelPad.DataTypes;
using RegisterVAExcelPad.Interfaces;

namespace RegisterVAExcelPad.Models.Excel
{
    /// <summary>
    /// Representation of a specific column in an Excel-file
    /// </summary>
    public class ExcelColumnItem : IExcelColumnItem
    {   
        /// <summary>
        ///  fetched ans set in creator method
        /// </summary>
        public ITemplateItem TemplateItem { get; set; }


        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem
        /// </summary>
        public string PreferredTitle { get; set; }

        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem
        /// </summary>
        public string PreferredSheet { get; set; }

        /// <summary>
        /// Active sheet on generated Excel.
        /// </summary>
        public string Sheet { get; set; }

        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem, can be changed later by calling SetPosition
        /// </summary>
        public Position Position { get; set; }

        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem
        /// </summary>
        public E.ExcelFields ExcelField { get; set; }

        /// <summary>
        /// Value is fetched in constructor from the TemplatesItem
        /// </summary>
        public string ColumnIdentifier { get; set; }


        /// <summary>
        /// Copies the name, title, identifier and preferred sheet from the template item. The
        /// position is only taken when the template item has one, so it may stay null until
        /// SetPosition is called.
        /// </summary>
        public ExcelColumnItem(ITemplateItem item, E.ExcelFields field, string sheet)
        {
            TemplateItem = item;
            ExcelField = field;
            ColumnName = item.GetColumnName();
            PreferredTitle = item.Title;
            ColumnIdentifier = item.GetIdentifier();
            PreferredSheet = item.Sheet;
            Sheet = sheet;

            if (item.Position != null)
            {
                Position = item.Position;
            }

        }

        /// <summary>
        /// Each column item covers exactly one Excel column.
        /// </summary>
        public int GetHeadersLength()
        {
            return 1; // tillr?ckligt l?ngt
        }

        /// <summary>
        /// Falls back to the column name when no title is set or the title is only whitespace.
        /// </summary>
        public string[] GetHeaders()
        {
            return new string[] { (string.IsNullOrWhiteSpace(this.PreferredTitle) ? this.ColumnName : this.PreferredTitle)};
        }

        /// <summary>
        /// Sheet lookup order is the preferred sheet, then the active sheet, then "data", so the
        /// result is never blank.
        /// </summary>
        public string GetSheet()
        {
            string sheet = PreferredSheet;
            if (string.IsNullOrWhiteSpace(sheet))
            {
                sheet = Sheet;
            }
            if (string.IsNullOrWhiteSpace(sheet))
            {
                sheet = "data";
            }

            return sheet;
        }

        

        /// <summary>
        /// The end is start plus width minus one. With start 5 and width 1, the position is 5 to 5.
        /// </summary>
        public Position SetPosition(int start)
        {
            var end = start + GetHeadersLength() - 1;
            Position = new Position(start, end);
            return Position;
        }

        public string GetColumnName()
        {
            return ColumnName;
        }

        public string GetIdentifier()
        {
            return ColumnIdentifier;
        }


        public override string ToString()
        {
            return ColumnName + " :: " + ColumnIdentifier; 
        }

      

    }
}
