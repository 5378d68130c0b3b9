using RegisterVACommon.E;
using System;
using System.Linq;

namespace RegisterVAExcelPad.Attributes
{
    /// <summary>
    /// Attributes that use for Export Template for the data annotation
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ExcelAnnotation : Attribute
    {
        public string ExcelName { get; set; }
        public bool Complex { get; set; }
        /// <summary>
        /// complexType defaults to false, so a plain column needs only its Excel name.
        /// </summary>
        public ExcelAnnotation(string excelName, bool complexType = false)
        {
            ExcelName = excelName;
            Complex = complexType;
        }
    }
}
