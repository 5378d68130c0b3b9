/*
 * Maps barcode type enum values to display names and back. BarcodeDict is the source table, and
 * BarcodeDictName is its inverse, built once from it when the class is initialized. Lookups in
 * either direction return null when nothing matches.
 */
using RegisterVAExcelPad.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Helpers
{
    public static class BarcodeHelper
    {
        public static Dictionary<BarcodeTypes, string> BarcodeDict { get; set; } = new Dictionary<BarcodeTypes, string>
        {
            { BarcodeTypes.CODE128, "Code 128" },
            { BarcodeTypes.CODE39, "Code 39" },
            { BarcodeTypes.EAN_13, "EAN 13" },
            { BarcodeTypes.EAN_8, "EAN 8" },
            { BarcodeTypes.EMPTY, "" },
            { BarcodeTypes.INTERLEAVED_2_5, "Interleaved 2/5" },
            { BarcodeTypes.UPC_A, "UPC-A" },
            { BarcodeTypes.UPC_E, "UPC-E" },
            { BarcodeTypes.US_POSTNET, "US Postnet" }
        };

        /// <summary>
        /// Built from BarcodeDict during static initialization, so it must be declared after it.
        /// Later reassigning BarcodeDict does not update this map. Display names must be distinct,
        /// or ToDictionary throws while the class is initialized.
        /// </summary>
        public static Dictionary<string, BarcodeTypes> BarcodeDictName { get; set; } = BarcodeDict.ToDictionary(x => x.Value, x => x.Key);

        internal static BarcodeTypes? GetByName(string key)
        {
            // Matching uses the default case-sensitive string comparer. A null key throws
            // ArgumentNullException from TryGetValue.
            return BarcodeDictName.TryGetValue(key, out var val) ? val : (BarcodeTypes?)null;
        }

        internal static string GetByKey(this double d)
        {
            try
            {
                // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. NaN or
                // out-of-range values throw OverflowException, which is turned into null here.
                return GetByKey(Convert.ToInt32(d));
            }
            catch { return null; }
        }
        internal static string GetByKey(this int v)
        {
            // Any int casts to the enum without error, so an unmapped number simply returns null.
            return BarcodeDict.TryGetValue((BarcodeTypes)v, out var val) ? val : null;
        }
    }
}
