/*
 * Filter values with integer registry and column fields. An int never formats as empty, so
 * CreateFilterPropMappings always emits M1–M4 and ExcelColumn, even for 0.
 */
namespace RegisterVALauncher.Models
{
    public class UCFilterDialogUpdateItem
    {
        public int MainRegistry { get; set; }
        public int SubRegistry1 { get; set; }
        public int SubRegistry2 { get; set; }
        public int SubRegistry3 { get; set; }
        public string Sheet { get; set; }
        public string FixedValue { get; set; }
        public int Column { get; set; }
        public string ColumnTitle { get; set; }
    }
}
