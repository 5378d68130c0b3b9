/*
 * Wraps an OleDbParameter for data binding. Name, value and DbType are read from and written to
 * the wrapped parameter. While Param is null, reads return defaults and writes are dropped. Name
 * and value changes raise PropertyChanged. DataType changes and assigning Param raise nothing.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class QueryParameter : INotifyPropertyChanged
    {
        public string ParamName
        {
            get
            {
                if (oleparam != null)
                    return oleparam.ParameterName;

                return string.Empty;
            }
            set
            {
                if (oleparam != null)
                {
                    oleparam.ParameterName = value;
                    FirepropertyChanged("ParamName");
                }
            }

        }
        public object ParamValue
        {
            get
            {
                if (oleparam != null)
                    return oleparam.Value;

                return null;
            }
            set
            {
                if (oleparam != null)
                {
                    oleparam.Value = value;
                    FirepropertyChanged("ParamValue");
                }
            }
        }

        /// <summary>
        /// DbType is exposed as an int to match integer-bound controls. Without a parameter the
        /// getter returns DbType.String's value. The setter casts any int without a range check.
        /// </summary>
        public int DataType
        {
            get
            {
                if (oleparam != null)
                    return (int)oleparam.DbType;

                return (int)System.Data.DbType.String;
            }
            set
            {
                if (oleparam != null)
                {
                    oleparam.DbType = (System.Data.DbType)value;
                }
            }
        }
        private OleDbParameter oleparam;
        /// <summary>
        /// Replacing the wrapped parameter does not notify bindings. Bound controls refresh only on
        /// a later name or value change.
        /// </summary>
        public OleDbParameter Param
        {
            get { return oleparam; }
            set { oleparam = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void FirepropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

}
