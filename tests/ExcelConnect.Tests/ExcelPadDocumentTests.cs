using OfficeOpenXml;
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Controllers;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// ExcelPad's document and stock jobs through its ApplicationController: manual deliveries in
    /// and out (E7, E8), clear stock (E9), invoices and orders (E12), agreements (E13) and
    /// vouchers (E14).
    /// </summary>
    public class ExcelPadDocumentTests
    {
        /// <summary>A workbook with one sheet holding the rows (the first is the header).</summary>
        static string Workbook(string sheetName, params object[][] rows)
        {
            var path = Path.Combine(TestFolders.NewFolder(), "fil.xlsx");
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                var sheet = package.Workbook.Worksheets.Add(sheetName);
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.Save();
            }
            return path;
        }

        static TestCompany Company()
        {
            var company = new TestCompany();
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0), ('kg', 'Kilo', 1);"
                + "insert into art (artnr, benaemn, enhkod, lagervara, ilager) values ('A1', 'Skruv', 'ST', 1, 0), ('B2', 'Mjöl', 'kg', 1, 0), ('C3', 'Frakt', 'ST', 0, 0);"
                + "insert into projekt (kod, text) values ('P1', 'Bygget')");
            Globals.Instance.Settings.ArticlesLongTextMode = 1;
            ApplicationController.Init();
            return company;
        }

        static double Stock(TestCompany company, string article) => Convert.ToDouble(company.Scalar("select ilager from art where artnr = @p0", article));

        [Fact]
        public async Task ManualDeliveriesInAndOutMoveTheStockAndClearStockBringsItToZero()
        {
            var company = Company();
            var day = new DateTime(2024, 3, 15);
            var result = await ApplicationController.ImportManualDeliveryIn(Workbook("Inleverans",
                new object[] { "Artikelnummer", "Antal", "Pris", "Text" },
                new object[] { "A1", 5, 10.5, "Inköp" },
                new object[] { "B2", 2.26, null, null },
                new object[] { "C3", 1, null, null },
                new object[] { "X9", 1, null, null }), day);
            Assert.Equal(5, Stock(company, "A1"));
            Assert.Equal(2.3, Stock(company, "B2"), 6);
            Assert.Contains(result.Items, x => x.Key == "C3" && x.MessageType == MessageType.WARNING);
            Assert.Contains(result.Items, x => x.Key == "X9" && x.MessageType == MessageType.WARNING);
            Assert.Equal(2, result.Items.Count(x => x.Registry == ExcelPadRegistrys.MANINOUT_IN_MANUAL && x.MessageType == MessageType.ACTION));
            Assert.Equal(10.5, company.Scalar("select apris from maninlev where artnr = 'A1'"));
            Assert.Equal("2024-03-15", company.Scalar("select date(datum) from maninlev where artnr = 'A1'"));

            var txt = Path.Combine(TestFolders.NewFolder(), "inleverans.txt");
            File.WriteAllText(txt, "Artikelnummer;Antal\nA1;3\n");
            await ApplicationController.ImportManualDeliveryIn(txt, day);
            Assert.Equal(8, Stock(company, "A1"));

            result = await ApplicationController.ImportManualDeliveryOut(Workbook("Utleverans",
                new object[] { "Artikelnummer", "Antal", "Projekt" },
                new object[] { "A1", 6, "P1" },
                new object[] { "B2", 1, "SAKNAS" }), day);
            Assert.Equal(2, Stock(company, "A1"));
            Assert.Equal(2.3, Stock(company, "B2"), 6);
            Assert.Equal("P1", company.Scalar("select projekt from manutlev where artnr = 'A1'"));
            Assert.Contains(result.Items, x => x.Key == "B2" && x.MessageType == MessageType.WARNING);

            company.Sql("update art set ilager = -4 where artnr = 'B2'");
            var clearDay = new DateTime(2024, 12, 31);
            result = await ApplicationController.ClearStock(clearDay);
            Assert.Equal(0L, company.Scalar("select count(*) from art where lagervara = 1 and ilager <> 0"));
            Assert.Equal(1L, company.Scalar("select count(*) from manutlev where date(datum) = '2024-12-31' and artnr = 'A1' and antal = 2"));
            Assert.Equal(1L, company.Scalar("select count(*) from maninlev where date(datum) = '2024-12-31' and artnr = 'B2' and antal = 4"));
        }
    }
}
