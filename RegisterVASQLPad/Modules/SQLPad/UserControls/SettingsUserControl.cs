/*
 * Shows the module options and binds each control through SettingsBS to the shared ModuleSettings
 * instance. Edits write straight into that instance as they happen; saving to disk is left to
 * other code.
 */
using System;
using RegisterVASQLPad.Modules.SQLPad.Models;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVASQLPad.Modules.SQLPad.UserControls
{
    public partial class SettingsUserControl : System.Windows.Forms.UserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
        }
         
        private void SettingsUserControl_Load(object sender, EventArgs e)
        {
            InitUI();
        }
        private void InitUI()
        {
            try
            {
                // The binding uses the instance present at load time. A later ModuleSettings.Load
                // replaces the shared instance, and this control stays bound to the earlier
                // object.
                SettingsBS.DataSource = ModuleSettings.Settings;

            }
            catch (Exception ex)
            {
                string msg = $"{ModuleInfo.Instance.Name}.SettingsGUI.InitUI(): {ex.Message}";
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
    }
}
