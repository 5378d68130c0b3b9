using System.Collections.Generic;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class DictionaryHelper
    {
        /// <summary>The value for the key, or the default value when the key is missing.</summary>
        public static TValue Get<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }
}
