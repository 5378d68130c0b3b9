using System;

namespace RegisterVAExcelPad.Attributes
{
    /// <summary>
    /// Kolumnrubriken i Excel för ett ExcelFields-värde, dess plats bland standardfälten (Order),
    /// om rubriken byggs från ett mönster (Dynamic) och vilken licensnivå fältet hör till (Version,
    /// 0 = alla licenser).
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
