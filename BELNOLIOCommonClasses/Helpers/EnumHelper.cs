using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The enum's values with their descriptions, for example as the list of a ComboBox
        /// (Key is the value, Value the text).
        /// </summary>
        public static List<KeyValuePair<Enum, string>> ToList(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(e => new KeyValuePair<Enum, string>(e, GetDescription(e))).ToList();
        }

        /// <summary>The enum's values as integers with their descriptions.</summary>
        public static KeyValuePair<int, string>[] ToKeyValuePair(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(e => new KeyValuePair<int, string>(Convert.ToInt32(e), GetDescription(e))).ToArray();
        }

        /// <summary>The description in the property's Description attribute, else null.</summary>
        public static string GetDescription(PropertyInfo property)
        {
            return property.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        /// <summary>
        /// The description in the value's Description attribute, otherwise the name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            return AttributeHelper.GetAttribute<DescriptionAttribute>(value)?.Description ?? value.ToString();
        }
    }
}
