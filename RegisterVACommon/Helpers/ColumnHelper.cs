/*
 * Finds free spreadsheet column numbers for new mappings by skipping every column an existing
 * mapping already holds; mappings without a column are ignored.
 */
using RegisterVACommon.DataTypes;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVACommon.Helpers
{
    public static class ColumnHelper
    {
        /// <summary>The first count column numbers (from 1) that no mapping uses yet.</summary>
        public static int[] GetNextCols(MappingSettingItem[] existing, int count)
        {
            var used = new HashSet<int>(existing.Where(x => x.ExcelColumn.HasValue).Select(x => x.ExcelColumn.Value));
            var cols = new List<int>();
            // With columns 1 and 3 in use and count 2, the loop skips 1 and 3 and returns 2 and 4;
            // with count 0 it returns an empty array.
            for (int c = 1; cols.Count < count; c++)
            {
                if (!used.Contains(c))
                {
                    cols.Add(c);
                }
            }
            return cols.ToArray();
        }
    }
}
