using System;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    /// <summary>
    /// Counts and duration of an import into the SQL result.
    /// </summary>
    public class ImportDataResult
    {
        public int RowsInSource { get; set; }
        public int RowsUpdated { get; set; }
        public int RowsAdded { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
