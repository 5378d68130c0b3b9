/*
 * Admin controller whose connection settings mirror Globals.Instance.Settings. They are copied
 * once in the constructor and again each time Globals raises SettingsLoaded, so a settings reload
 * reaches this object without any outside call.
 */
using BELNOLIO.Adk;
using BELNOLIO.Setup.Models;
using System;

namespace RegisterVACommon.Controllers
{
    public class ECAdminController : AdminController
    {
        public ECAdminController()
        {
            SetAdminConnectionInfo();
            // Subscribed after the first copy; the handler simply repeats SetAdminConnectionInfo.
            Globals.Instance.SettingsLoaded += Instance_SettingsLoaded;
        }

        public void SetAdminConnectionInfo()
        {
            CompanyPath = Globals.Instance.Settings.CompanyPath;
            CommonFiles = Globals.Instance.Settings.CommonFiles;
            CompanyUsername = Globals.Instance.Settings.CompanyUsername;
            CompanyPassword = Globals.Instance.Settings.CompanyPassword;
            SqlUserName = Globals.Instance.Settings.CompanySQLUsername;
            SqlPassword = Globals.Instance.Settings.CompanySQLPassword;
            CompanySQLAuthMode = Globals.Instance.Settings.CompanySQLAuthMode;
        }

        private void Instance_SettingsLoaded(object sender, EventArgs e)
        {
            SetAdminConnectionInfo();
        }
    }
}
