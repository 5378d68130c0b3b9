using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVALauncher;
using RegisterVALauncher.Models;
using RegisterVALauncher.UserControls;
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Transactions;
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
            Assert.True(new AdkConnectionCheck().Execute().PassedValidation);

            // Hjälp > Felsökning shows the check's message and hands its guide to the desktop.
            settings.CompanyPassword = "fel";
            using (var opener = new XdgOpen())
            using (var dialogs = new ExcelPadWindowTests.Dialogs())
            using (var main = new MainForm())
            {
                main.RunDiagnostics();
                Assert.EndsWith("#676", Assert.Single(opener.Opened(1)));
                Assert.Single(dialogs.Messages);
            }

            settings.CompanyPassword = "hemligt";
            settings.CommonFiles = Path.Combine(company.CommonFiles, "saknas");
            Assert.EndsWith("#sokvag-till-visma-administration", new AdkConnectionCheck().Execute().HelpResourceUrl);

            settings.CommonFiles = company.CommonFiles;
            settings.CompanyPath = Path.Combine(company.CompanyPath, "saknas");
            Assert.EndsWith("#sokvagen-till-foretaget-saknas", new AdkConnectionCheck().Execute().HelpResourceUrl);
        }

        /// <summary>Runs sql with positional parameters; gives the first column of the first row.</summary>
        static object Execute(DbConnection connection, string sql, params object[] values)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var v in values)
                {
                    var p = cmd.CreateParameter();
                    p.Value = v;
                    cmd.Parameters.Add(p);
                }
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>An article record over the record base, with two of its fields.</summary>
        class TestArticle : AdkRecord
        {
            public TestArticle() : base("art")
            {
            }

            protected override string KeyColumn => "artnr";

            [AdkField("artnr")]
            public string Number { get; set; }

            [AdkField("benaemn")]
            public string Name { get; set; }

            [AdkField("ilager")]
            public double Quantity_in_stock { get; set; }
        }

        [Fact]
        public void AdkAndSqlShareTheCompanyDatabase()
        {
            var company = new TestCompany();
            company.Sql("update prm2 set moms2 = 13");
            using (var admin = new ECAdminController())
            {
                admin.ConnectToAdk();
                AdkUtils.InitDefaultSQLHelper(company.CompanyPath, IntegrationSqlAuthModes.Windows, null, null);

                var prmController = new PrmController();
                prmController.Init();
                Assert.Equal(new[] { 0, 25, 13, 6, 0 }, prmController.VatCodes);

                using (var article = new TestArticle { Number = "A1", Name = "Skruv", Quantity_in_stock = 4 })
                {
                    article.AddRecord();
                }
                using (var helper = AdkUtils.GetSQLHelper())
                {
                    Assert.Equal("Skruv", Execute(helper.Connection, "select benaemn from art where artnr = ?", "A1"));
                    Execute(helper.Connection, "insert into art (artnr, benaemn, ilager) values ('B2', 'Mutter', 7)");
                }
                using (var article = new TestArticle())
                {
                    Assert.True(article.MatchOnKeyField("B2"));
                    Assert.Equal("Mutter", article.Name);
                    Assert.Equal(7, article.Quantity_in_stock);
                    Assert.False(article.MatchOnKeyField("C3"));
                }

                // A statement that fails inside a TransactionScope leaves nothing behind.
                Assert.ThrowsAny<Exception>(() =>
                {
                    using (var scope = new TransactionScope())
                    using (var helper = AdkUtils.GetSQLHelper())
                    {
                        Execute(helper.Connection, "update prm set namn = 'Ändrat AB'");
                        Execute(helper.Connection, "insert into saknad_tabell values (1)");
                        scope.Complete();
                    }
                });
                Assert.Equal("Testbolaget AB", AdkUtils.GetCompanyNameFromSQL());
            }
        }
    }
}
