using System.ComponentModel;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using RegisterVASQLPad.Modules.SQLPad.Models;

namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    /// <summary>
    /// Values and types of the query's :name parameters, written straight into the parameters.
    /// </summary>
    public partial class ParamEditDialog : Form
    {
        public ParamEditDialog()
        {
            InitializeComponent();
        }

        public void InitParams(OleDbParameter[] parameters)
        {
            // A name used twice in the query is the same parameter object, shown once.
            ParamsBS.DataSource = new BindingList<QueryParameter>(parameters.Distinct().Select(p => new QueryParameter() { Param = p }).ToList());
        }
    }
}
