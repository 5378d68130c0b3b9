using RegisterVAExcelPad.Interfaces;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RegisterVAExcelPad.Models.Excel.Templates
{
    /// <summary>
    /// Holds the names and order of Excel-columns when exporting products 
    /// </summary>
    public class ExportTemplate
    {
        /// <summary>
        /// The Excelcolumn collection
        /// </summary>
        public List<ITemplateItem> Items { get; set; }


        /// <summary>
        /// Starts with an empty list so that items can be added without a null check.
        /// </summary>
        public ExportTemplate()
        {
            Items = new List<ITemplateItem>();
        }
    }
}
