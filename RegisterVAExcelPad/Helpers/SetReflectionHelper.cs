/*
 * Copies one named property value at a time from a source object onto a destination object by
 * reflection, choosing the conversion by the destination property's type. The constructor indexes
 * the public instance properties of both types by upper-cased name and loads the attributes of the
 * source type. SetValue resolves both properties, reads both current values and branches on the
 * destination type (string, DateTime, DateTime?, double, double?, int or bool). For doubles it
 * compares the value's decimal count with a limit taken from the source property's attribute,
 * rounds when the limit is exceeded and appends a warning to the caller's list. Any exception is
 * logged and reported as false.
 */
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace RegisterVAExcelPad.Helpers
{
    public class SetReflectionHelper
    {
        /// <summary>
        /// Attributes of the source type's properties, consulted only in the double branches to
        /// find the allowed number of decimals.
        /// </summary>
        private Dictionary<PropertyInfo, VismaAttribute> AttrDict { get; set; }
        /// <summary>
        /// Destination type's properties keyed by upper-cased name, which makes lookups
        /// case-insensitive.
        /// </summary>
        private Dictionary<string, PropertyInfo> AdkPropDict { get; set; }
        private Dictionary<string, PropertyInfo> PropDict { get; set; }

        public SetReflectionHelper(Type tsrc, Type tdst) 
        {
            
            // Grouping by upper-cased name keeps ToDictionary from throwing when two properties
            // differ only in case; the first property of each group is kept.
            PropDict = tsrc.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                                               .GroupBy(x => x.Name.ToUpper())
                                               .ToDictionary(x => x.Key, x => x.FirstOrDefault());


            AdkPropDict = tdst.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                                                .GroupBy(x => x.Name.ToUpper())
             .ToDictionary(x => x.Key, x => x.FirstOrDefault());

            AttrDict = ExcelPadAttributeHelper.VismaAttributesDict(tsrc);

        }



        /// <summary>
        /// Convenience overload with onlyIfDifferent set to true, so a value equal to the current
        /// one is not rewritten.
        /// </summary>
        public bool SetValue(object src, object dst, string propname, List<SaveToVismaResultsModelItem> l, string sourcePropName = "")
        {
            return SetValue(src, dst, propname, l, true, sourcePropName);
        }


        /// <summary>
        /// Returns true only when a write happened. It returns false for null objects, a blank
        /// name, an unknown property, a null source value, an unchanged value, an unsupported
        /// destination type or an exception. Rounding warnings are appended to l.
        /// </summary>
        public bool SetValue(object src, object dst, string propname, List<SaveToVismaResultsModelItem> l, bool onlyIfDifferent, string sourcePropName = "")
        {
            try
            {

                if (src == null || dst == null || string.IsNullOrEmpty(propname))
                {
                    return false;
                }

                var destProp = GetAdkProp(propname);
                // A non-blank sourcePropName lets the source property name differ from the
                // destination's. Otherwise both lookups use propname, so "Price" resolves to the
                // key "PRICE" on both sides.
                var sourceProp = GetLocalProp(!string.IsNullOrWhiteSpace(sourcePropName) ? sourcePropName : propname);
                var destType = destProp?.PropertyType;
                if (null == destProp || null == sourceProp)
                {
                    return false;
                }

                var sourceValue = sourceProp.GetValue(src);
                var destValue = destProp.GetValue(dst);

                // A null source value never clears the destination.
                if (sourceValue == null)
                {
                    return false;
                }


                bool hasSetValue = false;

                if (destType == typeof(string))
                {
                    var v = sourceValue.ToString();
                    var destVal = destValue?.ToString();

                    // An empty string is also skipped. The condition writes unconditionally when
                    // onlyIfDifferent is false, and otherwise only when the text differs by
                    // ordinal comparison.
                    if (!string.IsNullOrEmpty(v) && ((onlyIfDifferent && v != destVal) || !onlyIfDifferent))
                    {
                        ReflectionHelper.SetValueByReflection(dst, destProp, destType, v);
                        hasSetValue = true;
                    }
                }
                else if (destType == typeof(DateTime))
                {
                    // The as-cast gives null unless the source holds a DateTime, in which case
                    // nothing is written.
                    var v = sourceValue as DateTime?;
                    var destVal=(DateTime)destValue;
                    if (v.HasValue && ((onlyIfDifferent && v.Value != destVal) || !onlyIfDifferent))
                    {
                        var dt = v.Value;
                        ReflectionHelper.SetValueByReflection(dst, destProp, destType, dt);
                        hasSetValue = true;
                    }


                }
                else if (destType == typeof(DateTime?))
                {
                    var v = sourceValue as DateTime?;
                    var destVal = (DateTime?)destValue;
                    if (v.HasValue)
                    {
                        if ((onlyIfDifferent && v != destVal) || !onlyIfDifferent)
                        {
                            var dt = v.Value;
                            // The underlying non-nullable type is passed as the target type here,
                            // not DateTime?.
                            ReflectionHelper.SetValueByReflection(dst, destProp, typeof(DateTime), dt);
                            hasSetValue = true;
                        }
                    }

                }
                else if (destType == typeof(double))
                {
                    // The source must hold a boxed double. A float, decimal or int source unboxes
                    // to null through as double?, and nothing is written.
                    var v = sourceValue as double?;
                    var destVal = (double)destValue;
                    if (v.HasValue)
                    {
                        if ((onlyIfDifferent && v != destVal) || !onlyIfDifferent)
                        {


                            var d = v.Value;
                            // Rounding applies only when the source property carries an attribute;
                            // without one the value is written as is.
                            if (AttrDict.TryGetValue(sourceProp, out var attr))
                            {
                                // Converting to decimal exposes the value's scale. bits[3] stores
                                // it in bits 16–23, which is byte 2 on little-endian platforms.
                                // For example, 1.2345 gives a scale of 4.
                                int[] bits = Decimal.GetBits((decimal)v.Value);

                                var numDecimals = BitConverter.GetBytes(bits[3])[2];

                                // The limit is nullable. When it is null and Special is not set,
                                // the lifted comparison below is false and no rounding happens.
                                var maxDec = attr.NumDecimals;

                                // Special properties take their limit from settings instead: 4
                                // when Price4Decimals is true, otherwise 2.
                                if (attr.Special.GetValueOrDefault(false))
                                {
                                    maxDec = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;
                                }

                                // With 1.2345 and a limit of 2, 4 > 2 holds, so the value is
                                // rounded to 1.23 and a warning is recorded.
                                if (numDecimals > maxDec)
                                {
                                    // avrunda!
                                    d = Math.Round(v.Value, maxDec.Value);

                                    // The warning carries the found and allowed decimal counts,
                                    // the source object's text, the property name and the
                                    // unrounded value. The rounded value is still written.
                                    l.Add(new SaveToVismaResultsModelItem($"Antal decimaler från fil: {numDecimals}. Max antal tillåtna: {maxDec.Value}. " + $@"Avrundar för artikel: {src.ToString()}, egenskap " + propname,
                                            E.MessageType.WARNING,
                                            RegisterVACommon.E.ExcelPadRegistrys.ArticleFeatureValueOut_Base,
                                                                    src.ToString(), sourceValue));


                                }
                            }


                            // Writes d, which is the rounded value or the original.
                            ReflectionHelper.SetValueByReflection(dst, destProp, destType, d);
                            hasSetValue = true;
                        }
                    }
                }
                else if (destType == typeof(double?))
                {
                    var v = sourceValue as double?;
                    var destVal=(double?)destValue;
                    if (v.HasValue)
                    {
                        // The lifted comparison treats a null destination as different from any
                        // value, so it is always filled.
                        if ((onlyIfDifferent && v != destVal) || !onlyIfDifferent)
                        {

                            var d = v.Value;
                            if (AttrDict.TryGetValue(sourceProp, out var attr))
                            {
                                int[] bits = Decimal.GetBits((decimal)v.Value);

                                var numDecimals = BitConverter.GetBytes(bits[3])[2];

                                var maxDec = attr.NumDecimals;

                                if (attr.Special.GetValueOrDefault(false))
                                {
                                    maxDec = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;
                                }

                                if (numDecimals > maxDec)
                                {
                                    // avrunda!
                                    d = Math.Round(v.Value, maxDec.Value);
                                    l.Add(new SaveToVismaResultsModelItem($"Antal decimaler från fil: {numDecimals}. Max antal tillåtna: {maxDec.Value}. " + $@"Avrundar för artikel: {src.ToString()}, egenskap " + propname,
                                            E.MessageType.WARNING,
                                            RegisterVACommon.E.ExcelPadRegistrys.ArticleFeatureValueOut_Base, src.ToString(),
                                                                    sourceValue));



                                }
                            }

                            // Same decimal check as the double branch; the non-nullable double
                            // type is passed as the target.
                            ReflectionHelper.SetValueByReflection(dst, destProp, typeof(double), d);
                            hasSetValue = true;
                        }
                    }
                }
                else if (destType == typeof(int))
                {
                    // Only a boxed int source is accepted. A long or double source makes v null,
                    // and nothing is written.
                    var v = sourceValue as int?;
                    var destVal=(int)destValue;
                    if (v.HasValue)
                    {
                        if ((onlyIfDifferent && v != destVal) || !onlyIfDifferent)
                        {
                            ReflectionHelper.SetValueByReflection(dst, destProp, destType, v.Value);
                            hasSetValue = true;
                        }

                    }
                }
                else if (destType == typeof(bool))
                {
                    // Only a boxed bool source is accepted; anything else writes nothing.
                    var v = sourceValue as bool?;
                    var destVal=(bool)destValue;
                    if (v.HasValue)
                    { if ((onlyIfDifferent && v != destVal) || !onlyIfDifferent)
                        {
                            ReflectionHelper.SetValueByReflection(dst, destProp, destType, v.Value);
                            hasSetValue = true;
                        }

                    }
                }

                // Destination types not listed above, such as decimal or enums, fall through and
                // return false.
                return hasSetValue;
            }
            catch (Exception ex)
            {
                // The exception is logged, and the caller sees false, the same result as "nothing
                // changed".
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug("Kunde inte reflektera data för property " + propname, ex);
                return false;
            }

        }

        /// <summary>
        /// Case-insensitive lookup of a destination property; returns null for an unknown name.
        /// </summary>
        private PropertyInfo GetAdkProp(string propname) 
        {
            if (AdkPropDict.TryGetValue(propname.ToUpper(), out var v))
            {
                return v;
            }
            return null;
            
        }

        /// <summary>
        /// Case-insensitive lookup of a source property, by sourcePropName or by propname; returns
        /// null when absent.
        /// </summary>
        private PropertyInfo GetLocalProp(string propname)
        {
            
            if (PropDict.TryGetValue(propname.ToUpper(), out var v))
            {
                return v;
            }

            return null;
        }

    }
}
