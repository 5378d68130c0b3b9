/*
 * A group box that presents its radio buttons as one integer-valued choice. Each radio button's
 * Tag holds an integer. When a button becomes checked, its Tag is stored as the selected value and
 * both change events fire. Setting SelectedDataType works the other way: it checks the button
 * whose Tag matches. The Bindable attribute and the SelectedDataTypeChanged event let WinForms
 * data binding push changes both ways.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class DataTypeRadioGroupBox : GroupBox, INotifyPropertyChanged
    {
        [Bindable(true, BindingDirection.TwoWay)]
        [Browsable(false)]
        public int SelectedDataType
        {
            get
            {
                return GetSelectedType();
            }
            set
            {
                SetTypeAsSelected(value);
                FirepropertyChanged("SelectedDataType");
            }
        }
        private int _selected = 0;
        private int GetSelectedType()
        {
            return _selected;
        }
        /// <summary>
        /// Tags are parsed as integers and compared. For example, a value of 16 checks the first
        /// button tagged "16". If no Tag matches, nothing is checked and the stored value stays as
        /// it was.
        /// </summary>
        private void SetTypeAsSelected(int newValue)
        {
            int test = Convert.ToInt32(DbType.String);
            int newval = Convert.ToInt32(newValue);

            var rbtn = this.Controls.OfType<RadioButton>()
                .FirstOrDefault(rb => rb.Tag != null && Int32.TryParse(rb.Tag.ToString(), out test) && test == newval);

            if (rbtn != null)
            {
                rbtn.Checked = true;
                this.FirepropertyChanged("SelectedDataType");
                _selected = test;
            }

        }
        /// <summary>
        /// Every radio button added to this box gets the handler. Buttons placed elsewhere do not
        /// report.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            RadioButton rb = e.Control as RadioButton;
            if (rb != null)
                rb.CheckedChanged += radioButton_CheckedChanged;
        }

        void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            var tmpvalue = 0;
            // Unchecking a button is ignored, and so are buttons without an integer Tag. Only the
            // newly checked button updates the value.
            if (rb.Checked && rb.Tag != null && Int32.TryParse(rb.Tag.ToString(), out tmpvalue))
            {
                _selected = tmpvalue;
                this.FirepropertyChanged("SelectedDataType");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// WinForms binding watches the "&lt;Property&gt;Changed" event, so raising it here pushes
        /// the new value to the bound source.
        /// </summary>
        public event EventHandler SelectedDataTypeChanged;
        private void FirepropertyChanged(string propName)
        {
            SelectedDataTypeChanged?.Invoke(this, EventArgs.Empty);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
