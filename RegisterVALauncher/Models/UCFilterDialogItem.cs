/*
 * Filter dialog values held as strings. CreateFilterPropMappings maps each non-empty one to a key
 * and throws for any property without a case.
 */
namespace RegisterVALauncher.Models
{
    public class UCFilterDialogItem
    {
        public string MainRegistry { get; set; }
        public string SubRegistry1 { get; set; }
        public string SubRegistry2 { get; set; }
        public string SubRegistry3 { get; set; }
        public string Sheet { get; set; }
        public string FixedValue { get; set; }
        public string Column { get; set; }
        public string ColumnTitle { get; set; }
    }
}
