using System;
using System.Linq;
using System.Reflection;

namespace BELNOLIOCommonClasses.Helpers
{
    public static class AttributeHelper
    {
        /// <summary>Värdets attribut av typen T, eller null.</summary>
        public static T GetAttribute<T>(Enum value) where T : Attribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<T>();
        }
    }
}
