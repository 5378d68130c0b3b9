/*
 * Filters a string down to only its letters or only its digits, by char.IsLetter and char.IsDigit;
 * null gives an empty string.
 */
using System.Linq;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class NumericStringHelper
    {
        public static string AlphaOnly(string s)
        {
            return new string((s ?? string.Empty).Where(char.IsLetter).ToArray());
        }

        public static string NumbersOnly(string s)
        {
            return new string((s ?? string.Empty).Where(char.IsDigit).ToArray());
        }
    }
}
