using System.Windows.Forms;
using RegisterVASQLPad.Modules.SQLPad.Models;

namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    /// <summary>
    /// The import options, set straight into the import's ImportDataParams.
    /// </summary>
    public partial class LessAnnoyingForm : Form
    {
        public LessAnnoyingForm(ImportDataParams importParams)
        {
            InitializeComponent();
            ParamsBS.DataSource = importParams;
        }
    }
}
