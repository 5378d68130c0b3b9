/*
 * Tests ExcelPad's document and stock routines against a seeded test company. Each test seeds the
 * company, writes a workbook with TestFolders.Workbook and calls an ApplicationController routine.
 * It then reads the database back through Scalar, and for some routines reads the columns the
 * routine wrote into the file. Company() runs ApplicationController.Init only after the tables are
 * seeded and ArticlesLongTextMode is set. Settings live on the shared Globals.Instance, so a test
 * that changes them, as the voucher test does, sets them back before it ends.
 */
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Controllers;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// ExcelPad's document and stock routines through its ApplicationController: manual deliveries
    /// in and out, clear stock, invoices and orders, agreements and vouchers.
    /// </summary>
    public class ExcelPadDocumentTests
    {
        /// <summary>
        /// Writes a one-sheet workbook named sheetName and returns its path; each object array is
        /// one row, and the tests put their headers in the first.
        /// </summary>
        static string Workbook(string sheetName, params object[][] rows) => TestFolders.Workbook((sheetName, rows));

        static TestCompany Company()
        {
            var company = new TestCompany();
            // The two units differ in decimals, 'ST' with 0 and 'kg' with 1, and the delivery test
            // relies on that. C3 is not a stock article (lagervara 0), and every article starts
            // with zero stock.
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0), ('kg', 'Kilo', 1);"
                + "insert into art (artnr, benaemn, enhkod, lagervara, ilager) values ('A1', 'Skruv', 'ST', 1, 0), ('B2', 'Mjöl', 'kg', 1, 0), ('C3', 'Frakt', 'ST', 0, 0);"
                + "insert into projekt (kod, text) values ('P1', 'Bygget')");
            Globals.Instance.Settings.ArticlesLongTextMode = 1;
            // Init runs after the seed rows and the long-text setting are in place.
            ApplicationController.Init();
            return company;
        }

        static double Stock(TestCompany company, string article) => Convert.ToDouble(company.Scalar("select ilager from art where artnr = @p0", article));

        /// <summary>Column column's texts of the first sheet, from row 1 down.</summary>
        static string[] Column(string path, int column) => TestFolders.Sheet(path).Select(r => r[column - 1]).ToArray();

        [Fact]
        public async Task ImportInvoicesCreatesTheDocumentsWithTheirRowsAndWritesTheirNumbersBackIntoTheFile()
        {
            var company = Company();
            company.Sql("insert into kund (kundnr, namn) values ('K1', 'Kund Ett'), ('K2', 'Kund Två')");
            var day = new DateTime(2024, 5, 2);
            // Rows with the same Id make one invoice, with one row per line. F1's first row
            // carries the reference, rate and text 3, plus a 10 % discount. On F2, "Sant" under
            // "Rabatt i belopp" makes its 4 an amount: 3 × 10 − 4 = 26.
            var invoices = Workbook("Fakturor",
                new object[] { "Id", "Kundnummer", "Fakturadatum", "Artikelnummer", "Antal", "À-pris", "Ert referensnummer", "Valutakurs", "Text 3", "Rabatt", "Rabatt i belopp" },
                new object[] { "F1", "K1", day, "A1", 2, 10, "R-1", 1.5, "Tack", 10 },
                new object[] { "F1", "K1", day, "B2", 1, 5 },
                new object[] { "F2", "K2", day, "A1", 3, 10, null, null, null, 4, "Sant" });

            var result = await ApplicationController.ImportInvoices(invoices);

            Assert.False(result.CancelBeforeImport);
            // Two invoices come out of three rows, numbered 1 and 2 in the order of their Ids.
            Assert.Equal("1,2", company.Scalar("select group_concat(doknr) from (select doknr from fakthuv order by doknr)"));
            // Rows are numbered from 1 within each invoice: F1 gets rows 1 and 2, and F2 gets row
            // 1.
            Assert.Equal("1:1:A1:2.0,1:2:B2:1.0,2:1:A1:3.0", company.Scalar("select group_concat(r) from (select doknr || ':' || radnr || ':' || artnr || ':' || antal1 as r from faktrad order by doknr, radnr)"));
            Assert.Equal("K1|2024-05-02|R-1|1.5|Tack", company.Scalar("select kundnr || '|' || date(fktdat) || '|' || erref_nr || '|' || valutakurs || '|' || text3 from fakthuv where doknr = 1"));
            // With 11 headers, the result lands in column 12 under its own header; both F1 rows
            // get invoice 1 and the F2 row gets 2.
            Assert.Equal(new[] { "Resultat fakturanr.", "1", "1", "2" }, Column(invoices, 12));
            // The checksum beside it: the invoices' totals excluding VAT, 2 × 10 less 10 % + 1 × 5 + 3 × 10 less 4.
            Assert.Equal("49", Column(invoices, 13)[0]);

            // One "O" makes the file orders; a file imported before keeps its result column.
            var orders = Workbook("Order",
                new object[] { "Id", "Kundnummer", "Fakturatyp", "Artikelnummer", "Antal", "Resultat ordernr." },
                new object[] { "O1", "K2", "O", "B2", 4 },
                new object[] { "O1", "K2", "O", "A1", 1 });
            // This file already has a "Resultat ordernr." column (column 6), so the numbers go
            // there rather than into a new column.
            result = await ApplicationController.ImportInvoices(orders);
            // Order rows keep the file's order, B2 before A1, and both land on the one order O1.
            Assert.Equal("4:B2,1:A1", company.Scalar("select group_concat(r) from (select cast(antal1 as int) || ':' || artnr as r from orderrad order by radnr)"));
            Assert.Equal(new[] { "Resultat ordernr.", "1", "1" }, Column(orders, 6));
            Assert.Contains(result.Items, x => x.Message == "Skapade order: 1" && x.Action != ExcelPadAddUpdateAction.NONE);

            // An article Visma doesn't have stops the file: it is reported and nothing is created.
            result = await ApplicationController.ImportInvoices(Workbook("Order",
                new object[] { "Id", "Kundnummer", "Fakturatyp", "Artikelnummer", "Antal" },
                new object[] { "O2", "K1", "O", "A1", 1 },
                new object[] { "O2", "K1", "O", "ZZ", 1 }));
            // The unknown article is named in an ERROR item.
            Assert.Contains(result.Items, x => x.MessageType == MessageType.ERROR && x.Message.Contains("ZZ"));
            // The one order head is still O1's from before; O2 was not created, although its A1
            // row was valid.
            Assert.Equal(1L, company.Scalar("select count(*) from orderhuv"));
        }

        [Fact]
        public async Task ImportAgreementsUpdatesTheMatchingAgreementRows()
        {
            var company = Company();
            company.Sql("insert into avtal (doknr, kundnr) values (1, 'K1'), (2, 'K2');"
                + "insert into avtalrad (doknr, radnr, radtyp, artnr, text, antal1, enhet, apris) values"
                + " (1, 1, '', 'A1', 'Skruv', 2, 'ST', 10), (1, 2, 'T', null, 'Fritext', 0, null, 0), (2, 1, '', 'A1', 'Skruv', 1, 'ST', 10)");
            // Rows are matched by agreement number and row number. Row 1:1 takes a new text,
            // quantity and price, and free-text row 1:2 (type T) a new text. Rows 1:3 and 9 have
            // no match, and row 2:1 names B2 where the stored row has A1.
            var file = Workbook("Avtal",
                new object[] { "Avtalsnummer", "Säljare", "Radnummer", "Radtyp", "Artikelnummer", "Text", "Antal", "À-pris" },
                new object[] { "1", "Eva", 1, null, "A1", "Skruv, rostfri", 5, 12 },
                new object[] { "1", "Eva", 2, "T", null, "Ny fritext" },
                new object[] { "1", "Eva", 3, null, "A1", null, 1 },
                new object[] { "2", null, 1, null, "B2", null, 7 },
                new object[] { "9", null, 1, null, "A1", null, 7 });

            var result = await ApplicationController.ImportAgreements(file);

            // "Säljare" goes to the agreement head's vref.
            Assert.Equal("Eva", company.Scalar("select vref from avtal where doknr = 1"));
            // Only rows 1:1 and 1:2 change. Row 2:1 keeps Skruv, 1 and 10, and no row is added for
            // 1:3.
            Assert.Equal("1:Skruv, rostfri:5:12|2:Ny fritext:0:0|1:Skruv:1:10", company.Scalar("select group_concat(r, '|') from (select radnr || ':' || text || ':' || cast(antal1 as int) || ':' || cast(apris as int) as r from avtalrad order by doknr, radnr)"));
            // Each row that was not applied gives a WARNING whose key is "agreement:row", or the
            // agreement number alone when the agreement is missing.
            Assert.Equal(new[] { "1:3", "2:1", "9" }, result.Items.Where(x => x.MessageType == MessageType.WARNING).Select(x => x.Key));
            // The history line counts the two updated rows.
            Assert.Contains("Uppdaterade: 2,", new RegisterVAExcelPad.Models.History.AgreementImportHistory(result, file).ResultsDisplay);

            // A unit Visma doesn't have stops the file.
            result = await ApplicationController.ImportAgreements(Workbook("Avtal",
                new object[] { "Avtalsnummer", "Radnummer", "Enhet" }, new object[] { "1", 1, "XX" }));
            // The unknown unit cancels the import before anything is written, and the report names
            // XX under the UNIT registry.
            Assert.True(result.CancelBeforeImport);
            Assert.Contains(result.Items, x => x.Registry == ExcelPadRegistrys.UNIT && x.Key == "XX");
        }

        [Fact]
        public async Task ImportVouchersBooksBalancedRowsInTheSeriesWithAndWithoutTheMappingStep()
        {
            var company = Company();
            // One fiscal year, keyed '1', covers the voucher dates; only the four accounts listed
            // exist in it.
            company.Sql("insert into bokfar (aar_id, startdat, slutdat) values ('1', '2024-01-01', '2024-12-31');"
                + "insert into konto (aar_id, konto) values ('1', '1930'), ('1', '2611'), ('1', '3010'), ('1', '4010');"
                + "insert into verserie (serie, text) values ('A', 'Försäljning'), ('B', 'Inköp')");
            var settings = Globals.Instance.Settings;
            // Without mapping, the sheet has fixed headers, and rows with the same "Verifikat-id"
            // make one voucher.
            settings.VouchersMapping = false;
            // Both vouchers balance: V1 has 1250 debit against 1000 + 250 credit, and V2 has 400
            // against 400. The second argument names the sheet to read.
            var result = await ApplicationController.ImportVouchers(Workbook("Verifikat",
                new object[] { "Verifikat-id", "Datum", "Serie", "Verifikationstext", "Konto", "Debet", "Kredit" },
                new object[] { "V1", new DateTime(2024, 2, 1), "A", "Kassa", "1930", 1250 },
                new object[] { "V1", new DateTime(2024, 2, 1), "A", "Kassa", "3010", null, 1000 },
                new object[] { "V1", new DateTime(2024, 2, 1), "A", "Kassa", "2611", null, 250 },
                new object[] { "V2", new DateTime(2024, 2, 2), "B", "Hyra", "4010", 400 },
                new object[] { "V2", new DateTime(2024, 2, 2), "B", "Hyra", "1930", null, 400 }), "Verifikat");
            Assert.False(result.CancelBeforeImport);

            // A free layout: the head in fixed cells, the rows under a header row.
            settings.VouchersMapping = true;
            // The mapped layout reads the date, text and series from fixed cells (B1, B2, B3). The
            // rows begin with the header row at A5.
            settings.VouchersTransDat = "B1";
            settings.VouchersTransText = "B2";
            settings.VouchersVerSeries = "B3";
            settings.VouchersRowsStart = "A5";
            // The space separator makes "2 500" read as 2500.
            settings.VoucherThousandsSeparator = " ";
            settings.VouchersImportDataSheet = "Verifikat";
            // Rows 1–3 hold the head cells, row 4 is empty and row 5 is the row header at A5.
            var mapped = Workbook("Blad1",
                new object[] { "Datum", "2024-03-01" }, new object[] { "Text", "Kontantköp" }, new object[] { "Serie", "A" }, new object[0],
                new object[] { "Konto", "Debet", "Kredit", "Text" },
                new object[] { "1930", "2 500", null, "Bankinsättning" },
                new object[] { "3010", null, "2 500" });
            result = await ApplicationController.ImportVouchers(mapped, "Blad1");
            // The shared settings are put back at once, before any assertion can fail and leave
            // them set for other tests.
            settings.VouchersMapping = false;
            settings.VouchersImportDataSheet = null;
            Assert.False(result.CancelBeforeImport);
            // The rows' "Text" column becomes the row's info.
            Assert.Equal("Bankinsättning", company.Scalar("select info from verrad where ver_serie = 'A' and ver_nr = 2 and konto = '1930'"));

            // Each series counts its own vouchers: A gets 1 and then 2 for the mapped one, and B
            // starts again at 1.
            Assert.Equal("A1:2024-02-01:Kassa|A2:2024-03-01:Kontantköp|B1:2024-02-02:Hyra", company.Scalar("select group_concat(r, '|') from (select ver_serie || ver_nr || ':' || date(tdatum) || ':' || info as r from ver where aar_id = '1' order by 1)"));
            // Amounts are stored in hundredths, debit positive and credit negative: 1250 debit
            // becomes 125000, and 250 credit becomes −25000.
            Assert.Equal("A1:1930:125000,A1:2611:-25000,A1:3010:-100000,A2:1930:250000,A2:3010:-250000,B1:1930:-40000,B1:4010:40000",
                company.Scalar("select group_concat(r) from (select ver_serie || ver_nr || ':' || konto || ':' || belopp as r from verrad order by 1)"));

            // An account the year doesn't have stops the file.
            result = await ApplicationController.ImportVouchers(Workbook("Verifikat",
                new object[] { "Verifikat-id", "Datum", "Serie", "Konto", "Debet" },
                new object[] { "V3", new DateTime(2024, 2, 1), "A", "9999", 1 }));
            // An account missing from the year cancels the whole file.
            Assert.True(result.CancelBeforeImport);
            // The voucher count stays at the three booked above.
            Assert.Equal(3L, company.Scalar("select count(*) from ver"));
        }

        [Fact]
        public async Task ManualDeliveriesInAndOutMoveTheStockAndClearStockBringsItToZero()
        {
            var company = Company();
            var day = new DateTime(2024, 3, 15);
            // A1 comes in at a price, and B2 in a fractional quantity. C3 is not a stock article,
            // and X9 does not exist.
            var result = await ApplicationController.ImportManualDeliveryIn(Workbook("Inleverans",
                new object[] { "Artikelnummer", "Antal", "Pris", "Text" },
                new object[] { "A1", 5, 10.5, "Inköp" },
                new object[] { "B2", 2.26, null, null },
                new object[] { "C3", 1, null, null },
                new object[] { "X9", 1, null, null }), day);
            Assert.Equal(5, Stock(company, "A1"));
            // kg has one decimal, so 2.26 is stored as 2.3.
            Assert.Equal(2.3, Stock(company, "B2"), 6);
            Assert.Contains(result.Items, x => x.Key == "C3" && x.MessageType == MessageType.WARNING);
            Assert.Contains(result.Items, x => x.Key == "X9" && x.MessageType == MessageType.WARNING);
            // Only A1 and B2 are reported as actions; C3 and X9 get warnings instead.
            Assert.Equal(2, result.Items.Count(x => x.Registry == ExcelPadRegistrys.MANINOUT_IN_MANUAL && x.MessageType == MessageType.ACTION));
            Assert.Equal(10.5, company.Scalar("select apris from maninlev where artnr = 'A1'"));
            Assert.Equal("2024-03-15", company.Scalar("select date(datum) from maninlev where artnr = 'A1'"));

            // A semicolon-separated text file with a header row goes through the same routine, and
            // A1 goes from 5 to 8.
            var txt = Path.Combine(TestFolders.NewFolder(), "inleverans.txt");
            File.WriteAllText(txt, "Artikelnummer;Antal\nA1;3\n");
            await ApplicationController.ImportManualDeliveryIn(txt, day);
            Assert.Equal(8, Stock(company, "A1"));

            // A1 goes out to project P1, one row has no article, and B2 names the project SAKNAS,
            // which does not exist.
            result = await ApplicationController.ImportManualDeliveryOut(Workbook("Utleverans",
                new object[] { "Artikelnummer", "Antal", "Projekt" },
                new object[] { "A1", 6, "P1" },
                new object[] { null, 1, null },
                new object[] { "B2", 1, "SAKNAS" }), day);
            // 8 − 6 = 2.
            Assert.Equal(2, Stock(company, "A1"));
            // B2 keeps 2.3 because its row was refused and warned about.
            Assert.Equal(2.3, Stock(company, "B2"), 6);
            Assert.Equal("P1", company.Scalar("select projekt from manutlev where artnr = 'A1'"));
            Assert.Contains(result.Items, x => x.Key == "B2" && x.MessageType == MessageType.WARNING);

            // B2 is made negative so that clearing has to deliver in as well as out.
            company.Sql("update art set ilager = -4 where artnr = 'B2'");
            var clearDay = new DateTime(2024, 12, 31);
            await ApplicationController.ClearStock(clearDay);
            Assert.Equal(0L, company.Scalar("select count(*) from art where lagervara = 1 and ilager <> 0"));
            // Clearing writes, on the clear day, a delivery out of 2 for A1 and a delivery in of 4
            // for B2, which brings both stock articles to zero.
            Assert.Equal(1L, company.Scalar("select count(*) from manutlev where date(datum) = '2024-12-31' and artnr = 'A1' and antal = 2"));
            Assert.Equal(1L, company.Scalar("select count(*) from maninlev where date(datum) = '2024-12-31' and artnr = 'B2' and antal = 4"));

            // An article listed twice in the file is cleared once.
            company.Sql("update art set ilager = 3 where artnr = 'A1'");
            // With a file, only the listed articles are cleared. A1's 3 goes to 0 rather than −3,
            // although A1 is listed twice.
            await ApplicationController.ClearStock(clearDay, Workbook("Artiklar", new object[] { "Artikelnummer" }, new object[] { "A1" }, new object[] { "A1" }));
            Assert.Equal(0, Stock(company, "A1"));
        }

        [Fact]
        public async Task ShippedExamplesImportThroughTheirRoutines()
        {
            // This test has no seed rows; the example files bring their own articles.
            var company = new TestCompany();
            ApplicationController.Init();
            // Copies a shipped example into a new folder and returns the copy, so the routines
            // work on the copy and not on the shipped file.
            string Example(string name)
            {
                var copy = Path.Combine(TestFolders.NewFolder(), name);
                File.Copy(Path.Combine(AppFilesHelper.GetExampleFilesFolder(), name), copy);
                return copy;
            }

            var result = await ApplicationController.ImportArticles(Example("Artiklar.xlsx"), null);
            Assert.False(result.CancelBeforeImport);
            // Rows joins the expression for each article row with '|'.
            Assert.Equal("1001 Skruv 5x50|1002 Mutter M5", company.Rows("art", "artnr || ' ' || benaemn"));

            // The delivery out reads the text example as the delivery in reads text.
            await ApplicationController.ImportManualDeliveryOut(Example("ManUt.txt"), new DateTime(2025, 1, 20));
            Assert.Equal(-20, Stock(company, "1001"));
            Assert.Equal(-10, Stock(company, "1002"));
        }
    }
}
