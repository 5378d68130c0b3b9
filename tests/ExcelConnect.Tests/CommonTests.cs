/*
 * Exercises the project's mapping and Excel helpers by writing real files and reading them back.
 * Mappings go out to XML and return unchanged. Header markers in a sheet become key and
 * forced-null columns. A DataTable saved as a sheet is read back and its headers renamed. Stored
 * cell values are read as numbers. Sheet files come from TestFolders, either directly or through
 * WriteSheet.
 */
using OfficeOpenXml;
using RegisterVACommon.Controllers;
using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace ExcelConnect.Tests
{
    public class CommonTests
    {
        [Fact]
        public void MappingsSavedAreLoadedBackAndMissingFileIsRefused()
        {
            var file = Path.Combine(TestFolders.NewFolder(), "mappningar.xml");
            var items = new List<MappingSettingItem>
            {
                new MappingSettingItem { M1 = 0, M2 = 3, ExcelColumn = 1, ExcelSheet = "Data", Title = "Artikelnr", Selected = true },
                new MappingSettingItem { M1 = 1, M2 = 2, M3 = 4, ExcelColumn = 2, ExcelSheet = "Data", ExcelFixedValue = "SEK" }
            };

            ApplicationController.SaveMappings(items, file);
            var loaded = ApplicationController.LoadMappings(file);

            // Sequence equality on tuples, Guid included, so the loaded list must keep both item
            // order and each item's Guid; the first item leaves M3 unset, so its default value has
            // to survive the round trip too.
            Assert.Equal(items.Select(i => (i.Guid, i.M1, i.M2, i.M3, i.ExcelColumn, i.ExcelSheet, i.Title, i.ExcelFixedValue, i.Selected)),
                loaded.Select(i => (i.Guid, i.M1, i.M2, i.M3, i.ExcelColumn, i.ExcelSheet, i.Title, i.ExcelFixedValue, i.Selected)));
            // A missing file must throw FileNotFoundException rather than yield an empty list.
            Assert.Throws<FileNotFoundException>(() => ApplicationController.LoadMappings(file + ".saknas"));
        }

        static string WriteSheet(params object[][] rows) => TestFolders.Workbook(("Blad1", rows));

        [Fact]
        public void LoadSheetMarksKeyAndNullColumns()
        {
            // The "*" prefix marks a key column and "+" a forced-null column; the asserts expect
            // both names with the marker stripped. The header row plus two data rows give a count
            // of 2 when the header flag is true.
            var file = WriteSheet(new object[] { "*artnr", "+benaemn", "pris" }, new object[] { "A1", "Skruv", 12.5 }, new object[] { "A2", null, 3 });

            var dt = ExcelController.LoadSheetIntoTable(file, "Blad1", "A1", true);

            Assert.Equal(new[] { "artnr" }, ExcelController.GetColumnsInKey(dt).Select(c => c.ColumnName));
            Assert.Equal(new[] { "benaemn" }, ExcelController.GetForcedNullCols(dt).Select(c => c.ColumnName));
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("Skruv", dt.Rows[0]["benaemn"]);
        }

        [Fact]
        public void SavedSheetIsReadBackAndHeadersRenamed()
        {
            var dt = new DataTable();
            dt.Columns.Add("kundnr");
            dt.Columns.Add("namn");
            dt.Rows.Add("K1", "Kund Ett");
            dt.Rows.Add("K2", "Kund Två");
            var file = Path.Combine(TestFolders.NewFolder(), "ut.xlsx");
            using (var p = new ExcelPackage())
            {
                ExcelController.SaveDataTableAsSheet(p.Workbook.Worksheets.Add("Kunder"), dt, "A1", true);
                // A styled header cell without a value.
                p.Workbook.Worksheets["Kunder"].Cells["C1"].Style.Font.Bold = true;
                p.SaveAs(new FileInfo(file));
            }

            // GetSheets and GetSheets2 are two separate readers and must agree on the sheet list.
            Assert.Equal(new[] { "Kunder" }, ExcelController.GetSheets(file));
            Assert.Equal(new[] { "Kunder" }, ExcelController.GetSheets2(file));
            var back = ExcelController.LoadSheetIntoTable(file, "Kunder", "A1", true);
            Assert.Equal(new[] { "K1", "K2" }, back.Rows.Cast<DataRow>().Select(r => (string)r["kundnr"]));

            // "saknas" names no column and must be passed over without error; " NAMN " must match
            // "namn" despite case and spaces, while "kundnr" stays unchanged.
            ExcelController.ConvertColumnNames(file, new[] { new KeyValuePair<string, string>("saknas", "X"), new KeyValuePair<string, string>(" NAMN ", "Namn1") }, "Kunder");
            // Exactly two names are expected, so the bold but empty C1 must not count as a header.
            Assert.Equal(new[] { "kundnr", "Namn1" }, ExcelController.GetColumnNames(file, "Kunder"));
        }

        [Fact]
        public void CellAsDecimalGivesNullForEmptyCellAndFailsOnText()
        {
            var file = WriteSheet(new object[] { 2.5, null, "abc" });
            using (var p = new ExcelPackage(new FileInfo(file)))
            {
                var s = p.Workbook.Worksheets[1];
                Assert.Equal(2.5m, ExcelController.CellAsDecimal(s, 1, 1));
                Assert.Null(ExcelController.CellAsDecimal(s, 2, 1));
                // xUnit's Assert.Throws<Exception> passes only for exactly System.Exception, not
                // for a subclass such as FormatException.
                Assert.Throws<Exception>(() => ExcelController.CellAsDecimal(s, 3, 1));
                // The stored number, not the one the format shows.
                s.Cells[1, 4].Value = 1.2345;
                s.Cells[1, 4].Style.Numberformat.Format = "0.00";
                Assert.Equal(1.2345m, ExcelController.CellAsDecimal(s, 4, 1));
                s.Cells[1, 5].Value = 1234.0;
                s.Cells[1, 5].Style.Numberformat.Format = "#,##0";
                // 1234.0 shown as "1,234" must still read as the int 1234.
                Assert.Equal(1234, ExcelController.CellAsInt(s, 5, 1));
            }
        }
    }
}
