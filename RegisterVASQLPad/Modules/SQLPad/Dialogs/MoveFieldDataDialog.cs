using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    /// <summary>
    /// Picks the field to move data from and the field to move it to.
    /// </summary>
    public partial class MoveFieldDataDialog : Form
    {
        public MoveFieldDataDialog()
        {
            InitializeComponent();
        }

        public string SourceField => SourceCB.SelectedItem as string;

        public string DestField => DestCB.SelectedItem as string;

        public bool LeaveDataInSource => LeaveDataCB.Checked;

        public void ExtractFieldsFromDataTable(DataTable table)
        {
            string[] fields = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            SourceCB.Items.AddRange(fields);
            DestCB.Items.AddRange(fields);
        }
    }
}
