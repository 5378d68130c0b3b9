/*
 * Lets the user edit the Visma Administration company folder, common-files folder, integration
 * folder, login and SQL credentials, and test both an ADK login and a SQL connection with them.
 * Text boxes are tied through the bindingsource to settings properties: the path boxes in the
 * designer, the login and SQL fields at Load. Folder buttons write the chosen path straight into
 * Globals.Instance.Settings. Both test buttons read the current text box values instead, so a test
 * uses whatever is typed. Success turns the clicked button pale green, and failures are shown as
 * messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BELNOLIO.Adk;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.DataTypes;
using BELNOLIO.Settings;
using BELNOLIOCommonClasses.Helpers;

namespace RegisterVALauncher.UserControls
{
    public partial class VismaSettingsControl : UserControl
    {
        public VismaSettingsControl()
        {
            InitializeComponent();
        }

        private void BtnSelectVismaPath_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Sökväg till ditt Visma-företag";
            // Starting the dialog at the current text lets the user adjust the existing path; any
            // result other than OK leaves the setting untouched.
            folderBrowserDialog1.SelectedPath = TBCompanyPath.Text;
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                ((CommonBelnolioSettings)Globals.Instance.Settings).CompanyPath = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Picks the folder stored in CommonFiles, the same folder BtnTestConnection_Click checks
        /// and passes to the ADK connection.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Sökväg till Visma Administrations Installationsmapp";
            folderBrowserDialog1.SelectedPath = TBCommonFiles.Text;
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                ((CommonBelnolioSettings)Globals.Instance.Settings).CommonFiles = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Picks the folder stored in ProgramPath; nothing else in this control reads that setting.
        /// </summary>
        private void BtnSelectAdkDLLPath_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Sökväg till de gemensamma filerna";
            folderBrowserDialog1.SelectedPath = TBIntegrationPath.Text;
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                ((CommonBelnolioSettings)Globals.Instance.Settings).ProgramPath = folderBrowserDialog1.SelectedPath;
            }
        }

        private void BtnTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                var adkPath = TBCompanyPath.Text;
                var vismaPath = TBCommonFiles.Text;
                var user = TBUsername.Text;
                var pw = TBPassword.Text;

                // The company folder is required and must exist; an empty path fails here too,
                // since Directory.Exists returns false for it.
                if (!System.IO.Directory.Exists(adkPath))
                {
                    throw new Exception(String.Format("Sökvägen till företaget saknas: {0}", adkPath));
                }

                // The common-files folder is optional: an empty value skips the check and is
                // passed on as is, but a non-empty path must exist.
                if (!String.IsNullOrEmpty(vismaPath) && !System.IO.Directory.Exists(vismaPath))
                {
                    throw new Exception(String.Format("Sökvägen till Visma Administrations gemensamma filer verkar inte finnas: {0}", vismaPath));
                }

                using (AdkUtils utils = new AdkUtils(null))
                {
                    try
                    {
                        // The finally below disconnects whether or not the name lookup throws, and
                        // any exception still reaches the outer catch.
                        BaseAdminController.ConnectToAdk(utils, vismaPath, adkPath, user, pw);
                        // Hämta Prm för att kontrollera användarnamn och lösenord
                        var controller = new PrmController();
                        var companyName = controller.GetCompanyName();

                        TBCompanyName.Text = companyName;
                        if (sender is Button)
                        {
                            (sender as Button).BackColor = System.Drawing.Color.PaleGreen;
                        }
                    }
                    finally
                    {
                        BaseAdminController.DisconnectFromAdk(utils);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from the path checks, connecting, reading the name or
                // disconnecting, ends here, and the company name box keeps its previous text.
                MessageBox.Show(String.Format("Ett fel uppstod: {0:s}", ex.Message));
            }
        }

        private void BtnInstallIntegrationMenu_Click(object sender, EventArgs e)
        {
        }

        private void VismaSettingsControl_Load(object sender, EventArgs e)
        {
            StdAppSettings settings = Globals.Instance.Settings;

            // The third argument is a property name on the bindingsource's data and must match
            // that property exactly.
            TBUsername.DataBindings.Add(new Binding("Text", this.bindingsource, "CompanyUsername", true));
            TBPassword.DataBindings.Add(new Binding("Text", this.bindingsource, "CompanyPassword", true));

            // The enum type is taken from the current CompanySQLAuthMode value, so settings must
            // already be a CommonBelnolioSettings at Load or the cast throws. The list is set
            // before the SelectedValue binding below so the bound value can be matched against the
            // Key entries.
            CBSQLAuthMode.DataSource = EnumHelper.ToList(((CommonBelnolioSettings)settings).CompanySQLAuthMode.GetType());
            CBSQLAuthMode.DisplayMember = "Value";
            CBSQLAuthMode.ValueMember = "Key";

            TBSQLUsername.DataBindings.Add(new Binding("Text", this.bindingsource, "CompanySQLUsername", true));
            TBSQLPassword.DataBindings.Add(new Binding("Text", this.bindingsource, "CompanySQLPassword", true));
            CBSQLAuthMode.DataBindings.Add(new Binding("SelectedValue", this.bindingsource, "CompanySQLAuthMode", true));
        }

        private void ButtonTESTSQL_Click(object sender, EventArgs e)
        {
            try
            {
                // The button stays disabled for the whole test, and the finally re-enables it
                // however the test ends, so further clicks cannot start a second test meanwhile.
                if (sender is Button)
                {
                    (sender as Button).Enabled = false;
                }

                // Casting SelectedValue throws when nothing is selected; like any other setup
                // error, it lands in the outer catch's message box.
                AdkUtils.InitDefaultSQLHelper(TBCompanyPath.Text, (IntegrationSqlAuthModes)CBSQLAuthMode.SelectedValue, TBSQLUsername.Text, TBSQLPassword.Text);
                // Records the current company connection string in EnvInfo under the key "ODBC"
                // before the query runs.
                BELNOLIOCommonClasses.Helpers.EnvInfo.Add("ODBC", AdkUtils.GetCurrentCompanyConnectionString(false));

                // Only errors from the name query go to the result box; errors from the setup
                // above are shown in a message box by the outer catch.
                try
                {
                    tbSQLResult.Text = AdkUtils.GetCompanyNameFromSQL();
                    if (sender is Button)
                    {
                        (sender as Button).BackColor = System.Drawing.Color.PaleGreen;
                    }
                }
                catch (Exception ex)
                {
                    tbSQLResult.Text = ex.Message;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ett fel uppstod: {0:s}", ex.Message));
            }
            finally
            {
                if (sender is Button)
                {
                    (sender as Button).Enabled = true;
                }
            }
        }
    }
}
