using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    /// <summary>
    /// The price lists' settings (number, code, export, removed) in a table. The changes are made
    /// directly in the list given as DataSource.
    /// </summary>
    public class UCPricelists : UserControl
    {
        private List<PricelistSetting> datasource;
        private readonly BindingSource bs = new BindingSource();
        private readonly HashSet<int> errors = new HashSet<int>();
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = true, AllowUserToAddRows = false };
        private readonly Button btnLoad = new Button { Text = "Hämta prislistor från Visma", AutoSize = true, Dock = DockStyle.Top };

        public UCPricelists()
        {
            grid.DataSource = bs;
            grid.DataBindingComplete += (s, e) => MarkErrors();
            btnLoad.Click += BtnLoad_Click;
            Controls.Add(grid);
            Controls.Add(btnLoad);
        }

        public List<PricelistSetting> DataSource
        {
            get => datasource;
            set
            {
                datasource = value;
                bs.DataSource = (object)value ?? typeof(PricelistSetting);
            }
        }

        /// <summary>
        /// Adds Visma's price lists that are missing from the list, with the next free number.
        /// </summary>
        private void BtnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var pl in RegisterVAExcelPad.Controllers.ApplicationController.LoadPricelistsFromVisma())
                {
                    if (!datasource.Any(x => string.Equals(x.Code, pl.Code, StringComparison.OrdinalIgnoreCase)))
                    {
                        pl.Idx = datasource.Select(x => x.Idx).DefaultIfEmpty(0).Max() + 1;
                        bs.Add(pl);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte hämta prislistor", ex);
                MessageBox.Show("Kunde inte hämta prislistor: " + ex.Message);
            }
        }

        /// <summary>
        /// The table reads the list again (it may have changed elsewhere) and removes the error marks.
        /// </summary>
        public void ResetErrors()
        {
            errors.Clear();
            bs.ResetBindings(false);
            MarkErrors();
        }

        /// <summary>
        /// Marks the rows whose number occurs more than once.
        /// </summary>
        public void AddErrors(IEnumerable<int> idxs)
        {
            errors.UnionWith(idxs);
            MarkErrors();
        }

        /// <summary>
        /// The rows are shown only once the table is visible, so the marks are made again when it has been bound.
        /// </summary>
        private void MarkErrors()
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                var error = row.DataBoundItem is PricelistSetting pl && errors.Contains(pl.Idx);
                row.ErrorText = error ? "Numret finns på flera prislistor" : string.Empty;
                row.DefaultCellStyle.BackColor = error ? Color.MistyRose : Color.Empty;
            }
        }
    }
}
