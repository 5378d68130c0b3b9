/*
 * Turns values into display strings and parses strings back into nullable numbers, booleans and
 * dates. GetFormattedValue checks the boxed runtime type and hands off to the matching
 * ToFormattedString overload, so doubles get three decimals and booleans become "SANT" or
 * "FALSKT". Each ConvertTo method returns null for null or unparsable input instead of throwing.
 * ConvertToBoolean also accepts "SANT" and "FALSKT", so a formatted boolean can be read back.
 */
using System;

namespace RegisterVAExcelPad.Helpers
{
    public static class DataTypeHelper
    {
        public static String GetFormattedValue(this object o)
        {
            if (o == null)
                return null;

            if (o is double)
                return ((double)o).ToFormattedString();
            if (o is double?)
                return ((double)(o as double?)).ToFormattedString();

            if (o is int)
                return ((int)o).ToFormattedString();
            if (o is int?)
                return ((int)(o as int?)).ToFormattedString();

            if (o is bool)
                return ((bool)o).ToFormattedString();
            if (o is bool?)
                return ((bool)(o as bool?)).ToFormattedString();

            return o.ToString();
        }

        public static String ToFormattedString(this double d)
        {
            try
            {
                // The "0.000" format always gives exactly three decimals with rounding, so 2.5
                // gives "2.500" and 1.23456 gives "1.235". The decimal separator follows the
                // current culture.
                return d.ToString("0.000");
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static String ToFormattedString(this bool d)
        {
            try
            {
                return d ? "SANT" : "FALSKT";
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static String ToFormattedString(this int d)
        {
            try
            {
                return Convert.ToString(d);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool? ConvertToBoolean(this String s)
        {
            if (null == s)
                return null;

            try
            {
                // Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding
                // whitespace. Any other text throws and falls through to the word check below.
                return Convert.ToBoolean(s);
            }
            catch (Exception)
            {
                /* in the case of bool */
                try
                {
                    // ToUpper makes the check case-insensitive, so "sant" gives true. Text such as
                    // "1" matches neither word and ends as null.
                    var istrue = (s.ToUpper() == "SANT" || s.ToUpper() == "TRUE");
                    var isfalse = (s.ToUpper() == "FALSKT" || s.ToUpper() == "FALSE");

                    if (istrue)
                        return true;
                    else if (isfalse)
                        return false;
                }
                catch (Exception)
                {

                }

                return null;
            }
        }

        public static int? ConvertToInt(this String s)
        {
            if (null == s)
                return null;

            try
            {
                // Parsing uses the current culture. Overflowing text such as "3000000000" and
                // non-integers such as "1.5" both throw, so the result is null.
                return Convert.ToInt32(s);
            }
            catch (Exception)
            {
                return null;

            }
        }

        public static long? ConvertToLong(this String s)
        {
            if (null == s)
                return null;

            try
            {
                return Convert.ToInt64(s);
            }
            catch (Exception)
            {
                return null;

            }
        }

        public static double? ConvertToDouble(this String s)
        {
            if (null == s)
                return null;

            try
            {
                // The current culture decides the decimal separator, so "1,5" and "1.5" can parse
                // differently on different machines. An empty string throws here and gives null.
                return Convert.ToDouble(s);
            }
            catch (Exception)
            {
                return null;

            }
        }

        public static DateTime? ConvertToDateTime(this String s)
        {
            if (null == s)
                return null;

            try
            {
                // The accepted date formats depend on the current culture, and any text that fails
                // to parse gives null.
                return Convert.ToDateTime(s);
            }
            catch (Exception)
            {
                return null;

            }
        }



    }
}
