/*
 * Reads the ExcelFieldNameAttribute placed on enum members by reflection. It returns the attribute
 * itself, its ExcelName, or a sort order that falls back to a computed value when no Order is set.
 */
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Linq;

using RegisterVACommon.E;

namespace RegisterVAExcelPad.Helpers
{
    public static class ExcelEnumHelper
    {
        public static ExcelFieldNameAttribute GetExcelFieldNameAttribute(this Enum enumVal)
        {
            return enumVal.GetAttribute<ExcelFieldNameAttribute>();
        }

        /// <summary>
        /// The value must be a named member of its enum; otherwise GetMember returns an empty array
        /// and indexing it throws. Inherited attributes are not searched, and the first match is
        /// returned.
        /// </summary>
        internal static T GetAttribute<T>(this Enum enumVal) where T : Attribute
        {
            var memberInfo = enumVal.GetType().GetMember(enumVal.ToString());

            object[] attributes = memberInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0)
                ? (T)attributes[0]
                : null;
        }

        public static string GetExcelFieldNameAttributeExcelName(this Enum enumVal)
        {
            // Requires the member to carry the attribute, since a null result is dereferenced
            // directly.
            return enumVal.GetAttribute<ExcelFieldNameAttribute>().ExcelName;
        }

        public static int GetExcelFieldOrder(this Enum enumVal)
        {
            // if no order was defined, use a constant order derived from the enum value
            return enumVal.GetAttribute<ExcelFieldNameAttribute>().Order ?? 10000 + (enumVal.GetHashCode());
        }

    }
}
