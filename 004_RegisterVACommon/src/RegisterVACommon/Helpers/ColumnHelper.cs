using RegisterVACommon.DataTypes;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVACommon.Helpers
{
    public static class ColumnHelper
    {
        /// <summary>De count första kolumnnumren (från 1) som ingen mappning redan använder.</summary>
        public static int[] GetNextCols(MappingSettingItem[] existing, int count)
        {
            var used = new HashSet<int>(existing.Where(x => x.ExcelColumn.HasValue).Select(x => x.ExcelColumn.Value));
            var cols = new List<int>();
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
