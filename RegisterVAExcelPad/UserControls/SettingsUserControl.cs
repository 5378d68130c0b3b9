/*
 * Binds the settings BindingSource to ModuleSettings.Settings when the control loads.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Modules;
using RegisterVAExcelPad.Modules.Models;
using System;
using System.Windows.Forms;

namespace RegisterVAExcelPad.UserControls
{
    public partial class SettingsUserControl : UserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the control's Load event in InitializeComponent.
        /// </summary>
        private void SettingsUserControl_Load(object sender, EventArgs e)
        {
            InitUI();
        }

        private void InitUI()
        {
            try
            {
                SettingsBS.DataSource = ModuleSettings.Settings;
            }
            catch (Exception ex)
            {
                // The thrown exception carries only the prefixed message, not the original as an
                // inner exception; the full error goes to the log.
                string msg = string.Format("{0}.SettingsGUI.InitUI(): {1}", ModuleInfo.Instance.Name, ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
    }
}
