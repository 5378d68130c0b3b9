/*
 * Runs ExcelPad's article import and export against a seeded test company through the static
 * ApplicationController. The tests check what lands in the art, pris, enhet and artgrp tables and
 * what the result items report. Each test starts with Company, which seeds the data, sets the
 * long-text mode and then calls ApplicationController.Init. Settings live on the shared Globals
 * instance, so a test that changes an import rule sets it back. The export test re-imports its own
 * file and compares the tables value for value.
 */
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Exceptions;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ExcelConnect.Tests
{
    /// <summary>ExcelPad's article import and export, through its ApplicationController.</summary>
    public class ExcelPadArticleTests
    {
        /// <summary>
        /// Builds a single sheet named Artiklar; the first row given is its header row.
        /// </summary>
        static string Workbook(params object[][] rows) => TestFolders.Workbook(("Artiklar", rows));

        static TestCompany Company()
        {
            var company = new TestCompany();
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0); insert into prislista (kod, text) values ('A', 'Grundpriser');"
                + "insert into art (artnr, benaemn, enhkod, artgrp) values ('A1', 'Gammal skruv', 'ST', '')");
            // Under value 1 the first test sees a 70-character name cut to 60 with a warning. It
            // is set before Init for every test, because the second test changes it.
            Globals.Instance.Settings.ArticlesLongTextMode = 1;
            ApplicationController.Init();
            return company;
        }

        [Fact]
        public async Task ImportArticlesAddsNewOnesAndUpdatesTheExistingByTheRules()
        {
            var company = Company();
            var longName = new string('x', 70);
            var file = Workbook(
                new object[] { "Artikelnummer", "Benämning", "Enhet", "Artikelgrupp", "Prislista 1", "Pris Prislista 1" },
                new object[] { "A1", "Ny skruv", "ST", "JÄRN", "A", 12.5 },
                new object[] { "B2", "Mutter", "KG", "JÄRN", "A", 3 },
                new object[] { "C3", longName, "ST", null, "A", 7 });

            var result = await ApplicationController.ImportArticles(file, null);

            Assert.False(result.CancelBeforeImport);
            Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));
            Assert.Equal("KG", company.Scalar("select enhkod from art where artnr = 'B2'"));
            Assert.Equal("JÄRN", company.Scalar("select artgrp from art where artnr = 'B2'"));
            // The 70 x's are cut to the first 60 and the row still imports, leaving only a warning
            // keyed by its article number.
            Assert.Equal(longName.Substring(0, 60), company.Scalar("select benaemn from art where artnr = 'C3'"));
            Assert.Contains(result.Items, x => x.MessageType == MessageType.WARNING && x.Key == "C3");
            // KG and JÄRN were unknown to the company; the import created one row for each rather
            // than refusing B2.
            Assert.Equal(1L, company.Scalar("select count(*) from enhet where kod = 'KG'"));
            Assert.Equal(1L, company.Scalar("select count(*) from artgrp where kod = 'JÄRN'"));
            // A price under "Pris Prislista 1" is the base price and is stored with a null
            // quantity (antal).
            Assert.Equal(3.0, company.Scalar("select pris from pris where artnr = 'B2' and prisl = 'A' and antal is null"));
            Assert.Equal(12.5, company.Scalar("select pris from pris where artnr = 'A1' and prisl = 'A' and antal is null"));

            // The rule for existing articles set to ignore them: the existing one is left as it is.
            Globals.Instance.Settings.RulesExistsArticle = (int)ExcelPadIfExistsRules.IGNORE;
            await ApplicationController.ImportArticles(Workbook(new object[] { "Artikelnummer", "Benämning" }, new object[] { "A1", "Ändrad" }), null);
            // Set back at once, since the rule lives on Globals and the following tests import
            // under it.
            Globals.Instance.Settings.RulesExistsArticle = (int)ExcelPadIfExistsRules.UPDATE_AS_FULL;
            Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));
        }

        [Fact]
        public async Task ImportArticlesRefusesTooLongTextsAndSheetsWithoutArticleNumbers()
        {
            var company = Company();
            Globals.Instance.Settings.ArticlesLongTextMode = (int)ArticleLongTextMode.ERROR;
            var result = await ApplicationController.ImportArticles(Workbook(
                new object[] { "Artikelnummer", "Benämning" },
                new object[] { "B2", "Mutter" },
                new object[] { "C3", new string('x', 61) }), null);
            // One text too long cancels the whole import: B2, which was valid, isn't added either,
            // and art keeps only A1.
            Assert.True(result.CancelBeforeImport);
            Assert.Contains(result.Items, x => x.MessageType == MessageType.VALIDATION && x.Key == "C3");
            Assert.Equal(1L, company.Scalar("select count(*) from art"));

            // A sheet without an Artikelnummer column is refused before anything is written.
            result = await ApplicationController.ImportArticles(Workbook(new object[] { "Benämning", "Enhet" }, new object[] { "Mutter", "ST" }), null);
            Assert.True(result.CancelBeforeImport);
            Assert.Equal(1L, company.Scalar("select count(*) from art"));
        }
    

        /// <summary>
        /// quote() writes NULL, text in quotes and numbers bare, so the round trip below also
        /// catches a value that comes back with another type, or as empty text instead of null.
        /// </summary>
        const string Article = "quote(artnr) || quote(benaemn) || quote(artgrp) || quote(enhkod) || quote(lagervara) || quote(vikt) || quote(anteckn) || quote(ilager)";
        const string Price = "quote(artnr) || quote(prisl) || quote(antal) || quote(pris)";

        [Fact]
        public async Task ExportArticlesWritesTheMatchingArticlesInAFileTheImportReadsBackUnchanged()
        {
            var company = Company();
            company.Sql("update art set artgrp = 'JÄRN', lagervara = 1, vikt = 0.5 where artnr = 'A1';"
                + "insert into art (artnr, benaemn, artgrp) values ('B2', 'Mutter', 'JÄRN'), ('C3', 'Bräda', 'TRÄ');"
                + "insert into artgrp (kod, text) values ('JÄRN', 'Järn'), ('TRÄ', 'Trä'); insert into artnote (artnr, txt) values ('A1', 'Rostfri');"
                + "insert into pris (artnr, prisl, antal, pris) values ('A1', 'A', null, 10), ('A1', 'A', 5, 9), ('B2', 'A', null, 2)");
            var file = Path.Combine(TestFolders.NewFolder(), "export.xlsx");

            // Only A1 and B2 are in group JÄRN; C3 is in TRÄ and must be left out.
            await ApplicationController.ExportArticles(file, ExcelPadArticleSearchRegistry.ArticleGroup, "JÄRN");

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                // Excel columns are 1-based, so a header's list index plus one is its column; data
                // rows start at row 2.
                var headers = Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[1, c].Text).ToList();
                Assert.Equal("Artikelnummer", headers[0]);
                Assert.Equal(new[] { "A1", "B2" }, Enumerable.Range(2, sheet.Dimension.End.Row - 1).Select(r => sheet.Cells[r, 1].Text));
                Assert.Equal("Rostfri", sheet.Cells[2, headers.IndexOf("Anteckningar") + 1].Text);
                // A1's base price in list A is 10 and its one tier starts at 5, so list A is the
                // one written as Prislista 1.
                Assert.Equal(10, double.Parse(sheet.Cells[2, headers.IndexOf("Pris Prislista 1") + 1].Text));
                Assert.Equal(5, double.Parse(sheet.Cells[2, headers.IndexOf("Prislista 1 Staffling 1") + 1].Text));
            }

            // No pattern exports every article; a pattern nothing matches is an error, and no file.
            var all = Path.Combine(TestFolders.NewFolder(), "alla.xlsx");
            await ApplicationController.ExportArticles(all);
            using (var package = new ExcelPackage(new FileInfo(all)))
                Assert.Equal(4, package.Workbook.Worksheets.First().Dimension.End.Row);
            var none = Path.Combine(TestFolders.NewFolder(), "inga.xlsx");
            await Assert.ThrowsAsync<EmptyDataException>(() => ApplicationController.ExportArticles(none, ExcelPadArticleSearchRegistry.ArticleGroup, "SAKNAS"));
            Assert.False(File.Exists(none));

            // Snapshots taken before re-importing the first export; the import must leave every
            // value in these expressions as it found it, A1's tier at 5 included.
            var articles = company.Rows("art", Article);
            var prices = company.Rows("pris", Price);
            var result = await ApplicationController.ImportArticles(file, null);
            Assert.False(result.CancelBeforeImport);
            Assert.Equal(articles, company.Rows("art", Article));
            Assert.Equal(prices, company.Rows("pris", Price));
        }
    }
}
