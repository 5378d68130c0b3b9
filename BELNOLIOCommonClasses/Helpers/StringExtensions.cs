using System.Linq;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class StringExtensions
    {
        /// <summary>Only the letters and digits of the text.</summary>
        public static string RemoveNonAlphaNumeric(this string text)
        {
            return new string((text ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
