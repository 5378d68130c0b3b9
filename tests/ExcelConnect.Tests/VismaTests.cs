/*
 * Each test builds a fresh TestCompany, whose constructor points the shared
 * Globals.Instance.Settings at its databases and user. The first test clicks the Visma page's two
 * test buttons, reaching their private fields by reflection, and expects both to read the company
 * name stored in prm. The second test breaks one setting at a time and checks which help anchor
 * the connection check reports.
 */
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVALauncher;
using RegisterVALauncher.Models;
using RegisterVALauncher.UserControls;
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

using static ExcelConnect.Tests.TestFolders;

namespace ExcelConnect.Tests
{
    public class VismaTests
    {
        [Fact]
        public void VismaPageGetsCompanyNameOverAdkAndOverSql()
        {
            // Only the constructor matters here: it writes the name into prm and sets the global
            // settings.
            new TestCompany("Bolaget i Byn AB");
            using (var form = new Form())
            {
                var page = new VismaSettingsControl();
                page.bindingsource.DataSource = Globals.Instance.Settings;
                form.Controls.Add(page);
                form.Show();

                Field<Button>(page, "btnTestConnection").PerformClick();
                Assert.Equal("Bolaget i Byn AB", Field<TextBox>(page, "TBCompanyName").Text);

                Field<Button>(page, "buttonTESTSQL").PerformClick();
                Assert.Equal("Bolaget i Byn AB", Field<TextBox>(page, "tbSQLResult").Text);
            }
        }

        [Fact]
        public void DiagnosticsReportsVismaErrorCodes()
        {
            var company = new TestCompany();
            var settings = Globals.Instance.Settings;
            // With correct settings the check passes, so each later failure comes from the one
            // setting changed.
            Assert.True(new AdkConnectionCheck().Execute().PassedValidation);

            // Hjälp > Felsökning shows the check's message and hands its guide to the desktop.
            settings.CompanyPassword = "fel";
            using (var opener = new XdgOpen())
            using (var dialogs = new ExcelPadWindowTests.Dialogs())
            using (var main = new MainForm())
            {
                main.RunDiagnostics();
                // Opened polls up to 30 seconds (300 × 100 ms) for the guide path.
                Assert.EndsWith("#676", Assert.Single(opener.Opened(1)));
                Assert.Single(dialogs.Messages);
            }

            // The password is restored first so that only the common-files path is wrong.
            settings.CompanyPassword = "hemligt";
            settings.CommonFiles = Path.Combine(company.CommonFiles, "saknas");
            Assert.EndsWith("#sokvag-till-visma-administration", new AdkConnectionCheck().Execute().HelpResourceUrl);

            settings.CommonFiles = company.CommonFiles;
            settings.CompanyPath = Path.Combine(company.CompanyPath, "saknas");
            Assert.EndsWith("#sokvagen-till-foretaget-saknas", new AdkConnectionCheck().Execute().HelpResourceUrl);
        }
    }
}
