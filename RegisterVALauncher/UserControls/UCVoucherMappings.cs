using RegisterVACommon;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    /// <summary>
    /// The cells that the voucher import reads when the file is mapped: transaction date, text, series and
    /// the cell where the rows start.
    /// </summary>
    public class UCVoucherMappings : UserControl
    {
        public UCVoucherMappings()
        {
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            Add(table, "Transaktionsdatum (cell)", "VouchersTransDat");
            Add(table, "Verifikationstext (cell)", "VouchersTransText");
            Add(table, "Verifikationsserie (cell)", "VouchersVerSeries");
            Add(table, "Raderna börjar i cell", "VouchersRowsStart");
            Controls.Add(table);
        }

        private static void Add(TableLayoutPanel table, string text, string setting)
        {
            var tb = new TextBox { Name = "tb" + setting, Width = 100 };
            tb.DataBindings.Add(new Binding("Text", Globals.Instance.Settings, setting, true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(tb);
        }
    }
}
