using System;

namespace BELNOLIO.Adk
{
    /// <summary>Ett fritt fält (extfalt) i ett register.</summary>
    public class ExtendedField
    {
        public int Id { get; set; }
        public string ReportFieldName { get; set; }
        public string ReportFullFieldName { get; set; }
        public Type DataType { get; set; }
    }
}
