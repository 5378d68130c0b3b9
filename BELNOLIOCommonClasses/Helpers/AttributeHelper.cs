using System;
using System.Linq;
using System.Reflection;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class AttributeHelper
    {
        /// <summary>The value's attribute of type T, or null.</summary>
        public static T GetAttribute<T>(Enum value) where T : Attribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<T>();
        }
    }
}
