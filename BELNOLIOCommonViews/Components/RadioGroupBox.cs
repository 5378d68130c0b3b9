using BELNOLIOCommonClasses.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BELNOLIOCommonViews.Components
{
    /// <summary>
    /// A GroupBox with a radio button for each value of the enum given as DataSource (a Type).
    /// Selected is the chosen value as an integer and can be bound both ways.
    /// </summary>
    public class RadioGroupBox : GroupBox
    {
        private object dataSource;
        private int selected;

        public event EventHandler SelectedChanged;

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Controls.Clear();
                if (!(value is Type enumType) || !enumType.IsEnum)
                {
                    return;
                }
                // Values with several names get one button; its text is the description of the first name.
                var top = 18;
                foreach (var v in Enum.GetValues(enumType).Cast<Enum>().GroupBy(Convert.ToInt32))
                {
                    var rb = new RadioButton { Text = v.First().GetDescription(), Tag = v.Key, AutoSize = true, Left = 10, Top = top };
                    rb.CheckedChanged += RadioButton_CheckedChanged;
                    Controls.Add(rb);
                    top += 22;
                }
                Selected = selected;
            }
        }

        [Bindable(true, BindingDirection.TwoWay)]
        public int Selected
        {
            get => selected;
            set
            {
                selected = value;
                foreach (var rb in Controls.OfType<RadioButton>())
                {
                    rb.Checked = (int)rb.Tag == value;
                }
            }
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var rb = (RadioButton)sender;
            if (rb.Checked && (int)rb.Tag != selected)
            {
                selected = (int)rb.Tag;
                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
