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
        /// Uppräkningens värden med sina beskrivningar, till exempel som lista i en ComboBox
        /// (Key är värdet, Value texten).
        /// </summary>
        public static List<KeyValuePair<Enum, string>> ToList(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(e => new KeyValuePair<Enum, string>(e, GetDescription(e))).ToList();
        }

        /// <summary>Uppräkningens värden som heltal med sina beskrivningar.</summary>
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
        /// Beskrivningen i värdets Description-attribut, annars namnet.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            return AttributeHelper.GetAttribute<DescriptionAttribute>(value)?.Description ?? value.ToString();
        }
    }
}
