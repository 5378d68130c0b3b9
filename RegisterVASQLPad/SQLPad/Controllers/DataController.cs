/*
 * Writes a DataTable to a delimited text file: one header line of column names, followed by one
 * line per row. CSV output uses commas and quoted fields, and any other format uses tabs. One
 * lazily created instance is shared through Instance. Failures are logged and then rethrown with
 * the file name in the message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace RegisterVASQLPad.SQLPad.Controllers
{
    public class DataController
    {
        private static DataController me;

        public static DataController Instance
        {
            get
            {
                if (me == null)
                {
                    me = new DataController();
                }
                return me;
            }
        }

        /// <summary>
        /// Export a datatable to a comma or tab separated text file.
        /// </summary>
        /// <param name="dt">Datatable containing the data</param>
        /// <param name="txtFormat">CSV or TabSeparated</param>
        public void ExportDataTableAsText(string fileName, DataTable dt, TextFormat txtFormat)
        {
            try
            {
                List<string> lines = new List<string>();
                // Any TextFormat value other than CSV falls back to the tab separator.
                string separator = "";

                switch (txtFormat)
                {
                    case TextFormat.CSV:
                        separator = ",";
                        break;
                    case TextFormat.TabSeparated:
                        separator = "\t";
                        break;
                    default:
                        separator = "\t";
                        break;
                }

                List<string> columns = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    switch (txtFormat)
                    {
                        case TextFormat.CSV:
                            // CSV quotes every header and value, and embedded double quotes are
                            // doubled.
                            columns.Add("\"" + dc.ColumnName.Replace("\"", "\"\"") + "\"");
                            break;
                        case TextFormat.TabSeparated:
                            columns.Add(dc.ColumnName);
                            break;
                        default:
                            columns.Add(dc.ColumnName);
                            break;
                    }
                }
                // The header line goes first, so the file has at least one line even when the
                // table has no rows.
                lines.Add(string.Join(separator, columns));

                foreach (DataRow row in dt.Rows)
                {
                    List<string> rows = new List<string>();
                    foreach (DataColumn dc in dt.Columns)
                    {
                        string colVal = string.Empty;
                        switch (txtFormat)
                        {
                            case TextFormat.CSV:
                                // The value is trimmed at the end, its quotes are doubled and the
                                // whole is wrapped in quotes; for example say "hi" becomes "say
                                // ""hi""". A DBNull cell converts to an empty string and gives "".
                                colVal = string.Format("\"{0}\"", Convert.ToString(row[dc.ColumnName]).TrimEnd().Replace("\"", "\"\""));
                                break;
                            case TextFormat.TabSeparated:
                                colVal = Convert.ToString(row[dc.ColumnName]).TrimEnd();
                                break;
                            default:
                                colVal = Convert.ToString(row[dc.ColumnName]).TrimEnd();
                                break;
                        }
                        // In every format, tabs and line breaks are written as the two-character
                        // sequences \t, \n and \r, so no value can split a record across lines or,
                        // in tab mode, across columns. This runs after CSV quoting, so the escapes
                        // end up inside the quotes.
                        colVal = colVal.Replace("\t", "\\t");
                        colVal = colVal.Replace("\n", "\\n");
                        colVal = colVal.Replace("\r", "\\r");
                        rows.Add(colVal);
                    }
                    lines.Add(string.Join(separator, rows));
                }
                // WriteAllLines replaces any existing file and writes UTF-8 with a byte order
                // mark.
                File.WriteAllLines(fileName, lines, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                string message = string.Format("ExportAsCSV({0}): {1}", fileName, ex.Message);
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(message, ex);
                // The new exception carries only the message text; the original exception is kept
                // only in the logged error.
                throw new Exception(message);
            }
        }
    }
}
