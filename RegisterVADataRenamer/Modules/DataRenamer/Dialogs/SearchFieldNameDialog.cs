using System.Windows.Forms;

namespace RegisterVADataRenamer.Modules.DataRenamer.Dialogs
{
    /// <summary>
    /// Asks for the column name to look for, and whether it must be the whole name.
    /// </summary>
    public partial class SearchFieldNameDialog : Form
    {
        public SearchFieldNameDialog()
        {
            InitializeComponent();
        }

        public string SearchFor => SearchForTB.Text;

        public bool MatchWholeName => MatchWholeNameCB.Checked;
    }
}
