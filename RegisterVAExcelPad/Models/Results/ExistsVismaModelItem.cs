/*
 * Holds one existence-check result for display in a data-bound grid. Each settable property raises
 * PropertyChanged with its own name. Component-model attributes hide the raw fields, so only the
 * message and the registry's description appear as columns, titled by their DisplayName.
 */
using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;


namespace RegisterVAExcelPad.Models.Results
{
    public class ExistsVismaModelItem : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private string errormsg;
        private ExcelPadRegistrys regi;
        private string key;
        private object val;
        private E.ExistenceType existenceType;

        [System.ComponentModel.DisplayName("Fel")]
        public string Message
        {
            get
            {
                return this.errormsg;
            }
            set
            {
                this.errormsg = value;
                this.FirePropertyChanged("Message");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ExcelPadRegistrys Registry
        {
            get
            {
                return this.regi;
            }
            set
            {
                this.regi = value;
                this.FirePropertyChanged("Registry");
            }
        }

        /// <summary>
        /// Computed from the registry enum on every read through EnumHelper.GetDescription; it has
        /// no setter and no change event of its own.
        /// </summary>
        [System.ComponentModel.DisplayName("Register")]
        public string RegistryDisplay
        {
            get
            {
                return EnumHelper.GetDescription(this.regi);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
                this.FirePropertyChanged("Key");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public object Value
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
                this.FirePropertyChanged("Value");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public E.ExistenceType ExistenceType
        {
            get
            {
                return this.existenceType;
            }
            set
            {
                this.existenceType = value;
                this.FirePropertyChanged("ExistenceType");
            }
        }

        /// <summary>
        /// Values go through the setters, which raise PropertyChanged before any handler can be
        /// attached; key is the exception and is written straight to the field.
        /// </summary>
        public ExistsVismaModelItem(string msg, E.ExistenceType e, ExcelPadRegistrys r, string key, object item)
        {
            this.Message = msg;
            this.Value = item;
            this.ExistenceType = e;
            this.Registry = r;
            this.key = key;
        }

        /// <summary>
        /// The name passed must match a property name exactly, or a bound control will not refresh
        /// that value.
        /// </summary>
        public void FirePropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }
    }
}
