/*
 * Holds one spreadsheet row as a bag of named values and converts them on the way in and out. The
 * ExpandoObject in Src is read and written through its dictionary view, and keys are stored and
 * looked up upper-cased. SetValue keeps only a few runtime types and rounds doubles before the
 * private Append stores them. Append keeps the first value written for a key. Each getter turns
 * the stored value into text and hands it to DataTypeHelper for the typed conversion, giving null
 * for a missing key or a stored null.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace RegisterVAExcelPad.Models.Excel.ExcelItems
{
    public class ExcelDataItem
    {
        public int? RowNr
        {
            get;
            set;
        }

        /// <summary>
        /// Set to an ExpandoObject by the constructor; Dict relies on it implementing
        /// IDictionary&lt;string, object&gt;, and with any other object Dict is null and every
        /// getter and Append throw a NullReferenceException.
        /// </summary>
        public object Src
        {
            get;
            set;
        }

        /// <summary>
        /// A live view of Src, not a copy: adding through it adds a member to the ExpandoObject
        /// itself.
        /// </summary>
        public IDictionary<string, object> Dict
        {
            get
            {
                return Src as IDictionary<string, object>;
            }
        }

        public static Dictionary<string, VismaAttribute> ExcelAttributeDict
        {
            get;
            private set;
        }

        public ExcelDataItem()
        {
            Src = new ExpandoObject();          
        }


        #region getters

        /// <summary>
        /// The enum overloads use the member's name, upper-cased, as the key, so a value set
        /// through SetValue(E.ExcelFields, ...) reads back here only if GetStaticIdentifier yields
        /// the same name apart from case.
        /// </summary>
        internal string GetValueAsString(E.ExcelFields field)
        {
            return GetValueAsString(field.ToString().ToUpper());
        }

        internal double? GetValueAsDouble(E.ExcelFields field)
        {
            return GetValueAsDouble(field.ToString().ToUpper());
        }

        internal bool? GetValueAsBoolean(E.ExcelFields field)
        {
            return GetValueAsBoolean(field.ToString().ToUpper());
        }

        internal int? GetValueAsInt(E.ExcelFields field)
        {
            return GetValueAsInt(field.ToString().ToUpper());
        }

        internal long? GetValueAsLong(E.ExcelFields field)
        {
            return GetValueAsLong(field.ToString().ToUpper());
        }

        internal DateTime? GetValueAsDateTime(E.ExcelFields field)
        {
           return GetValueAsDateTime(field.ToString().ToUpper());
        }

        /// <summary>
        /// Returns null for a null or empty identifier, an absent key or a stored null, and
        /// otherwise the stored value's ToString, which for a double follows the current culture's
        /// number format.
        /// </summary>
        internal string GetValueAsString(string identifier)
        {
            if (String.IsNullOrEmpty(identifier))
            {
                return null;
            }
            object val;
            // Lookups upper-case the key, matching the upper-cased keys that Append stores.
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return val.ToString();
            }
            return null;
        }

        /// <summary>
        /// The identifier must be non-null, since ToUpper is called on it unchecked; this holds for
        /// all the typed getters below. The stored value is passed as text even when it was stored
        /// as a double.
        /// </summary>
        internal double? GetValueAsDouble(string identifier)
        {
            object val;
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return DataTypeHelper.ConvertToDouble(val.ToString());
            }
            return null;
        }

        internal int? GetValueAsInt(string identifier)
        {
            object val;
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return DataTypeHelper.ConvertToInt(val.ToString());
            }
            return null;
        }

        internal long? GetValueAsLong(string identifier)
        {
            object val;
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return DataTypeHelper.ConvertToLong(val.ToString());
            }
            return null;
        }

        internal bool? GetValueAsBoolean(string identifier)
        {
            object val;
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return DataTypeHelper.ConvertToBoolean(val.ToString());
            }
            return null;
        }

        internal DateTime? GetValueAsDateTime(string identifier)
        {
            object val;
            if (Dict.TryGetValue(identifier.ToUpper(), out val))
            {
                if (val == null)
                {
                    return null;
                }
                return DataTypeHelper.ConvertToDateTime( val.ToString());
            }
            return null;
        }
        #endregion

        public void SetValue(RegisterVACommon.E.ExcelFields e, object val)
        {
            SetValue(e.GetStaticIdentifier(), val);
        }
        
        /// <summary>
        /// Stores val only when its runtime type is string, double, bool or int; null and every
        /// other type, such as long or DateTime, are dropped without notice. Doubles are rounded
        /// with Math.Round to numdecimals places, or to four when none are given: 3.14159 becomes
        /// 3.1416, or 3.14 with numdecimals 2. numdecimals must lie between 0 and 15, the range
        /// Math.Round accepts.
        /// </summary>
        internal void SetValue(string key, object val, int? numdecimals = null)
        {
            if (val == null) { return; }
            Type valtype = val.GetType();
            Type underlying = Nullable.GetUnderlyingType(val.GetType());
            if (underlying != null)
            {
                valtype = underlying;
            }
            if (valtype == typeof(string))
            {
                Append(key, val.ToString());
            }
            else if (valtype == typeof(double))
            {
                if (numdecimals.HasValue)
                {
                    var v = Math.Round(Convert.ToDouble(val), numdecimals.Value);
                    Append(key, v);
                }
                else
                {
                    var v = Math.Round(Convert.ToDouble(val), 4);
                    Append(key, v);
                }
            }
            else if (valtype == typeof(bool))
            {
                bool b;
                if (bool.TryParse(val.ToString(), out b))
                {
                    Append(key, b);
                }
            }
            else if (valtype == typeof(int))
            {
                int d;
                if (int.TryParse(val.ToString(), out d))
                {
                    Append(key, d);

                }
            }
        }

        /// <summary>
        /// "name" and "NAME" count as one key, and a key that is already present keeps its old
        /// value, so the first SetValue for a key wins.
        /// </summary>
        private void Append(string identifier, object v)
        {
            identifier = identifier.ToUpper();
            if (!Dict.ContainsKey(identifier))
            {
                Dict.Add(identifier, v);
            }
        }
    }
}
