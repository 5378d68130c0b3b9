/*
 * Reflection helpers that pull ExcelAnnotation and VismaAttribute instances off model properties
 * and enum members. VismaAttributesDict gathers the Visma attribute of each property of a type.
 * AttributesToList collects one attribute type across all members of an enum, keyed by the
 * upper-cased member name that GetStaticIdentifier also produces.
 */
using RegisterVAExcelPad.Attributes;
using System;
using System.Collections.Generic;

namespace RegisterVAExcelPad.Helpers
{
    public static class ExcelPadAttributeHelper
    {
        /// <summary>
        /// Get annotations from an model property
        /// </summary>
        public static ExcelAnnotation GetExcelAnnotation(this System.Reflection.PropertyInfo prop)
        {
            // Inherited attributes are included, and the first matching one wins; null means the
            // property has none.
            foreach (var attr in prop.GetCustomAttributes(true))
            {
                if (attr is ExcelAnnotation)
                {
                    return (ExcelAnnotation)attr;
                }
            }
            return null;
        }

        public static VismaAttribute GetVismaAttribute(this System.Reflection.PropertyInfo prop)
        {
            foreach (var attr in prop.GetCustomAttributes(true))
            {
                if (attr is VismaAttribute)
                {
                    return (VismaAttribute)attr;
                }
            }
            return null;
        }

        /// <summary>
        /// Members without the attribute are skipped, and the order follows Enum.GetValues. Keys
        /// are upper-cased names, so a member named PurchasePrices becomes PURCHASEPRICES, matching
        /// GetStaticIdentifier.
        /// </summary>
        internal static KeyValuePair<string, T>[] AttributesToList<T>(this Type etype) where T : Attribute
        {
            var annolist = new List<KeyValuePair<string, T>>();

            foreach (var excelmodel in Enum.GetValues(etype))
            {
                var anno = ((Enum)excelmodel).GetAttribute<T>();
                if (anno != null)
                {
                    annolist.Add(new KeyValuePair<string, T>(excelmodel.ToString().ToUpper(), anno));
                }
            }

            return annolist.ToArray();
        }

        internal static string GetStaticIdentifier(this Enum enumval)
        {
            return enumval.ToString().ToUpper();
        }

        public static Dictionary<System.Reflection.PropertyInfo, VismaAttribute> VismaAttributesDict(this Type t)
        {
            var res_dict = new Dictionary<System.Reflection.PropertyInfo, VismaAttribute>();

            // Covers public instance properties, including inherited ones. Properties without a
            // VismaAttribute are left out of the result.
            var props = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            foreach (var prop in props)
            {
                var attr = prop.GetVismaAttribute();
                if (attr != null && !res_dict.ContainsKey(prop))
                {
                    res_dict.Add(prop, attr);
                }
            }

            return res_dict;
        }
    }
}
