/*
 * Marks mapping settings as selected when one of their properties matches a filter regex.
 * CreateTreeLookup builds one lookup per level of the export article tree (levels 1–4) and one for
 * Excel columns. CreateFilterPropMappings turns filter dialog property names into the mapping
 * property names used as filter keys (M1–M4, ExcelColumn, ExcelSheet, ExcelFixedValue, Title).
 * SelectItemsByFilter takes such keys paired with regexes and reads each key's property from every
 * item by reflection. For M1–M4 and ExcelColumn it matches the regex against the names the lookups
 * give for the stored number, not against the number itself, so the lookups must be built before
 * selecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.DataTypes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Mappings;
using RegisterVALauncher.Models;

namespace RegisterVALauncher.Helpers
{
    public class UCMappingsHelper
    {
        /// <summary>
        /// Each filter key must be a public property name of MappingSettingItem, since GetProperty
        /// returns null for unknown names and GetValue is then called on it. Items are only ever
        /// set to selected, never cleared. The count is of matching item and key pairs, so an item
        /// matched by two filters adds 2.
        /// </summary>
        internal static int SelectItemsByFilter(Dictionary<string, Regex> propvalsearch, ILookup<int, MappingsTreeNode> m1l, ILookup<int, MappingsTreeNode> m2l, ILookup<int, MappingsTreeNode> m3l, ILookup<int, MappingsTreeNode> m4l, ILookup<int, string> coll, MappingSettingItem[] ds)
        {
            int markedItems = 0;
            foreach (var item in ds)
            {
                foreach (var kvp in propvalsearch)
                {
                    // A null or empty property value skips this filter for the item, so the item
                    // can't match on it.
                    var value = item.GetType().GetProperty(kvp.Key).GetValue(item, null)?.ToString();
                    if (!string.IsNullOrEmpty(value))
                    {
                        var regVals = new List<string>();
                        try
                        {
                            // For tree levels and columns the stored value is an int key that the
                            // lookup turns into every node or column name with that key. For
                            // example, M2 = "12" yields the Value of each level-2 node keyed 12. A
                            // missing key yields no candidates, so the item does not match. A
                            // non-numeric value makes Convert.ToInt32 throw FormatException.
                            switch(kvp.Key)
                            {
                                case "M1":
                                    regVals.AddRange(m1l[Convert.ToInt32(value)]?.Select(x => x.Value.ToString()));
                                    break;
                                case "M2":
                                    regVals.AddRange(m2l[Convert.ToInt32(value)]?.Select(x => x.Value.ToString()));
                                    break;
                                case "M3":
                                    regVals.AddRange(m3l[Convert.ToInt32(value)]?.Select(x => x.Value.ToString()));
                                    break;
                                case "M4":
                                    regVals.AddRange(m4l[Convert.ToInt32(value)]?.Select(x => x.Value.ToString()));
                                    break;
                                case "ExcelColumn":
                                    regVals.AddRange(coll[Convert.ToInt32(value)]?.Select(x => x));
                                    break;
                                // Any other property is matched on its own string form.
                                default:
                                    regVals.Add(value);
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // The failure is logged at debug level and rethrown, so one bad value
                            // stops the whole selection.
                            LogController.Instance.ItemDebug("Kunde konvertera int till sträng vid register och filtrering", e);
                            throw;
                        }

                        var filterRegex = kvp.Value;
                        foreach (var regVal in regVals)
                        {
                            // The first matching candidate selects the item and ends the candidate
                            // loop for this key only.
                            if (filterRegex.IsMatch(regVal))
                            {
                                item.Selected = true;
                                markedItems++;
                                break;
                            }
                        }
                    }
                }
            }

            return markedItems;
        }
        
        /// <summary>
        /// Root.Children is level 1, and each further SelectMany goes one level deeper, so m4l
        /// holds the fourth level. ILookup is used because the same key can occur under different
        /// parents at one level; every node with that key is kept.
        /// </summary>
        internal static void CreateTreeLookup(out ILookup<int, MappingsTreeNode> m1l, out ILookup<int, MappingsTreeNode> m2l, out ILookup<int, MappingsTreeNode> m3l, out ILookup<int, MappingsTreeNode> m4l, out ILookup<int, string> coll)
        {
            var fullTreeRoot = TreeMappingsHelper.ExportArticlesInstance.Tree.Root.Children;
            m1l = fullTreeRoot.ToLookup(x => x.Key);
            m2l = fullTreeRoot.SelectMany(x => x.Children).ToLookup(x => x.Key);
            m3l = fullTreeRoot.SelectMany(x => x.Children).SelectMany(x => x.Children).ToLookup(x => x.Key);
            m4l = fullTreeRoot.SelectMany(x => x.Children).SelectMany(x => x.Children).SelectMany(x => x.Children).ToLookup(x => x.Key);
            // Only keys produced by ExcelColumns(250) resolve. Any other column number gives no
            // candidates and never matches.
            coll = ExcelMappingHelper.ExcelColumns(250).ToLookup(x => x.Key, x => x.Value);
        }
        
        /// <summary>
        /// Each public instance property whose string form is non-empty is added under its mapping
        /// key. A property without a case throws NotImplementedException, so a new property on
        /// UCFilterDialogUpdateItem needs a case here. A null item gives an empty map.
        /// </summary>
        internal static Dictionary<string, string> CreateFilterPropMappings(UCFilterDialogUpdateItem ucitem)
        {
            if (ucitem == null) return new Dictionary<string, string>();

            var propertyLookUp = new Dictionary<string, string>();
            foreach (var prop in ucitem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var value = prop.GetValue(ucitem)?.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    switch (prop.Name)
                    {
                        case "Column":
                            propertyLookUp.Add("ExcelColumn", value);
                            break;
                        case "MainRegistry":
                            propertyLookUp.Add("M1", value);
                            break;
                        case "SubRegistry1":
                            propertyLookUp.Add("M2", value);
                            break;
                        case "SubRegistry2":
                            propertyLookUp.Add("M3", value);
                            break;
                        case "SubRegistry3":
                            propertyLookUp.Add("M4", value);
                            break;
                        case "Sheet":
                            propertyLookUp.Add("ExcelSheet", value);
                            break;
                        case "FixedValue":
                            propertyLookUp.Add("ExcelFixedValue", value);
                            break;
                        case "ColumnTitle":
                            propertyLookUp.Add("Title", value);
                            break;
                        default:
                            throw new NotImplementedException("Filter inte implementerad för typ: " + prop.Name);
                    }
                }
            }

            return propertyLookUp;
        }
        
        /// <summary>
        /// Same mapping as the overload above. Here every property is a string, so properties that
        /// are null or empty are left out of the map.
        /// </summary>
        internal static Dictionary<string, string> CreateFilterPropMappings(UCFilterDialogItem ucitem)
        {
            if (ucitem == null) return new Dictionary<string, string>();

            var propertyLookUp = new Dictionary<string, string>();
            foreach (var prop in ucitem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var value = prop.GetValue(ucitem)?.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    switch (prop.Name)
                    {
                        case "Column":
                            propertyLookUp.Add("ExcelColumn", value);
                            break;
                        case "MainRegistry":
                            propertyLookUp.Add("M1", value);
                            break;
                        case "SubRegistry1":
                            propertyLookUp.Add("M2", value);
                            break;
                        case "SubRegistry2":
                            propertyLookUp.Add("M3", value);
                            break;
                        case "SubRegistry3":
                            propertyLookUp.Add("M4", value);
                            break;
                        case "Sheet":
                            propertyLookUp.Add("ExcelSheet", value);
                            break;
                        case "FixedValue":
                            propertyLookUp.Add("ExcelFixedValue", value);
                            break;
                        case "ColumnTitle":
                            propertyLookUp.Add("Title", value);
                            break;
                        default:
                            throw new NotImplementedException("Filter inte implementerad för typ: " + prop.Name);
                    }
                }
            }

            return propertyLookUp;
        }
    }
}
