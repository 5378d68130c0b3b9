/*
 * Drives the ExcelPad register imports and exports end to end against a fresh company database in
 * each test. Each test builds or writes an xlsx workbook, calls a static ApplicationController
 * import or export, then checks the database through TestCompany.Rows and the file through
 * TestFolders.Sheet. The import tests change the static Globals.Instance.Settings rules for
 * existing and missing records and reset them in finally blocks, because those settings are shared
 * by the whole test process. The export tests close the loop: they edit the rows after the export
 * and import the same file, which must bring back the exported values.
 */
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Models.History;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// ExcelPad's customer, supplier, contact and customer-article exports and imports, through its
    /// ApplicationController.
    /// </summary>
    public class ExcelPadRegisterTests
    {
        /// <summary>
        /// Wraps the rows in a one-sheet workbook named Data and returns its path, the same kind of
        /// argument the exported file is passed as. The first row holds the column titles.
        /// </summary>
        static string Workbook(params object[][] rows) => TestFolders.Workbook(("Data", rows));

        /// <summary>The headers and the data rows (as text) of the first sheet of an exported file.</summary>
        static (string[] Headers, string[][] Rows) Read(string path)
        {
            // Sheet gives each row as an array of cell texts, so the checks compare strings, and
            // the numeric credit limit is parsed back with double.Parse further down.
            var rows = TestFolders.Sheet(path);
            return (rows[0], rows.Skip(1).ToArray());
        }


        static TestCompany Company()
        {
            var company = new TestCompany();
            // Init runs after the company has been set up, so each test starts the controller
            // afresh on its own data.
            ApplicationController.Init();
            return company;
        }

        /// <summary>
        /// SQL expression for company.Rows. SQLite's quote() renders text in single quotes and NULL
        /// as NULL, and ifnull turns a missing e-mail into '' so that NULL and empty read the same.
        /// K1, Nya AB, Malmö with no e-mail gives 'K1''Nya AB''Malmö'''.
        /// </summary>
        const string Customer = "quote(kundnr) || quote(namn) || quote(ort) || quote(ifnull(epost, ''))";

        [Fact]
        public async Task ImportCustomersAddsNewOnesAndUpdatesTheExistingByTheRules()
        {
            var company = Company();
            // K1 is in the sheet below and K2 is not, which shows that rows outside the sheet are
            // left as they were.
            company.Sql("insert into kund (kundnr, namn, ort) values ('K1', 'Gamla AB', 'Lund'), ('K2', 'Orörda AB', 'Umeå')");

            // Lower-case k1 matches the stored K1, which keeps its upper-case number. K3 is new
            // and has an e-mail. K4 is new with empty cells, and its city is stored as '' and not
            // as NULL, as the expected row shows.
            var result = await ApplicationController.ImportCustomers(Workbook(
                new object[] { "Kundnummer", "Namn", "Ort", "E-post" },
                new object[] { "k1", "Nya AB", "Malmö", null },
                new object[] { "K3", "Tredje AB", "Kiruna", "info@tredje.se" },
                new object[] { "K4", "Fjärde AB", null, null }), null);

            Assert.False(result.CancelBeforeImport);
            // K3 and K4 are created and K1 is updated, which gives the counts. The exact text,
            // spacing included, comes from CustomerImportHistory.ResultsDisplay.
            Assert.Equal("Skapade: 2, Uppdaterade: 1,Hoppade: 0, Avbrutna: 0", new CustomerImportHistory(result, "").ResultsDisplay);
            Assert.Equal("'K1''Nya AB''Malmö'''|'K2''Orörda AB''Umeå'''|'K3''Tredje AB''Kiruna''info@tredje.se'|'K4''Fjärde AB'''''", company.Rows("kund", Customer));

            // A customer with a discount agreement keeps its invoice discount.
            company.Sql("insert into rabavt (kod) values ('R1'); update kund set rabavt = 'R1', fktrabatt = 2 where kundnr = 'K2'");
            // This sheet has only the number and invoice-discount columns. K2 has a discount
            // agreement and keeps its 2, while K3 has none and takes 5.
            await ApplicationController.ImportCustomers(Workbook(
                new object[] { "Kundnummer", "Fakturarabatt" }, new object[] { "K2", 5 }, new object[] { "K3", 5 }), null);
            Assert.Equal("K2 2.0|K3 5.0", company.Rows("kund where kundnr in ('K2', 'K3')", "kundnr || ' ' || fktrabatt"));

            // A missing customer with the rule set to cancel stops the whole sheet, and so does a
            // sheet without customer numbers.
            var before = company.Rows("kund", Customer);
            // The rule is global, so the finally block resets it to AUTO_CREATE whatever the
            // import does. Under CANCEL the missing K5 cancels the whole sheet before anything is
            // written, so K1's new name is not stored either.
            Globals.Instance.Settings.RulesNotExistsCustomer = (int)ExcelPadIfNotExistsRules.CANCEL;
            try
            {
                result = await ApplicationController.ImportCustomers(Workbook(
                    new object[] { "Kundnummer", "Namn" }, new object[] { "K1", "Ändrad AB" }, new object[] { "K5", "Femte AB" }), null);
            }
            finally { Globals.Instance.Settings.RulesNotExistsCustomer = (int)ExcelPadIfNotExistsRules.AUTO_CREATE; }
            Assert.True(result.CancelBeforeImport);
            // This sheet has no Kundnummer column, so no row can match a customer.
            result = await ApplicationController.ImportCustomers(Workbook(new object[] { "Namn", "Ort" }, new object[] { "Sjätte AB", "Visby" }), null);
            // before was read ahead of both imports, so this check covers both the cancelled sheet
            // and the sheet without numbers.
            Assert.Equal(before, company.Rows("kund", Customer));
        }

        [Fact]
        public async Task ExportCustomersWritesEveryCustomerInAFileWhoseColumnsTheImportReadsBack()
        {
            var company = Company();
            company.Sql("insert into kund (kundnr, namn, ort, epost) values ('K1', 'Första AB', 'Lund', 'a@forsta.se'), ('K2', 'Andra AB', 'Umeå', null)");
            var file = Path.Combine(TestFolders.NewFolder(), "kunder.xlsx");

            // Only Kundnummer is pinned to the first column. The other columns are found by title,
            // so their order is free.
            await ApplicationController.ExportCustomers(file);

            var (headers, rows) = Read(file);
            Assert.Equal("Kundnummer", headers[0]);
            Assert.Equal(new[] { "K1", "K2" }, rows.Select(x => x[0]));
            Assert.Equal(new[] { "Första AB", "Andra AB" }, rows.Select(x => x[Array.IndexOf(headers, "Namn")]));
            Assert.Equal("a@forsta.se", rows[0][Array.IndexOf(headers, "E-post")]);

            // The import reads the file's columns back: changes made since the export are undone.
            var before = company.Rows("kund", Customer);
            // Every customer's name and city is changed after the export. Importing the untouched
            // file must restore both, which relies on the rule in force updating existing
            // customers, as it did in the first test.
            company.Sql("update kund set namn = 'Ändrad', ort = 'Ändrad'");
            var result = await ApplicationController.ImportCustomers(file, null);
            Assert.False(result.CancelBeforeImport);
            Assert.Equal(before, company.Rows("kund", Customer));
        }

        const string Supplier = "quote(levnr) || quote(namn) || quote(ort) || quote(inaktiv)";

        [Fact]
        public async Task ImportSuppliersAddsNewOnesAndUpdatesTheExistingByTheRules()
        {
            var company = Company();
            company.Sql("insert into lev (levnr, namn, ort) values ('L1', 'Gamla Lev', 'Lund'), ('L2', 'Orörd Lev', 'Umeå')");
            // Both supplier rules are set explicitly here. The finally block resets them to IGNORE
            // and SKIP, so later tests do not inherit UPDATE_AS_FULL.
            Globals.Instance.Settings.RulesExistsSupplier = (int)ExcelPadIfExistsRules.UPDATE_AS_FULL;
            Globals.Instance.Settings.RulesNotExistsSupplier = (int)ExcelPadIfNotExistsRules.AUTO_CREATE;
            try
            {
                // Inaktiv arrives as booleans and as an empty cell. The expected row shows true
                // stored as 1, and both false and empty stored as 0. l1 again matches L1
                // regardless of case.
                var result = await ApplicationController.ImportSuppliers(Workbook(
                    new object[] { "Leverantörsnummer", "Namn", "Ort", "Inaktiv" },
                    new object[] { "l1", "Nya Lev", "Malmö", true },
                    new object[] { "L3", "Tredje Lev", "Kiruna", null },
                    new object[] { "L4", "Fjärde Lev", null, false }), null);

                Assert.False(result.CancelBeforeImport);
                Assert.Equal("Skapade: 2, Uppdaterade: 1,Hoppade: 0, Avbrutna: 0", new SupplierImportHistory(result, "").ResultsDisplay);
                Assert.Equal("'L1''Nya Lev''Malmö'1|'L2''Orörd Lev''Umeå'0|'L3''Tredje Lev''Kiruna'0|'L4''Fjärde Lev'''0", company.Rows("lev", Supplier));

                // Existing suppliers with the rule set to ignore them, and missing ones with the
                // rule set to cancel: the sheets change nothing.
                var before = company.Rows("lev", Supplier);
                // Under IGNORE the existing L1 keeps its name. Under CANCEL the missing L5 stops
                // the next sheet. before is compared only after both imports.
                Globals.Instance.Settings.RulesExistsSupplier = (int)ExcelPadIfExistsRules.IGNORE;
                await ApplicationController.ImportSuppliers(Workbook(new object[] { "Leverantörsnummer", "Namn" }, new object[] { "L1", "Ändrad Lev" }), null);
                Globals.Instance.Settings.RulesNotExistsSupplier = (int)ExcelPadIfNotExistsRules.CANCEL;
                result = await ApplicationController.ImportSuppliers(Workbook(new object[] { "Leverantörsnummer", "Namn" }, new object[] { "L5", "Femte Lev" }), null);
                Assert.True(result.CancelBeforeImport);
                Assert.Equal(before, company.Rows("lev", Supplier));
            }
            finally
            {
                Globals.Instance.Settings.RulesExistsSupplier = (int)ExcelPadIfExistsRules.IGNORE;
                Globals.Instance.Settings.RulesNotExistsSupplier = (int)ExcelPadIfNotExistsRules.SKIP;
            }
        }

        [Fact]
        public async Task ExportSuppliersWritesEverySupplierInAFileWhoseColumnsTheImportReadsBack()
        {
            var company = Company();
            // L1's credit limit of 5000 is later read back through double.Parse, so the exact text
            // format of the number cell is not pinned.
            company.Sql("insert into lev (levnr, namn, ort, inaktiv, kreditgrans) values ('L1', 'Första Lev', 'Lund', 1, 5000), ('L2', 'Andra Lev', 'Umeå', 0, 0)");
            var file = Path.Combine(TestFolders.NewFolder(), "leverantorer.xlsx");

            await ApplicationController.ExportSuppliers(file);

            var (headers, rows) = Read(file);
            Assert.Equal("Leverantörsnummer", headers[0]);
            Assert.Equal(new[] { "L1", "L2" }, rows.Select(x => x[0]));
            Assert.Equal(new[] { "Första Lev", "Andra Lev" }, rows.Select(x => x[Array.IndexOf(headers, "Namn")]));
            Assert.Equal(5000, double.Parse(rows[0][Array.IndexOf(headers, "Kreditgräns")]));

            var before = company.Rows("lev", Supplier + " || quote(kreditgrans)");
            // 1 - inaktiv flips each flag (L1 from 1 to 0, L2 from 0 to 1), so the import must
            // write the flag back in both directions, together with the name and the credit limit.
            company.Sql("update lev set namn = 'Ändrad', inaktiv = 1 - inaktiv, kreditgrans = 1");
            // Without UPDATE_AS_FULL the default IGNORE would leave the edited suppliers as they
            // are, and the final comparison would fail.
            Globals.Instance.Settings.RulesExistsSupplier = (int)ExcelPadIfExistsRules.UPDATE_AS_FULL;
            try
            {
                var result = await ApplicationController.ImportSuppliers(file, null);
                Assert.False(result.CancelBeforeImport);
            }
            finally { Globals.Instance.Settings.RulesExistsSupplier = (int)ExcelPadIfExistsRules.IGNORE; }
            Assert.Equal(before, company.Rows("lev", Supplier + " || quote(kreditgrans)"));
        }

        /// <summary>
        /// kontaktnr is numeric, so quote() leaves it unquoted, as in 1'Anna Ny''K2''NY'.
        /// </summary>
        const string Contact = "quote(kontaktnr) || quote(namn) || quote(kundnr) || quote(sortbegr)";

        [Fact]
        public async Task ImportContactsAddsNewOnesAndUpdatesTheExistingByTheRules()
        {
            var company = Company();
            company.Sql("insert into kontakt (kontaktnr, namn, kundnr, sortbegr) values (1, 'Anna Gammal', 'K1', 'A'), (2, 'Bo Orörd', 'K1', 'B')");

            // Contact numbers come as numbers and, for 9, as text, and both match the integer key.
            // Contact 1 moves from customer K1 to K2 and gets a new sort term.
            var result = await ApplicationController.ImportContacts(Workbook(
                new object[] { "Kontaktnummer", "Namn", "Kundnummer", "Sorteringsbegrepp" },
                new object[] { 1, "Anna Ny", "K2", "NY" },
                new object[] { 7, "Cecilia", "K1", "C" },
                new object[] { "9", "David", null, null }), null);

            Assert.False(result.CancelBeforeImport);
            Assert.Equal("Skapade: 2, Uppdaterade: 1,Hoppade: 0, Avbrutna: 0", new ContactImportHistory(result, "").ResultsDisplay);
            // Contact 9's empty customer and sort cells are stored as '' and not as NULL.
            Assert.Equal("1'Anna Ny''K2''NY'|2'Bo Orörd''K1''B'|7'Cecilia''K1''C'|9'David'''''", company.Rows("kontakt", Contact));

            // A missing contact with the rule set to cancel stops the whole sheet.
            var before = company.Rows("kontakt", Contact);
            Globals.Instance.Settings.RulesNotExistsContact = (int)ExcelPadIfNotExistsRules.CANCEL;
            try
            {
                // Contact 1 exists and 10 is missing. Under CANCEL neither of them is written.
                result = await ApplicationController.ImportContacts(Workbook(
                    new object[] { "Kontaktnummer", "Namn" }, new object[] { 1, "Anna Ändrad" }, new object[] { 10, "Erik" }), null);
            }
            finally { Globals.Instance.Settings.RulesNotExistsContact = (int)ExcelPadIfNotExistsRules.AUTO_CREATE; }
            Assert.True(result.CancelBeforeImport);
            Assert.Equal(before, company.Rows("kontakt", Contact));
        }

        [Fact]
        public async Task ExportContactsWritesEveryContactInAFileWhoseColumnsTheImportReadsBack()
        {
            var company = Company();
            // Anna is linked to a customer and Bo to a supplier, each with the other number empty,
            // so both link columns are checked.
            company.Sql("insert into kontakt (kontaktnr, namn, kundnr, levnr, sortbegr) values (1, 'Anna', 'K1', '', 'A'), (2, 'Bo', '', 'L1', 'B')");
            var file = Path.Combine(TestFolders.NewFolder(), "kontakter.xlsx");

            await ApplicationController.ExportContacts(file);

            var (headers, rows) = Read(file);
            Assert.Equal("Kontaktnummer", headers[0]);
            Assert.Equal(new[] { "1", "2" }, rows.Select(x => x[0]));
            // An empty number is exported as an empty cell, which keeps the columns of every row
            // aligned.
            Assert.Equal(new[] { "K1", "" }, rows.Select(x => x[Array.IndexOf(headers, "Kundnummer")]));
            Assert.Equal(new[] { "", "L1" }, rows.Select(x => x[Array.IndexOf(headers, "Leverantörsnummer")]));

            var before = company.Rows("kontakt", Contact);
            // Only contact 1 is changed, and its customer moves to K9. The import must put back
            // both its name and K1.
            company.Sql("update kontakt set namn = 'Ändrad', kundnr = 'K9' where kontaktnr = 1");
            var result = await ApplicationController.ImportContacts(file, null);
            Assert.False(result.CancelBeforeImport);
            Assert.Equal(before, company.Rows("kontakt", Contact));
        }

        /// <summary>
        /// The rows are keyed on the pair of customer number and article number.
        /// </summary>
        const string CustomerArticle = "quote(kundnr) || quote(artnr) || quote(kundartnr)";

        [Fact]
        public async Task ImportCustomerArticlesAddsNewOnesAndUpdatesTheExistingByTheRules()
        {
            var company = Company();
            company.Sql("insert into kundart (kundnr, artnr, kundartnr) values ('K1', 'A1', 'GAMMAL'), ('K1', 'A2', 'ORÖRD')");

            // K1/A1 exists and is updated. K2/A1 shares the article and K1/A3 shares the customer,
            // yet both are created, so a match needs both numbers.
            var result = await ApplicationController.ImportCustomerArticles(Workbook(
                new object[] { "Kundnummer", "Artikelnummer", "Kundens artikelnummer" },
                new object[] { "K1", "A1", "NY-1" },
                new object[] { "K2", "A1", "K2-A1" },
                new object[] { "K1", "A3", "K1-A3" }), null);

            Assert.False(result.CancelBeforeImport);
            Assert.Equal("Skapade: 2, Uppdaterade: 1,Hoppade: 0, Avbrutna: 0", new CustomerArticleImportHistory(result, "").ResultsDisplay);
            Assert.Equal("'K1''A1''NY-1'|'K1''A2''ORÖRD'|'K1''A3''K1-A3'|'K2''A1''K2-A1'", company.Rows("kundart", CustomerArticle));

            // A missing customer article with the rule set to cancel stops the whole sheet.
            var before = company.Rows("kundart", CustomerArticle);
            Globals.Instance.Settings.RulesNotExistsCustomerArticle = (int)ExcelPadIfNotExistsRules.CANCEL;
            try
            {
                // K1/A2 exists and K3/A1 is missing. The cancel also keeps ÄNDRAD from reaching
                // K1/A2.
                result = await ApplicationController.ImportCustomerArticles(Workbook(
                    new object[] { "Kundnummer", "Artikelnummer", "Kundens artikelnummer" }, new object[] { "K1", "A2", "ÄNDRAD" }, new object[] { "K3", "A1", "K3-A1" }), null);
            }
            finally { Globals.Instance.Settings.RulesNotExistsCustomerArticle = (int)ExcelPadIfNotExistsRules.AUTO_CREATE; }
            Assert.True(result.CancelBeforeImport);
            Assert.Equal(before, company.Rows("kundart", CustomerArticle));
        }

        [Fact]
        public async Task ExportCustomerArticlesWritesEveryCustomerArticleInAFileWhoseColumnsTheImportReadsBack()
        {
            var company = Company();
            company.Sql("insert into kundart (kundnr, artnr, kundartnr) values ('K1', 'A1', 'X-1'), ('K2', 'A1', 'Y-1'), ('K2', 'A2', 'Y-2')");
            var file = Path.Combine(TestFolders.NewFolder(), "kundartiklar.xlsx");

            await ApplicationController.ExportCustomerArticles(file);

            var (headers, rows) = Read(file);
            // The sort puts Kundnummer first and the others in alphabetical order, so this checks
            // the exact set of three titles and not the order in which the export writes them.
            Assert.Equal(new[] { "Kundnummer", "Artikelnummer", "Kundens artikelnummer" }, headers.OrderBy(x => x != "Kundnummer").ThenBy(x => x));
            // Each row's three cells are joined, so K1, A1 and X-1 give K1A1X-1. The export must
            // also write the rows in this order.
            Assert.Equal(new[] { "K1A1X-1", "K2A1Y-1", "K2A2Y-2" }, rows.Select(x => x[Array.IndexOf(headers, "Kundnummer")] + x[Array.IndexOf(headers, "Artikelnummer")] + x[Array.IndexOf(headers, "Kundens artikelnummer")]));

            var before = company.Rows("kundart", CustomerArticle);
            // Every customer article number is overwritten, and the import of the file must
            // restore each of them.
            company.Sql("update kundart set kundartnr = 'ÄNDRAD'");
            var result = await ApplicationController.ImportCustomerArticles(file, null);
            Assert.False(result.CancelBeforeImport);
            Assert.Equal(before, company.Rows("kundart", CustomerArticle));
        }
    }
}
