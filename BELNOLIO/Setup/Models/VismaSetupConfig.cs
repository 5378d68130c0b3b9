/*
 * Builds a configuration object from an XML document whose root element is named setup. CreateFrom
 * reads three path elements, an optional Integration block and an optional AdminSQL block, and
 * sets properties only when the matching elements exist. Missing elements leave properties null,
 * and a bad SQL mode or a failed password step is ignored rather than raised. A document without a
 * setup root throws NullReferenceException at the first lookup, because Element returns null. The
 * integration credentials can only be set by this factory, and the SQL ones only from inside the
 * assembly.
 */
using System;
using System.Xml.Linq;

namespace BELNOLIO.Setup.Models
{
    public class VismaSetupConfig
    {
        public string CompanyPath { get; set; }
        public string VismaAdminInstallDir { get; set; }
        public string VismaAdminCommonFilesDir { get; set; }
        /// <summary>
        /// Null when AdminSQL or SQLMode is missing, blank, or not a valid integer.
        /// </summary>
        public int? SQLAuthMode { get; internal set; }
        public string SQLPassword { get; internal set; }
        public string SQLUsername { get; internal set; }
        public string IntegrationUsername { get; private set; }
        public string IntegrationPassword { get; private set; }

        internal static VismaSetupConfig CreateFrom(XDocument sampledocument)
        {
            XElement vaCompanyPathElement = sampledocument.Element("setup").Element("VISMA_COMPANY_PATH");
            XElement vaInstallationPathElement = sampledocument.Element("setup").Element("VISMA_INSTALLATION_PATH");
            XElement vaCommonFilesPathElement = sampledocument.Element("setup").Element("VISMA_COMMONFILES_PATH");
            // All three paths start as null, so an absent or empty element leaves its property
            // null.
            var config = new VismaSetupConfig { VismaAdminCommonFilesDir = null, CompanyPath = null, VismaAdminInstallDir = null };

            if (vaCompanyPathElement != null && !string.IsNullOrEmpty(vaCompanyPathElement.Value))
            {
                // Only the company path is trimmed, so a whitespace-only value such as "  " passes
                // the check and becomes "". The other two paths keep any surrounding whitespace.
                config.CompanyPath = vaCompanyPathElement.Value.Trim();
            }
            if (vaInstallationPathElement != null && !string.IsNullOrEmpty(vaInstallationPathElement.Value))
            {
                config.VismaAdminInstallDir = vaInstallationPathElement.Value;
            }
            if (vaCommonFilesPathElement != null && !string.IsNullOrEmpty(vaCommonFilesPathElement.Value))
            {
                config.VismaAdminCommonFilesDir = vaCommonFilesPathElement.Value;
            }

            XElement integrationElement = sampledocument.Element("setup").Element("Integration");
            if (integrationElement != null)
            {
                XElement usernameElement = integrationElement.Element("Username");
                XElement passwordElement = integrationElement.Element("Password");

                // The password is read only when a Username element exists, so a Password element
                // on its own is ignored.
                if (usernameElement != null)
                {
                    config.IntegrationUsername = usernameElement.Value;
                    if (passwordElement != null)
                    {
                        config.IntegrationPassword = passwordElement.Value;
                    }
                }
            }

            XElement adminSqlElement = sampledocument.Element("setup").Element("AdminSQL");
            if (adminSqlElement != null)
            {
                XElement sqlModeElement = adminSqlElement.Element("SQLMode");
                XElement passwordElement = adminSqlElement.Element("Password");
                XElement usernameElement = adminSqlElement.Element("Username");

                if (sqlModeElement != null && !string.IsNullOrWhiteSpace(sqlModeElement.Value))
                {
                    // Parse errors are swallowed. For example, "abc" or "99999999999" (which
                    // overflows int) leave SQLAuthMode null.
                    try { config.SQLAuthMode = int.Parse(sqlModeElement.Value); } catch { }
                }

                if (passwordElement != null && passwordElement.Value != null)
                {
                    // Any exception from UnEncrypt is swallowed and leaves SQLPassword null.
                    try { config.SQLPassword = UnEncrypt(passwordElement.Value); } catch { }
                }
                if (usernameElement != null && usernameElement.Value != null)
                {
                    // Unlike the path elements, an empty Username is stored as an empty string
                    // rather than null.
                    config.SQLUsername = usernameElement.Value;
                }
            }

            return config;
        }

        static string UnEncrypt(string value)
        {
            return value;
        }
    }
}
