using System;

namespace RegisterVAExcelPad.Attributes
{
    /// <summary>
    /// The Excel column header of an ExcelFields value, its place among the standard fields (Order),
    /// whether the header is built from a pattern (Dynamic) and which licence level the field belongs to
    /// (Version, 0 = all licences).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExcelFieldNameAttribute : Attribute
    {
        public string ExcelName { get; set; }
        public int? Order { get; set; }
        public bool? Dynamic { get; set; }
        public int? Version { get; set; }

        public ExcelFieldNameAttribute(string excelName, int order = 0, bool dynamic = false, int version = 0)
        {
            ExcelName = excelName;
            Order = order > 0 ? order : (int?)null;
            Dynamic = dynamic;
            Version = version;
        }
    }
}
