/*
 * Edits one MappingSettingItem as a single row. Four cascading combo boxes pick a path through a
 * mappings tree, and other controls set an Excel column, sheet, title, fixed value and selection
 * flag. The DataSource setter puts the item into the BindingSource and hooks the first combo. Load
 * then fills the first level and the Excel column list and binds every control two-way to the
 * item. Picking a node at one level fills the next level with that node's children, down to the
 * fourth. The delete button raises OnDeleteItemHandler with the item's Guid so the owner can act
 * on it.
 */
using RegisterVACommon.DataTypes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Mappings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    public partial class UCMappingItem : UserControl
    {
        MappingSettingItem datasource;
        /// <summary>
        /// Raised only by the delete button, with this control and the item's Guid; the control
        /// does not remove itself.
        /// </summary>
        public event OnDeleteItem OnDeleteItemHandler;

        public MappingSettingItem DataSource
        {
            get => datasource;
            set
            {
                // A null item is ignored, so the previous item and its bindings stay in place.
                if (value == null)
                {
                    return;
                }
                datasource = value;

                // Detaching before attaching keeps one subscription to the level-one handler even
                // when the item is set more than once.
                val1.SelectedIndexChanged -= CBVal_Changed;
                val1.SelectedIndexChanged += this.CBVal_Changed;
                bs.DataSource = value;
                this.bs.DataError += Bs_DataError;
            }
        }

        /// <summary>
        /// Shows any binding error raised by the BindingSource in a message box.
        /// </summary>
        private void Bs_DataError(object sender, BindingManagerDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.ToString());
        }

        private void CBVal_Changed(object sender, EventArgs e)
        {
            try
            {
                // val2 is refilled on every level-one change, so its handler is detached first to
                // keep a single subscription. It is attached before the fill, whose selection
                // change fills the levels below.
                val2.SelectedIndexChanged -= CBVal2_Changed;
                val2.SelectedIndexChanged += this.CBVal2_Changed;
                // Sätt nya val på tabellfälten beroende på valet i första comboboxen
                val2.DataSource = ((sender as ComboBox).SelectedItem as MappingsTreeNode).Children.ToArray();
            }
            catch { }
        }
        private void CBVal2_Changed(object sender, EventArgs e)
        {
            try
            {
                // Both lower levels start disabled and each is re-enabled only when it has
                // children to show. If the new node has none, val3 is cleared and val4 stays
                // disabled with whatever list it already held.
                val3.Enabled = false;
                val4.Enabled = false;
                MappingsTreeNode[] nodes = ((sender as ComboBox).SelectedItem as MappingsTreeNode).Children.ToArray();
                if (nodes == null || nodes.Length == 0)
                {
                    val3.DataSource = null;
                    return;
                }
                val3.DisplayMember = "Value";
                val3.ValueMember = "Key";
                // Sätt nya val på tabellfälten beroende på valet i andra comboboxen
                val3.SelectedIndexChanged -= CBVal3_Changed;
                // Attached before the fill, so the first item that the new list selects fills val4
                // at once.
                val3.SelectedIndexChanged += this.CBVal3_Changed;
                val3.DataSource = nodes;
                val3.Enabled = true;


            }
            catch { }
        }
        private void CBVal3_Changed(object sender, EventArgs e)
        {
            try
            {
                // A leaf node leaves val4 empty and disabled. Any exception, such as a null
                // SelectedItem, is swallowed by the empty catch and the lower levels are left as
                // they were.
                MappingsTreeNode[] nodes = ((sender as ComboBox).SelectedItem as MappingsTreeNode).Children.ToArray();
                if (nodes == null || nodes.Length == 0)
                {
                    val4.Enabled = false;
                    val4.DataSource = null;
                    return;
                }
                val4.DisplayMember = "Value";
                val4.ValueMember = "Key";
                val4.DataSource = nodes;
                val4.Enabled = true;
            }
            catch { }
        }
        public UCMappingItem()
        {
            InitializeComponent();
            // Each combo displays the Value of its items and exposes their Key as SelectedValue,
            // which the data bindings added in Load read and write.
            val1.DisplayMember = "Value";
            val1.ValueMember = "Key";
            val2.DisplayMember = "Value";
            val2.ValueMember = "Key";
            val3.DisplayMember = "Value";
            val3.ValueMember = "Key";
            val4.DisplayMember = "Value";
            val4.ValueMember = "Key";
            excelcombo.DisplayMember = "Value";
            excelcombo.ValueMember = "Key";
        }
        private void UCMappingItem_Load(object sender, EventArgs e)
        {
            // Sätt värden för första comboboxen med mappningen för tabeller/fält
            try
            {
                // If DataSource was set before Load, the level-one handler is already attached, so
                // this fill cascades through val2 to val4.
                val1.DataSource = TreeMappingsHelper.ExportArticlesInstance.Tree.Root.Children.ToArray();
                // Hämta alla excel kolumnnamn och bindas till excelcombon
                KeyValuePair<int, string>[] items = ExcelMappingHelper.ExcelColumns(250).ToArray();
                excelcombo.DataSource = items;
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the bindings below are still added against
                // lists that may be empty.
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ladda tabeller/fält:" + ex.Message, ex);
            }
            // Binda alla comboboxar mot modellen m1,m2,m3,m4,excelcolum
            val1.DataBindings.Add("SelectedValue", this.bs.DataSource, "M1", true, DataSourceUpdateMode.OnPropertyChanged);
            // The bindings are added after the lists are filled and in level order. Pushing M1
            // into val1 refills val2 before val2 binds to M2, so each stored key can be found
            // among its level's items. OnPropertyChanged writes each selection back to the item
            // immediately.
            val1.DataBindings[0].BindingComplete += UCMappingItem_BindingComplete;
            val2.DataBindings.Add("SelectedValue", this.bs.DataSource, "M2", true, DataSourceUpdateMode.OnPropertyChanged);
            val2.DataBindings[0].BindingComplete += UCMappingItem_BindingComplete;
            val3.DataBindings.Add("SelectedValue", this.bs.DataSource, "M3", true, DataSourceUpdateMode.OnPropertyChanged);
            val3.DataBindings[0].BindingComplete += UCMappingItem_BindingComplete;
            val4.DataBindings.Add("SelectedValue", this.bs.DataSource, "M4", true, DataSourceUpdateMode.OnPropertyChanged);
            val4.DataBindings[0].BindingComplete += UCMappingItem_BindingComplete;
            excelcombo.DataBindings.Add("SelectedValue", this.bs.DataSource, "ExcelColumn", true, DataSourceUpdateMode.OnPropertyChanged);
            excelcombo.DataBindings[0].BindingComplete += UCMappingItem_BindingComplete;
            // Bind textfält
            tbSheet.DataBindings.Add("Text", this.bs.DataSource, "ExcelSheet", true, DataSourceUpdateMode.OnPropertyChanged);
            tbColName.DataBindings.Add("Text", this.bs.DataSource, "Title", true, DataSourceUpdateMode.OnPropertyChanged);
            tbHardCodedValue.DataBindings.Add("Text", this.bs.DataSource, "ExcelFixedValue", true, DataSourceUpdateMode.OnPropertyChanged);
            cbSelected.DataBindings.Add("Checked", this.bs.DataSource, "Selected", true, DataSourceUpdateMode.OnPropertyChanged);
            // Visa id/rownumber
            labelRownumber.DataBindings.Add("Text", this.bs.DataSource, "RowNumber", true, DataSourceUpdateMode.OnPropertyChanged);
        }
        /// <summary>
        /// Runs for the combo box bindings only; any state other than Success shows the error text.
        /// </summary>
        private void UCMappingItem_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            if (e.BindingCompleteState != BindingCompleteState.Success)
            {
                MessageBox.Show("Kunde inte binda värde: " + e.ErrorText);
            }
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Needs DataSource to have been set, since it reads the item's Guid.
            OnDeleteItemHandler?.Invoke(this, this.datasource.Guid);
        }
    }
}
