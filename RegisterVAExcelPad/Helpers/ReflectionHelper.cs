/*
 * Copies values onto an object by matching public property names, taking them either from the
 * columns of a DataRow or from another object's properties. Each value is converted with
 * Convert.ChangeType to the property's type after any Nullable wrapper is removed, so a cell
 * holding "12" can fill an int? property. The two ReflectObject loops log per-property failures at
 * debug level and carry on, while the SetValueByReflection overloads throw. A static flag limits
 * the column/property count message to the first mismatch.
 */
using BELNOLIOCommonClasses.Logging;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace RegisterVAExcelPad.Helpers
{
    public static class ReflectionHelper
    {

        /// <summary>
        /// This flag is shared by all calls and types. Once it is cleared after the first mismatch,
        /// nothing sets it back.
        /// </summary>
        private static bool shouldwarn = true;

        public static void ReflectObject(this object dstobj, DataRow row)
        {
            var properties = dstobj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            var colrows = row.Table.Columns.Count;
            var dtos = properties.Count();

            // A count mismatch is only logged. Properties without a matching column are skipped
            // later in SetValueByReflection.
            if (colrows != dtos && shouldwarn)
            {
                LogController.Instance.ItemDebug($"Antalet kolumner ({colrows}) och antalet properties ({dtos}) stämmer inte överens");
                shouldwarn = false;
            }

            foreach (var prop in properties)
            {
                try
                {
                    dstobj.SetValueByReflection(prop, row);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug($"Unable to reflect property {prop.Name}", ex);
                }
            }
        }

        public static void SetValueByReflection(this object dstobj, PropertyInfo dstprop, DataRow row, String col = null, Type forceType = null)
        {
            // Without an explicit column name, the property name is used as the column name.
            // DataColumnCollection.Contains matches column names without regard to case.
            col = col ?? dstprop.Name;

            String localval;
            Type targetType;
            try
            {
                if (row.Table.Columns.Contains(col))
                {
                    // A DBNull cell or a missing column leaves the property's current value
                    // unchanged instead of clearing it.
                    if (System.DBNull.Value == row[col] || null == row[col])
                        return;
                    // The cell is turned into trimmed text first, so non-string cells go through
                    // their culture-dependent string form before conversion.
                    localval = row[col].ToString().Trim();
                }
                else
                    return;


            }
            catch (Exception ex)
            {
                throw new Exception($"Not able to derive value as string", ex);
            }

            targetType = forceType;
            if (null == targetType)
            {
                try
                {
                    targetType = dstprop.PropertyType;
                }
                catch
                {


                }
            }

            if (null == targetType)
                throw new Exception(string.Format("Not able to derive the type {0}, {1}", dstprop.Name, dstobj));

            // An int? target becomes int, because Convert.ChangeType cannot convert to a Nullable
            // type. "42" then yields 42.
            if (Nullable.GetUnderlyingType(targetType) != null)
                targetType = Nullable.GetUnderlyingType(targetType);

            // An empty trimmed string converted to a numeric type throws a FormatException.
            // ReflectObject catches and logs it for the property.
            dstprop.SetValue(dstobj, Convert.ChangeType(localval, targetType), null);
        }

        public static void SetValueByReflection(this object dstobj, Object inputval, PropertyInfo prop)
        {
            if (null == dstobj || null == inputval || null == prop)
                throw new Exception(String.Format("Unable to set value by reflection. Type {0:s}, Property {1:s}", dstobj?.GetType().ToString(), prop?.Name));

            /* set the val */
            var dt = prop.PropertyType;
            if (Nullable.GetUnderlyingType(dt) != null)
                dt = Nullable.GetUnderlyingType(dt);


            // Read-only properties are skipped without error here, unlike the null checks above,
            // which throw.
            if (null != prop.SetMethod)
                prop.SetValue(dstobj, Convert.ChangeType(inputval, dt), null);
        }

        /// <summary>
        /// Unlike the overload above, this one converts to the type the caller passes without
        /// removing any Nullable wrapper. So proptype must be a type that ChangeType can target.
        /// </summary>
        public static void SetValueByReflection(this object dstobj, PropertyInfo prop, Type proptype, object inputval)
        {
            if (null == dstobj || null == inputval || null == prop)
                throw new Exception(String.Format("Unable to set value by reflection. Type {0:s}, Property {1:s}", dstobj?.GetType().ToString(), prop?.Name));

            /* set the val */
            if (null != prop.SetMethod)
                prop.SetValue(dstobj, Convert.ChangeType(inputval, proptype), null);
        }

        public static void ReflectObject(this object srcobj, object dstobj)
        {
            var properties = srcobj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var prop in properties)
            {
                // Properties named "AdkStruct" are never copied.
                if (prop.Name == "AdkStruct")
                    continue;
                try
                {
                    var val = prop.GetValue(srcobj, null);
                    // Null source values are skipped, so they never overwrite values already on
                    // the destination.
                    if (null == val)
                        continue;
                    // The lookup uses the exact name on the destination's runtime type. A missing
                    // property, or one without a public setter, is skipped.
                    var targetobj = dstobj.GetType().GetProperty(prop.Name);
                    if (null == targetobj)
                        continue;
                    if (null != targetobj.GetSetMethod())
                        SetValueByReflection(dstobj, val, targetobj);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug($"Unable to set value by reflection", ex);
                }
            }
        }

    }
}
