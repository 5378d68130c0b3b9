using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    public delegate void OnDeleteItem(object sender, Guid guid);

    /// <summary>
    /// Edits a list of export mappings: one UCMappingItem per row, a button for a new row.
    /// The changes are made directly in the list given as DataSource.
    /// </summary>
    public class UCMappings : UserControl
    {
        private List<MappingSettingItem> datasource;
        private readonly Panel rows = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Button btnAdd = new Button { Text = "Ny mappning", AutoSize = true, Dock = DockStyle.Top };
        private readonly ToolTip errorTip = new ToolTip();

        public UCMappings()
        {
            btnAdd.Click += BtnAdd_Click;
            Controls.Add(rows);
            Controls.Add(btnAdd);
        }

        public List<MappingSettingItem> DataSource
        {
            get => datasource;
            set
            {
                datasource = value;
                rows.Controls.Clear();
                datasource?.ForEach(AddRow);
            }
        }

        private void AddRow(MappingSettingItem item)
        {
            var row = new UCMappingItem { DataSource = item, Dock = DockStyle.Top };
            row.OnDeleteItemHandler += Row_OnDeleteItem;
            rows.Controls.Add(row);
            // Dock Top puts the one added last on top; the rows are to stand in the list's order.
            row.BringToFront();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            if (datasource == null)
            {
                return;
            }
            var item = new MappingSettingItem { RowNumber = datasource.Count + 1 };
            datasource.Add(item);
            AddRow(item);
        }

        private void Row_OnDeleteItem(object sender, Guid guid)
        {
            datasource.RemoveAll(x => x.Guid == guid);
            rows.Controls.Remove((Control)sender);
        }

        public void ResetErrors()
        {
            foreach (var row in rows.Controls.OfType<UCMappingItem>())
            {
                row.DataSource.Error = null;
                row.BackColor = SystemColors.Control;
                errorTip.SetToolTip(row, null);
            }
        }

        /// <summary>
        /// Marks the rows with errors and puts the errors in the mappings' Error.
        /// </summary>
        public void AddErrors(Dictionary<Guid, List<string>> errors)
        {
            foreach (var row in rows.Controls.OfType<UCMappingItem>())
            {
                if (errors.TryGetValue(row.DataSource.Guid, out var list))
                {
                    row.DataSource.Error = string.Join(Environment.NewLine, list);
                    row.BackColor = Color.MistyRose;
                    errorTip.SetToolTip(row, row.DataSource.Error);
                }
            }
        }
    }
}
