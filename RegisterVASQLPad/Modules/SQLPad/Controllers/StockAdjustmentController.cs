/*
 * Reads a tab-separated stock value report from a text file, strips its page headers and passes
 * the parsed rows to SqlPadAdminController.AdjustStock, which posts the stock corrections. Execute
 * drives the sequence: it parses the whole file first and then opens a controller that is disposed
 * once adjusting ends, so a parse error stops the run before any connection is made. A separate
 * helper writes items out again as a tab-separated file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using BELNOLIOCommonClasses.Logging;
using RegisterVASQLPad.Modules.SQLPad.Models;

namespace RegisterVASQLPad.Modules.SQLPad.Controllers
{
    public class StockAdjustmentController
    {
        /// <summary>
        /// Writes a fixed header row and one line per item, with every number given exactly four
        /// decimals in the current culture's format, e.g. 2.5 as "2.5000" or "2,5000". Errors are
        /// logged and not thrown.
        /// </summary>
        private static void SaveReportAsTabbedText(string fileName, StockValueReportItem[] items)
        {
            try
            {
                var sb = new StringBuilder();

                // rubriker
                sb.Append("artnr");
                sb.Append("\t");
                sb.Append("Namn");
                sb.Append("\t");
                sb.Append("Enhet");
                sb.Append("\t");
                sb.Append("Lagerplats");
                sb.Append("\t");
                sb.Append("Antal");
                sb.Append("\t");
                sb.Append("Pris_st");
                sb.Append("\t");
                sb.Append("Frakt_st");
                sb.Append("\t");
                sb.Append("Varde_st");
                sb.Append("\t");
                sb.Append("Totalvarde");
                sb.AppendLine("");

                foreach (var item in items)
                {
                    sb.Append(item.ArtNo);
                    sb.Append("\t");
                    sb.Append(item.Name);
                    sb.Append("\t");
                    sb.Append(item.Unit);
                    sb.Append("\t");
                    sb.Append(item.PlaceInStock);
                    sb.Append("\t");
                    sb.Append(item.Quantity.ToString("0.0000")); // fyra decimaler på antal
                    sb.Append("\t");
                    sb.Append(item.PriceEach.ToString("0.0000"));
                    sb.Append("\t");
                    sb.Append(item.CargoEach.ToString("0.0000"));
                    sb.Append("\t");
                    sb.Append(item.ValueEach.ToString("0.0000"));
                    sb.Append("\t");
                    sb.Append(item.TotalValue.ToString("0.0000"));
                    sb.AppendLine("");
                }

                using (TextWriter tr = new StreamWriter(fileName))
                {
                    tr.Write(sb.ToString());
                    tr.Close();
                }

            }
            catch (Exception besterr)
            {
                string msg = string.Format("SaveReportAsTabbedText({0}): {1}", fileName, besterr.Message);
                LogController.Instance.ItemError(msg, besterr);
            }
        }

        /// <summary>
        /// Data lines are those between the first line starting with 40 dashes and the next such
        /// line. A line containing Sida: between tabs marks a page header: it and every line
        /// through the next dashed line are skipped, and the line after that is parsed as data. For
        /// header, dashes, row1, row2, a Sida line, more header, dashes, row3 and dashes, three
        /// items come back. Errors are rethrown with the method name prefixed.
        /// </summary>
        private static StockValueReportItem[] WashAdminStockValueFile(string aFile)
        {
            var items = new List<StockValueReportItem>();
            // Reads with the system default ANSI code page unless the file starts with a byte
            // order mark, which then decides the encoding.
            using (TextReader tr = new StreamReader(aFile, System.Text.Encoding.Default, true))
            {
                try
                {
                    string line = "";
                    line = tr.ReadLine();

                    //
                    // leta fram och hoppa förbi rubrikinformationen
                    //
                    while (!line.StartsWith("----------------------------------------"))
                    {
                        line = tr.ReadLine();
                    }
                    line = tr.ReadLine();

                    while (!line.StartsWith("----------------------------------------"))
                    {
                        if (line.Contains("\tSida:\t"))
                        {
                            //
                            // läs förbi sidrubriken på nästa sida
                            //
                            while (!line.StartsWith("----------------------------------------"))
                            {
                                line = tr.ReadLine();
                            }
                            line = tr.ReadLine();
                        }

                        var item = new StockValueReportItem(line);
                        items.Add(item);

                        line = tr.ReadLine();
                    }

                    return items.ToArray();

                }
                catch (Exception error)
                {
                    throw new Exception(string.Format("WashAdminStockValueFile(): {0}", error.Message));
                }
                finally
                {
                    tr.Close();
                }
            }

        }

        /// <summary>
        /// Parsing happens before the controller is created, and using disposes the controller and
        /// its ODBC helper even when AdjustStock throws.
        /// </summary>
        public static void Execute(string fileName)
        {
            LogController.Instance.ItemInfo("Läser in lagervärdeslista...");
            var reportIn = WashAdminStockValueFile(fileName);

            using (var controller = new SqlPadAdminController())
            {
                controller.AdjustStock(reportIn);
            }
        }

    }
}
