/*
 * Static helpers for reading and writing Excel worksheets through OfficeOpenXml, with one
 * sheet-listing method that uses Syncfusion XlsIO instead. Cell addresses are split into column
 * letters and row numbers, and the string and column-name overloads all funnel into the integer
 * col/row overloads that touch sheet.Cells. LoadSheetIntoTable turns a block starting at a heading
 * row into a DataTable, marks key and force-null columns in ExtendedProperties, and records each
 * row's source cell in an extra column. GetColumnsInKey and GetForcedNullCols read those marks
 * back, and SaveDataTableAsSheet writes a table out as text cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELNOLIOCommonClasses.Helpers;
using System.Data;
using OfficeOpenXml;
using System.IO;
using BELNOLIOCommonClasses.Logging;
using Syncfusion.XlsIO;

namespace RegisterVACommon.Controllers
{
    /// <summary>
    /// Excel controller som har funktioner för indata.
    /// </summary>
    public class ExcelController
    {

        /// <summary>
        /// Lägger till nyckel med boolskt värde, anger om kolumnen ska vara med i uttaget.
        /// </summary>
        public const string ColumnInKeyPropertyName = "inkey";
        /// <summary>
        /// Lägger till nyckel med boolskt värde, anger att detta ska vara tomma värden ej tom string.
        /// </summary>
        public const string ColumnForceNull = "forcenull";

        /// <summary>
        /// Name of the extra string column that LoadSheetIntoTable appends last; each row holds the
        /// address of its first cell, e.g. B4.
        /// </summary>
        public const string CellReferenceColumnName = "_Cellreference_";

        /// <summary>
        /// Appends row 1 and lets ExcelCellAddress parse the result: "A" gives 1 and "AB" gives 28.
        /// A full cell name also works, because the extra digit only lengthens the row part: "B12"
        /// becomes "B121", still column 2. The single-cell overloads below rely on this.
        /// </summary>
        public static int ColAsInt(string aColName)
        {
            return new ExcelCellAddress(aColName + "1").Column;
        }

        /// <summary>
        /// Hämta ut kolumnbeteckningen från en cellbeteckning.
        /// </summary>
        /// <example>
        /// "A12" kommer att returnera A
        /// </example>
        /// <param name="cellName"></param>
        public static string ColFromCellName(string cellName)
        {
            try
            {
                return BELNOLIOCommonClasses.Helpers.NumericStringHelper.AlphaOnly(cellName);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ColFromCellName({0}): {1}", cellName, ex.Message)); ;
            }
        }

        /// <summary>
        /// Hämta ut radnummer från cellbeteckning.
        /// </summary>
        /// <returns>
        /// Ex. "B12" kommer att returnera 12
        /// </returns>
        /// <param name="cellName"></param>
        public static int RowFromCellName(string cellName)
        {
            try
            {
                return Convert.ToInt32(BELNOLIOCommonClasses.Helpers.NumericStringHelper.NumbersOnly(cellName));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("RowFromCellName({0}): {1}", cellName, ex.Message)); ;
            }
        }

        /// <summary>
        /// ExcelCellAddress takes the row first, so the arguments are swapped here: col 2, row 12
        /// gives "B12".
        /// </summary>
        public static string CellNameFromColRow(int col, int row)
        {
            return new ExcelCellAddress(row, col).Address;
        }

        /// <summary>
        /// Hämta värde från cell som sträng.
        /// </summary>
        /// <remarks>
        /// Om inget värde finns returneras en tom sträng.
        /// </remarks>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static string CellAsString(ExcelWorksheet sheet, string cell)
        {
            try
            {
                int row = RowFromCellName(cell);
                // The whole cell name is passed as the column, and ColAsInt ignores its digits, so
                // "C7" reads column 3, row 7.
                return CellAsString(sheet, cell, row);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsString({0}): {1}", cell, ex.Message)); ;
            }
        }

        public static string CellAsString(ExcelWorksheet sheet, string col, int row)
        {
            return CellAsString(sheet, ColAsInt(col), row);
        }

        /// <summary>
        /// Uses the stored Value, not the displayed Text, so a formatted number or date comes back
        /// in its raw ToString form. An empty cell gives an empty string.
        /// </summary>
        public static string CellAsString(ExcelWorksheet sheet, int col, int row)
        {
            try
            {
                string val = "";
                var cobj = sheet.Cells[row, col].Value;
                if (cobj != null)
                {
                    val = cobj.ToString();
                }
                return val;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsString({0}, {1}): {2}", col, row, ex.Message));
            }
        }

        /// <summary>
        /// The file is opened with FileShare.ReadWrite, so it can be read while another process has
        /// it open for writing. Headings are the displayed Text of row 1 across the used range, and
        /// blank ones are skipped. A list index therefore need not match a column number: headings
        /// only in A and C give a two-item list.
        /// </summary>
        public static List<string> GetColumnNames(string inputpath, string sheet)
        {
            List<string> returndata = new List<string>();
            using (FileStream stream = new FileStream(inputpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var xlPackage = new ExcelPackage(stream))
                {
                    ExcelWorksheet s = xlPackage.Workbook.Worksheets[sheet];
                    for (int col = s.Dimension.Start.Column; col <= s.Dimension.End.Column; col++)
                    {
                        string val = s.Cells[1, col].Text;
                        if (!string.IsNullOrEmpty(val))
                        {
                            returndata.Add(val);
                        }
                    }
                }

            }
            return returndata;
        }

        /// <summary>
        /// Lista arbetsblad i filen
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string[] GetSheets2(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }
            List<string> s = new List<string>();
            // Lists sheet names in workbook order through Syncfusion XlsIO, opening the file
            // read-only inside the ExcelEngine using block.
            using (ExcelEngine excelEngine = new ExcelEngine())
            {
                excelEngine.Excel.Workbooks.OpenReadOnly(path);
                IWorksheets sheets = excelEngine.Excel.Workbooks[0].Worksheets;
                for (int index = 0; index < sheets.Count; index++)
                {
                    s.Add(sheets[index].Name);
                }

                return s.ToArray();
            }
        }

        /// <summary>
        /// Same heading scan as the path overload, for a sheet that is already open. The sheet must
        /// have content, because Dimension is null on an empty one.
        /// </summary>
        public static List<string> GetColumnNames(ExcelWorksheet s)
        {
            List<string> returndata = new List<string>();
            for (int col = s.Dimension.Start.Column; col <= s.Dimension.End.Column; col++)
            {
                string val = s.Cells[1, col].Text;
                if (!string.IsNullOrEmpty(val))
                {
                    returndata.Add(val);
                }
            }
            return returndata;
        }


        /// <summary>
        /// Lista arbetsblad i filen
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string[] GetSheets(string path)
        {
            // Returns the same list as GetSheets2, but through OfficeOpenXml. Failures, including
            // a missing file, are logged and rethrown unchanged.
            try
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException();
                }
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var xlPackage = new ExcelPackage(stream))
                    {
                        return xlPackage.Workbook.Worksheets.Select(x => x.Name).ToArray();

                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte hämta ut sheets från workbook", ex);
                throw;
            }
        }


        /// <summary>
        /// Hämta datatyp för cell
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static Type CellDataType(ExcelWorksheet sheet, string cell)
        {
            try
            {
                int row = RowFromCellName(cell);
                return CellDataType(sheet, cell, row);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellDataType({0}): {1}", cell, ex.Message)); ;
            }
        }

        /// <summary>
        /// Hämta datatyp.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Type CellDataType(ExcelWorksheet sheet, string col, int row)
        {
            return CellDataType(sheet, ColAsInt(col), row);
        }

        /// <summary>
        /// Hämta datatyp.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Type CellDataType(ExcelWorksheet sheet, int col, int row)
        {
            try
            {
                // An empty cell reports string; otherwise this returns the runtime type of the
                // stored value, e.g. double for a number. LoadSheetIntoTable uses this to type its
                // columns.
                Type celltype = typeof(string);
                var co = sheet.Cells[row, col].Value;
                if (co != null)
                {
                    celltype = co.GetType();
                }
                return celltype;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellDataType({0}{1}): {2}", col, row, ex.Message));
            }
        }

        public static DateTime? CellAsDate(ExcelWorksheet sheet, string col, int row)
        {
            try
            {
                DateTime? returndata = null;
                // ColFromCellName lets col be either letters or a full cell name, but the row
                // always comes from the row argument. The cast needs the stored value to be a
                // double or null; a string or DateTime value throws here and is wrapped below.
                var v = (double?)sheet.Cells[row, ColAsInt(ColFromCellName(col))].Value;

                if (v != null && v.HasValue)
                {
                    // Converts an OLE Automation serial number: the whole part counts days and the
                    // fraction is the time of day, so a value ending in .5 is noon.
                    return DateTime.FromOADate(v.Value);
                }
                return returndata;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsDate({0}{1}): {2}", col, row, ex.Message)); ;
            }
        }

        public static decimal? CellAsDecimal(ExcelWorksheet sheet, string cell)
        {
            try
            {
                return CellAsDecimal(sheet, ColFromCellName(cell), RowFromCellName(cell));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsDecimal({0}): {1}", cell, ex.Message)); ;
            }
        }

        public static decimal? CellAsDecimal(ExcelWorksheet sheet, string col, int row)
        {
            return CellAsDecimal(sheet, ColAsInt(col), row);
        }

        public static decimal? CellAsDecimal(ExcelWorksheet sheet, int col, int row)
        {
            try
            {
                decimal? returndata = null;
                var c = sheet.Cells[row, col];
                if (c?.Value != null)
                {
                    decimal d;
                    // Parsed from the stored value in the current culture, so the sheet's number
                    // format does not change the result: a cell holding 1.2345 shown as 1.23 yields
                    // 1.2345.
                    if (decimal.TryParse(c.Value.ToString(), out d))
                    {
                        returndata = d;
                    }
                    else
                    {
                        // Fallback for cultures that use a comma as decimal separator: with
                        // Swedish settings "1.5" fails TryParse, becomes "1,5" and converts to
                        // 1.5. A value that neither form accepts throws with the message below,
                        // and is wrapped again with the cell position.
                        try
                        {
                            returndata = Convert.ToDecimal(c.Value.ToString().Replace(".", ","));
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Det går inte att omvandla \"{0}\" till ett decimaltal: {1}", c.Value, ex.Message));
                        }
                    }
                }
                return returndata;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsDecimal({0}{1}): {2}", col, row, ex.Message)); ;
            }
        }

        public static int? CellAsInt(ExcelWorksheet sheet, string col, int row)
        {
            return CellAsInt(sheet, ColAsInt(col), row);
        }

        /// <summary>
        /// A stored number 3 prints as "3" and parses to 3, while 3.5 does not parse and gives
        /// null.
        /// </summary>
        public static int? CellAsInt(ExcelWorksheet sheet, int col, int row)
        {
            try
            {
                int? returndata = null;
                var v = sheet.Cells[row, col];
                if (v != null)
                {
                    int d;
                    // Also parsed from the stored value. An empty cell or a non-integer value
                    // gives null instead of throwing.
                    if (Int32.TryParse(v.Value?.ToString(), out d))
                    {
                        returndata = d;
                    }
                }
                return returndata;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CellAsInt({0}{1}): {2}", col, row, ex.Message)); ;
            }
        }


        /// <summary>
        /// Works on a full cell name: ColAsInt reads the letters and RowFromCellName the digits, so
        /// "D9" writes column 4, row 9.
        /// </summary>
        public static void SetCellValue(ExcelWorksheet sheet, string cell, object value)
        {
            SetCellValue(sheet, ColAsInt(cell), RowFromCellName(cell), value);
        }

        /// <summary>
        /// Renames heading cells in row 1 of the named sheet and saves the file in place. For each
        /// pair, the first heading whose trimmed, upper-cased text equals the trimmed, upper-cased
        /// key gets the new value, so key "name" matches " Name ". Keys with no match are skipped.
        /// </summary>
        public static void ConvertColumnNames(string path, KeyValuePair<string, string>[] keyValuePair, string sheet)
        {
            using (ExcelPackage excelPackage = new ExcelPackage(new FileInfo(path)))
            {
                ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets[sheet];
                foreach (KeyValuePair<string, string> kv in keyValuePair)
                {
                    int startCol = worksheet.Dimension.Start.Column;
                    int endCol = worksheet.Dimension.End.Column;
                    ExcelRangeBase cell = worksheet.Cells[1, startCol, 1, endCol].FirstOrDefault(x => x.Value?.ToString().Trim().ToUpper() == kv.Key.Trim().ToUpper());
                    if (cell != null && cell.Columns == 1)
                    {
                        worksheet.Cells[1, cell.Start.Column].Value = kv.Value;
                    }
                }
                excelPackage.Save();
            }
        }

        public static void SetCellValue(ExcelWorksheet sheet, string col, int row, object value)
        {
            SetCellValue(sheet, ColAsInt(col), row, value);
        }

        /// <summary>
        /// Errors, such as an empty sheet with no Dimension, are only logged, so a failed auto-fit
        /// never stops the caller.
        /// </summary>
        public static void AutoFitCells(ExcelWorksheet sheet)
        {
            try
            {
                var startcol = sheet.Dimension.Start.Column;
                var startrow = sheet.Dimension.Start.Row;
                var lastcol = sheet.Dimension.End.Column;
                var lastrow = sheet.Dimension.End.Row;

                sheet.Cells[startrow, startcol, lastrow, lastcol].AutoFitColumns();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte sätta bredd automatiskt", ex);
            }
        }
        /// <summary>
        /// Sätter värde på matematisk position.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        public static void SetCellValue(ExcelWorksheet sheet, int col, int row, object value)
        {
            try
            {
                sheet.Cells[row, col].Value = value;
            }
            catch (Exception ex)
            {
                string msg = string.Format("SetCellValue(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// A null value leaves the cell untouched. Each "&lt;r&gt;" in the text is replaced with
        /// the target row, so "A&lt;r&gt;*B&lt;r&gt;" set on row 7 becomes A7*B7.
        /// </summary>
        public static void SetFormula(ExcelWorksheet sheet, int col, int row, object value)
        {
            try
            {
                if (value == null)
                {
                    return;
                }
                sheet.Cells[row, col].Formula = value.ToString().Replace("<r>", row.ToString());
            }
            catch (Exception ex)
            {
                string msg = string.Format("SetFormula(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Nyckelkolumner ska ha * som förstaa tecken
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static DataTable LoadSheetIntoTable(string fileName, string sheetName, string startCell, bool everythingAsString)
        {
            // Headings start at startCell and run right until a blank or whitespace-only cell;
            // data rows start directly below and run down until the first column is empty. With
            // startCell "B3" and headings in B3:D3, rows 4, 5 and onward are read from columns B
            // to D until B is empty, and the first row's reference is "B4".
            try
            {
                ExcelWorksheet indata_sheet = null;
                if (string.IsNullOrEmpty(fileName))
                {
                    throw new Exception("Inget filnamn har angetts på ExcelController.");
                }
                if (!File.Exists(fileName))
                {
                    throw new Exception(string.Format("Angiven fil \"{0}\" finns inte. Kontrollera sökvägen och försök igen.", fileName));
                }

                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var xlPackage = new ExcelPackage(stream))
                    {
                        if (string.IsNullOrEmpty(sheetName))
                        {
                            //hämta ut första bladet
                            indata_sheet = xlPackage.Workbook.Worksheets.First();
                        }
                        else
                        {
                            indata_sheet = xlPackage.Workbook.Worksheets[sheetName];
                        }
                        DataTable returndata = new DataTable(indata_sheet.Name);

                        // ColAsInt and RowFromCellName both accept the full start cell: "B3" gives
                        // column 2 and row 3.
                        int col = ColAsInt(startCell);
                        int row = RowFromCellName(startCell);
                        int colX = col;
                        int rowX = row;
                        string colheading = CellAsString(indata_sheet, colX, rowX);
                        while (!string.IsNullOrWhiteSpace(colheading))
                        {
                            // Each column's type comes from the first data cell under its heading,
                            // so an empty first data cell makes the column string, and later rows
                            // must convert to that type.
                            Type celltype = everythingAsString ? typeof(string) : CellDataType(indata_sheet, colX, rowX + 1);
                            // '*' and '+' may appear anywhere in a heading and are removed
                            // afterwards, so "*+Id" becomes column Id, marked as both key and
                            // force-null. Two headings that are equal after stripping make
                            // Columns.Add throw.
                            bool isKey = colheading.IndexOf('*') >= 0;
                            bool forceNull = colheading.IndexOf('+') >= 0;
                            foreach (var c in new string[] { "*", "+" })
                            {
                                colheading = colheading.Replace(c, "");
                            }

                            var dc = new DataColumn(colheading, celltype);
                            if (isKey) { dc.ExtendedProperties.Add(ColumnInKeyPropertyName, true); }
                            if (forceNull) { dc.ExtendedProperties.Add(ColumnForceNull, true); }
                            returndata.Columns.Add(dc);

                            colX++;
                            colheading = CellAsString(indata_sheet, colX, rowX);
                        }

                        //Spara cellreferensen för att kunna spara tillbaka värdena
                        returndata.Columns.Add(new DataColumn(CellReferenceColumnName, typeof(string)));

                        rowX++;
                        colX = col;

                        //Check for data and load if there is
                        string cellContent = CellAsString(indata_sheet, colX, rowX);
                        // Only the start column decides where the data ends, and only an empty
                        // string stops the loop; unlike the heading check, a cell holding only
                        // spaces still counts as a row.
                        while (!string.IsNullOrEmpty(cellContent))
                        {
                            // Adds a row of DBNull values first, so empty cells keep DBNull rather
                            // than an empty string.
                            var dr = returndata.Rows.Add(new object[] { });
                            dr[CellReferenceColumnName] = CellNameFromColRow(col, rowX);
                            // Stops one short of Columns.Count, so the reference column, which was
                            // added last, is not read from the sheet.
                            for (int c = 0; c < (returndata.Columns.Count - 1); c++)
                            {
                                try
                                {
                                    var v = indata_sheet.Cells[rowX, c + col].Value;
                                    // cellContent is refreshed here only for the error message;
                                    // after the row, the loop's end test reads the start column
                                    // again.
                                    cellContent = CellAsString(indata_sheet, c + col, rowX);

                                    if (v != null)
                                    {
                                        // Assignment converts the value to the column's type. A
                                        // value that does not convert, such as text under a double
                                        // column, throws and is reported with its row, column and
                                        // value.
                                        dr[c] = v;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format("Indatafel, rad {0}, kolumn {1}, värde \"{2}\": {3}", rowX, c + col, cellContent, ex));
                                }
                            }

                            rowX++;
                            colX = col;

                            //Read new data and loop
                            cellContent = CellAsString(indata_sheet, colX, rowX);
                        }

                        return returndata;
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("LoadExcelDataIntoTable(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                // Logged, then rethrown unchanged, so callers see the original exception type.
                throw;
            }
        }

        /// <summary>
        /// Writes dt's headings at startCell and each row beneath them, all as strings: every value
        /// goes through Convert.ToString and TrimEnd, so DBNull becomes empty text and numbers are
        /// stored as text. With startCell "C2" and three columns, the headings fill C2:E2 and the
        /// first row fills C3:E3. A table from LoadSheetIntoTable still has its reference column,
        /// which is written like any other column.
        /// </summary>
        public static void SaveDataTableAsSheet(ExcelWorksheet sheet, DataTable dt, string startCell, bool everythingAsString)
        {
            try
            {
                int col = ColAsInt(startCell);
                int row = RowFromCellName(startCell);
                int colX = col;
                int rowX = row;

                //Column heading
                foreach (DataColumn c in dt.Columns)
                {
                    SetCellValue(sheet, colX, rowX, c.ColumnName);
                    colX++;
                }
                rowX++;

                foreach (DataRow dr in dt.Rows)
                {
                    colX = col;
                    for (; colX < (dt.Columns.Count + col); colX++)
                    {
                        string dataval = (Convert.ToString(dr[colX - col]).TrimEnd());
                        SetCellValue(sheet, colX, rowX, dataval);
                    }
                    rowX++;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveDataTableAsSheet(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Hämta id-kolumner
        /// </summary>
        /// <returns></returns>
        public static DataColumn[] GetColumnsInKey(DataTable dt)
        {
            List<DataColumn> returndata = new List<DataColumn>();
            // Only the presence of the key is checked, not its value. Columns come back in table
            // order, as an empty array if none are marked.
            foreach (DataColumn c in dt.Columns)
            {
                if (c.ExtendedProperties.ContainsKey(ColumnInKeyPropertyName))
                {
                    returndata.Add(c);
                }
            }
            return returndata.ToArray();
        }

        /// <summary>
        /// Hämta kolumner där tomma strängar ska omvandlas till null-värden
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DataColumn[] GetForcedNullCols(DataTable dt)
        {
            List<DataColumn> returndata = new List<DataColumn>();
            // Same presence test, applied to the force-null mark.
            foreach (DataColumn c in dt.Columns)
            {
                if (c.ExtendedProperties.ContainsKey(ColumnForceNull))
                {
                    returndata.Add(c);
                }
            }
            return returndata.ToArray();
        }
    }
}
