/*
 * Lets the user pick one sheet name from a list. The caller assigns Sheets before showing the
 * dialog. On load, the dialog binds that array through SheetsBS to the list box. After an OK
 * result, the caller reads SelectedSheet.
 */
using System;
using System.Windows.Forms;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    public partial class SelectExcelSheetDialog : Form
    {
        public SelectExcelSheetDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Read only when the form loads, so assigning it later has no effect on the list.
        /// </summary>
        public string[] Sheets { get; set; }
        /// <summary>
        /// This is the binding source's current item, which follows the list box selection. It is
        /// null when Sheets is null or empty.
        /// </summary>
        public string SelectedSheet => SheetsBS.Current as string;

        private void SelectExcelSheetDialog_Load(object sender, EventArgs e)
        {
            try
            {
                InitUI();
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown with the method name prefixed to the message.
                string msg = $"SelectExcelSheetDialog.Loaded: {ex.Message}";
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
        private void InitUI()
        {
            try
            {
                SheetsBS.DataSource = Sheets;
                SheetsLB.DataSource = SheetsBS;
            }
            catch (Exception ex)
            {
                string msg = $"SelectExcelSheetDialog.InitUI(): {ex.Message}";
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
    }
}
