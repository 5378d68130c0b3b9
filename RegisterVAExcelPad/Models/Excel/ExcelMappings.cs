/*
 * Saves and loads a list of old-to-new Excel name pairs as a two-column worksheet, using EPPlus.
 * SerializeToExcel writes a header row and then one row per pair. DeserializeFromExcel reads the
 * pairs back from the first worksheet and skips that header row. Both methods log any exception
 * and rethrow it. ExcelMappings also wraps the same list so that it can be stored with
 * XmlSerializer.
 */
using BELNOLIOCommonClasses.Logging;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;


namespace RegisterVAExcelPad.Models.Excel
{
    public class ExcelMappings
    {
        public ExcelMappings()
        {
            Mappings = new List<ExcelMappning>();
        }

        /// <summary>
        /// For XmlSerializer, each entry is written as a repeated "Mapping" element directly under
        /// the root, with no wrapping list element.
        /// </summary>
        [XmlElement("Mapping")]
        public List<ExcelMappning> Mappings { get; set; }


        public static void SerializeToExcel(List<ExcelMappning> items, string filename)
        {
            try
            {
                // When the file already exists, ExcelPackage opens it, so any worksheets after the
                // first stay in the saved file.
                using (ExcelPackage excel = new ExcelPackage(new FileInfo(filename)))
                {
                    var ws = excel.Workbook.Worksheets.FirstOrDefault();
                    if (ws != null)
                    {
                        // Removes the first existing sheet, so rewriting a file that this method
                        // created replaces its single mapping sheet instead of adding a second
                        // sheet with the same name.
                        excel.Workbook.Worksheets.Delete(ws);
                    }

                    ws = excel.Workbook.Worksheets.Add("mappningar");

                    ws.Cells[1, 1].Value = "Gammalt namn";
                    ws.Cells[1, 2].Value = "Nytt namn";


                    // Row 1 holds the two headers, so data starts at row 2. For example, three
                    // mappings fill rows 2, 3 and 4.
                    int r = 2;
                    foreach (var item in items)
                    {
                        ws.Cells[r, 1].Value = item.OldExcelName;
                        ws.Cells[r, 2].Value = item.NewExcelName;


                        r++;
                    }



                    excel.Save();

                }
            }
            catch (Exception ex)
            {

                LogController.Instance.ItemError("Kunde inte spara mappningar", ex);
                // Rethrows after logging, with the stack trace kept, so the caller still sees the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Reads column 1 as the old name and column 2 as the new name for every used row, starting
        /// after the first row of the used range. The header row written by SerializeToExcel is
        /// therefore skipped.
        /// </summary>
        public static List<ExcelMappning> DeserializeFromExcel(string filename)
        {
            List<ExcelMappning> items = new List<ExcelMappning>();
            try
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (ExcelPackage excel = new ExcelPackage(stream))
                    {
                        var ws = excel.Workbook.Worksheets[1];
                        // Starts one row below the top of the used range. For a sheet with headers
                        // in row 1 and data in rows 2 to 4, r takes the values 2, 3 and 4.
                        for (int r = ws.Dimension.Start.Row + 1; r <= ws.Dimension.End.Row; r++)
                        {
                            ExcelMappning item = new ExcelMappning();
                            // Text gives each cell's displayed text, so numbers and dates come
                            // back formatted as shown.
                            item.OldExcelName = ws.Cells[r, 1].Text;
                            item.NewExcelName = ws.Cells[r, 2].Text;

                            items.Add(item);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda mappningar", ex);
                throw;
            }
            return items;
        }
    }

    public class ExcelMappning
    {
        public string OldExcelName { get; set; }       
        public string NewExcelName { get; set; }

        public ExcelMappning() { }
    }
}
