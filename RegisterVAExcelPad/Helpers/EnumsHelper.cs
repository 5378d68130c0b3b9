/*
 * Lists the E.ExcelFields members whose names start with the given subtype followed by an
 * underscore, leaving out members whose field-name attribute marks them as dynamic.
 * ExcelEnumHelper reads that attribute for each member, and any exception it raises reaches the
 * caller unchanged.
 */
using System;
using BELNOLIOCommonClasses.Logging;
using System.Linq;
using System.Collections.Generic;

namespace RegisterVAExcelPad.Helpers
{
    public class EnumsHelper
    {
        public static List<E.ExcelFields> GetExcelFields(String subtype = null)
        {
            // Only the enum name is uppercased, so subtype must already be uppercase to match.
            // With a null subtype the required prefix is just "_".
            var allextags = Enum.GetValues(typeof(E.ExcelFields)).Cast<E.ExcelFields>().Where(x => x.ToString().ToUpper().StartsWith(subtype + "_")).ToArray();
            var retval = new List<E.ExcelFields>();
            foreach (var ext in allextags)
            {
                try
                {
                    var dyn = ExcelEnumHelper.GetExcelFieldNameAttribute(ext).Dynamic;
                    // A null Dynamic flag counts as not dynamic, so such members are kept.
                    var isdynamic = dyn ?? false;
                    if (isdynamic)
                        continue;
                    retval.Add(ext);
                }
                catch(Exception)
                {
                    throw;
                }
            }

            return retval;
        }

    }
}
