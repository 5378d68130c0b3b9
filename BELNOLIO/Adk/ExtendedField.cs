using System;

namespace BELNOLIO.Adk
{
    /// <summary>A free field (extfalt) in a register.</summary>
    public class ExtendedField
    {
        public int Id { get; set; }
        public string ReportFieldName { get; set; }
        public string ReportFullFieldName { get; set; }
        public Type DataType { get; set; }
    }
}
