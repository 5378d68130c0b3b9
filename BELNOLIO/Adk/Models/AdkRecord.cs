using AdkNet4Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BELNOLIO.Adk.Models
{
    /// <summary>
    /// The column in the company's database that a property of an ADK record holds. Without the
    /// attribute the column is the property's name in lower case.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AdkFieldAttribute : Attribute
    {
        public AdkFieldAttribute(string column)
        {
            Column = column;
        }

        public string Column { get; private set; }
    }

    /// <summary>
    /// A record in a register of Visma Administration through the ADK: the properties are written to
    /// the ADK buffer before each call and read from it after.
    /// </summary>
    public abstract class AdkRecord : IDisposable
    {
        static readonly Dictionary<Type, KeyValuePair<PropertyInfo, string>[]> fieldsByType = new Dictionary<Type, KeyValuePair<PropertyInfo, string>[]>();

        readonly int handle;

        protected AdkRecord(string table)
        {
            Table = table;
            handle = Api.AdkCreateData(table);
            if (handle <= 0)
            {
                Check(-handle);
            }
        }

        /// <summary>The register's table.</summary>
        public string Table { get; }

        /// <summary>The key column that MatchOnKeyField searches on.</summary>
        protected virtual string KeyColumn => null;

        /// <summary>The sort order (a value from one of the ADK's sort-order enums).</summary>
        public Enum AdkSortOrder
        {
            set { Check(Api.AdkSetSortOrder(handle, Convert.ToInt32(value))); }
        }

        KeyValuePair<PropertyInfo, string>[] Fields
        {
            get
            {
                var type = GetType();
                if (!fieldsByType.TryGetValue(type, out var fields))
                {
                    fields = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.DeclaringType != typeof(AdkRecord) && IsField(p.PropertyType))
                        .Select(p => new KeyValuePair<PropertyInfo, string>(p, p.GetCustomAttribute<AdkFieldAttribute>()?.Column ?? p.Name.ToLower()))
                        .ToArray();
                    fieldsByType[type] = fields;
                }
                return fields;
            }
        }

        static bool IsField(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t == typeof(string) || t == typeof(double) || t == typeof(int) || t == typeof(long) || t == typeof(bool) || t == typeof(DateTime);
        }

        /// <summary>The error code's text, which the diagnostics recognise.</summary>
        internal static string ErrorText(int rc)
        {
            return string.Format("Visma Integration felkod {0}: {1}", rc, Api.AdkGetErrorText(rc));
        }

        protected static void Check(int rc)
        {
            if (rc != 0)
            {
                throw new InvalidOperationException(ErrorText(rc));
            }
        }

        /// <summary>Writes the properties that have a value to the buffer.</summary>
        protected void WriteFields()
        {
            foreach (var f in Fields)
            {
                var value = f.Key.GetValue(this);
                if (value is string s)
                {
                    Check(Api.AdkSetStr(handle, f.Value, s));
                }
                else if (value is bool b)
                {
                    Check(Api.AdkSetBool(handle, f.Value, b));
                }
                else if (value is DateTime d)
                {
                    if (d != default(DateTime))
                    {
                        Check(Api.AdkSetDate(handle, f.Value, d));
                    }
                }
                else if (value != null)
                {
                    Check(Api.AdkSetDouble(handle, f.Value, Convert.ToDouble(value)));
                }
            }
        }

        /// <summary>Reads all properties from the buffer.</summary>
        protected void ReadFields()
        {
            foreach (var f in Fields)
            {
                var type = Nullable.GetUnderlyingType(f.Key.PropertyType) ?? f.Key.PropertyType;
                object value;
                if (type == typeof(string))
                {
                    Api.AdkGetStr(handle, f.Value, out string s);
                    value = s;
                }
                else if (type == typeof(bool))
                {
                    Api.AdkGetBool(handle, f.Value, out bool b);
                    value = b;
                }
                else if (type == typeof(DateTime))
                {
                    Api.AdkGetDate(handle, f.Value, out DateTime d);
                    value = d;
                }
                else
                {
                    Api.AdkGetDouble(handle, f.Value, out double d);
                    value = Convert.ChangeType(d, type);
                }
                f.Key.SetValue(this, value);
            }
        }

        protected void SetKey(string column, string value)
        {
            Check(Api.AdkSetStr(handle, column, value));
        }

        /// <summary>Looks up the record with the keys in the buffer and reads it in.</summary>
        protected bool Find()
        {
            if (Api.AdkFind(handle) != 0)
            {
                return false;
            }
            ReadFields();
            return true;
        }

        public bool MatchOnKeyField(string key)
        {
            SetKey(KeyColumn, key);
            return Find();
        }

        public bool AdkNavFirst()
        {
            if (Api.AdkFirst(handle) != 0)
            {
                return false;
            }
            ReadFields();
            return true;
        }

        public bool AdkNavNext(bool read = true)
        {
            if (Api.AdkNext(handle) != 0)
            {
                return false;
            }
            if (read)
            {
                ReadFields();
            }
            return true;
        }

        public void ResetStruct()
        {
            Api.AdkResetStruct(handle);
            ReadFields();
        }

        public virtual void AddRecord()
        {
            WriteFields();
            Check(Api.AdkAdd(handle));
            ReadFields();
        }

        public virtual void UpdateRecord()
        {
            WriteFields();
            Check(Api.AdkUpdate(handle));
        }

        /// <summary>Deletes the record with the keys in the buffer.</summary>
        public virtual void Delete()
        {
            WriteFields();
            Check(Api.AdkFind(handle));
            Check(Api.AdkDeleteRecord(handle));
        }

        /// <summary>Field number field of the register, as text.</summary>
        public string AsString(int field)
        {
            Api.AdkGetStr(handle, Api.AdkGetFieldNames(handle)[field], out string value);
            return value;
        }

        public void Dispose()
        {
            Api.AdkDeleteStruct(handle);
        }
    }
}
