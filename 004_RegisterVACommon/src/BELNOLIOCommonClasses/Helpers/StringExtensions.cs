using System.Linq;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class StringExtensions
    {
        /// <summary>Bara bokstäverna och siffrorna i texten.</summary>
        public static string RemoveNonAlphaNumeric(this string text)
        {
            return new string((text ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
