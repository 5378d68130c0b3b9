/*
 * Builds counter bookings from an Excel sheet that lists verifications by the three keys Aar_id,
 * Ver_serie and Ver_nr. CreateVerificationCounterBooking reads the sheet, and Parse turns its rows
 * into key triples. VerificationsToCounterBook first rejects the whole batch if any listed series
 * is inactive, then reads each verification's header date and its rows from the database. The
 * finished Verification objects go in one call to SqlPadAdminController. Each database lookup
 * opens its own helper and disposes it right afterwards.
 */
using RegisterVACommon.Controllers;
using RegisterVASQLPad.Modules.SQLPad.Controllers;
using RegisterVASQLPad.SQLPad.Models;
using BELNOLIO.Adk;
using BELNOLIOCommonClasses.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace RegisterVASQLPad.SQLPad.Controllers
{
    public class VerificationController
    {
        public static void CreateVerificationCounterBooking(string fileName)
        {
            LogController.Instance.ItemInfo($"Läser in Excel fil innehållande underlag för ändringsverifikationer...");

            // Loading, parsing and every lookup finish before the admin controller is created, so
            // an inactive series or a read error throws before anything is handed over.
            DataTable exceldata = ExcelController.LoadSheetIntoTable(fileName, string.Empty, "A1", true);
            Input[] inputs = Parse(exceldata);
            Verification[] verifications = VerificationsToCounterBook(inputs);

            // The controller is disposed as soon as the call returns or throws; if it throws, the
            // closing log line is not written.
            using (SqlPadAdminController cntrl = new SqlPadAdminController())
            {
                cntrl.CreateVerificationCounterBooking(verifications);
            }

            LogController.Instance.ItemInfo($"Inläsning av Excel fil innehållande underlag för ändringsverifikationer har avslutats.");
        }

        /// <summary>
        /// Only the first three cells of each row are used, as Aar_id, Ver_serie and Ver_nr. Rows
        /// with a blank or missing key are logged and skipped, and the kept values are trimmed.
        /// </summary>
        private static Input[] Parse(DataTable exceldata)
        {
            List<Input> parsedInputs = new List<Input>();
            DataRowCollection rows = exceldata.Rows;
            int rowCount = rows.Count;
            if (rowCount > 0)
            {
                for (int i = 0; i < rowCount; i++)
                {
                    // The sheet is read as text; an empty cell (DBNull) gives null.
                    IEnumerable<string> lineStrings = rows[i].ItemArray.Select(x => x as string);
                    // ElementAtOrDefault gives null when a row has fewer than three cells, and the
                    // blank check below treats that like an empty cell.
                    string aarId = lineStrings.ElementAtOrDefault(0);
                    string verSerie = lineStrings.ElementAtOrDefault(1);
                    string verNr = lineStrings.ElementAtOrDefault(2);

                    if (string.IsNullOrWhiteSpace(aarId) || string.IsNullOrWhiteSpace(verSerie) || string.IsNullOrWhiteSpace(verNr))
                    {
                        // i is zero-based, so the first row of the table is reported as row 1.
                        LogController.Instance.AddEventDebug($"CreateVerificationCounterBooking(): Bokf. år, verifikationsserie eller verifikationsnummer saknas i Excelfilen för rad {i + 1}", $"CreateVerificationCounterBooking()");
                        continue;
                    }

                    Input parsedInput = new Input()
                    {
                        Aar_id = aarId.Trim(),
                        Ver_serie = verSerie.Trim(),
                        Ver_nr = verNr.Trim(),
                    };
                    parsedInputs.Add(parsedInput);
                }
            }
            return parsedInputs.ToArray();
        }

        /// <summary>
        /// Returns one Verification per header row found, each filled with the rows the second
        /// query selects. Inputs with no header row are dropped without a message, and a
        /// verification whose row query finds nothing keeps its empty Rows list.
        /// </summary>
        private static Verification[] VerificationsToCounterBook(Input[] inputs)
        {
            List<Verification> counterBookDbSets = new List<Verification>();

            // The series check runs before any per-input lookup, so a single inactive series stops
            // the whole file with an exception that lists those series.
            string inActiveVerSeries = VerSeriesInActive(inputs);
            if (!string.IsNullOrWhiteSpace(inActiveVerSeries))
            {
                string message = "Excelfilen innehåller inaktiva verifikationsserier: " + inActiveVerSeries + ". Avbryter!";
                LogController.Instance.NewMessage(message);
                throw new Exception(message);
            }

            // OleDb binds ? placeholders by position, in the order the parameters are added below;
            // the names p1 to p3 play no part in the matching.
            string sql = "select tdatum from ver where aar_id = ? and ver_serie = ? and ver_nr = ?";
            foreach (Input input in inputs)
            {
                using (DataTable dt = new DataTable())
                {
                    using (BELNOLIO.Helpers.ODBC.ODBCHelper odh = AdkUtils.GetSQLHelper(true))
                    {
                        List<OleDbParameter> parameters = new List<OleDbParameter>()
                        {
                            new OleDbParameter("p1", input.Aar_id),
                            new OleDbParameter("p2", input.Ver_serie),
                            new OleDbParameter("p3", input.Ver_nr),
                        };

                        using (OleDbCommand cmd = new OleDbCommand(sql, odh.Connection))
                        {
                            if (parameters.Count > 0)
                            {
                                cmd.Parameters.AddRange(parameters.ToArray());
                            }
                            using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                            {
                                dt.TableName = "Verifikationshuvud";
                                da.Fill(dt);
                            }
                        }
                    }

                    if (dt.Rows.Count == 0)
                    {
                        continue;
                    }

                    // If one key returns several header rows, each one becomes its own
                    // Verification and later receives its own set of rows.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        // A null tdatum becomes DateTime.MinValue rather than an error. Info joins
                        // series and number with no space, so series A and number 12 give A12.
                        Verification dbSet = new Verification()
                        {
                            Aar_id = input.Aar_id,
                            Ver_serie = input.Ver_serie,
                            Ver_nr = input.Ver_nr,
                            Date1 = dr["tdatum"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["tdatum"]),
                            Info = $"Motkontering på verifikationsnummer {input.Ver_serie}{input.Ver_nr}",
                        };
                        counterBookDbSets.Add(dbSet);
                    }
                }
            }

            // Skips the second round of queries when no input matched a header.
            if (!counterBookDbSets.Any())
            {
                return counterBookDbSets.ToArray();
            }

            string sqlRows = "select * from verrad where aar_id = ? and ver_serie = ? and ver_nr = ? and definitiv = 1 and struken = 0";
            foreach (Verification dbSet in counterBookDbSets)
            {
                using (DataTable dt = new DataTable())
                {
                    using (BELNOLIO.Helpers.ODBC.ODBCHelper odh = AdkUtils.GetSQLHelper(true))
                    {
                        List<OleDbParameter> parameters = new List<OleDbParameter>()
                        {
                            new OleDbParameter("p1", dbSet.Aar_id),
                            new OleDbParameter("p2", dbSet.Ver_serie),
                            new OleDbParameter("p3", dbSet.Ver_nr),
                        };

                        using (OleDbCommand cmd = new OleDbCommand(sqlRows, odh.Connection))
                        {
                            if (parameters.Count > 0)
                            {
                                cmd.Parameters.AddRange(parameters.ToArray());
                            }
                            using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                            {
                                dt.TableName = "Verifikationsrader";
                                da.Fill(dt);
                            }
                        }
                    }

                    if (dt.Rows.Count == 0)
                    {
                        continue;
                    }

                    List<VerificationRow> rows = new List<VerificationRow>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        var ntv = new VerificationRow();
                        ntv.Date1 = dr["datum"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["datum"]);
                        ntv.Account = (dr["konto"] == DBNull.Value ? string.Empty : dr["konto"].ToString()).Trim();
                        // belopp is scaled by 0.01, so a stored 12345 gives 123.45; a null amount
                        // gives 0.
                        ntv.Amount = (dr["belopp"] == DBNull.Value ? 0d : Convert.ToDouble(dr["belopp"])) * 0.01d;
                        // Quantity is set only when kvant has a value; otherwise it stays null
                        // rather than 0.
                        if (dr["kvant"] != DBNull.Value)
                        {
                            ntv.Quantity = Convert.ToDouble(dr["kvant"]);
                        }
                        // Text columns map null to an empty string and are trimmed, so these
                        // fields are never null.
                        ntv.Profit_centre = (dr["resenh"] == DBNull.Value ? string.Empty : dr["resenh"].ToString()).Trim();
                        ntv.Project = (dr["projekt"] == DBNull.Value ? string.Empty : dr["projekt"].ToString()).Trim();
                        ntv.Sub_account = (dr["subkonto"] == DBNull.Value ? string.Empty : dr["subkonto"].ToString()).Trim();
                        ntv.Info = (dr["info"] == DBNull.Value ? string.Empty : dr["info"].ToString()).Trim();
                        ntv.Ksign = (dr["ksign"] == DBNull.Value ? string.Empty : dr["ksign"].ToString()).Trim();
                        ntv.Date2 = dr["kdatum"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["kdatum"]);
                        rows.Add(ntv);
                    }
                    // Replaces the initial empty list, which happens only when at least one row
                    // was found.
                    dbSet.Rows = rows;
                }
            }
            return counterBookDbSets.ToArray();
        }

        /// <summary>
        /// Returns the inactive series among the inputs as a comma-separated list, or an empty
        /// string when none of them is inactive. Each input series is bound as its own ? in an IN
        /// list, so two inputs give in (?,?).
        /// </summary>
        private static string VerSeriesInActive(IEnumerable<Input> inputs)
        {
            List<string> seriesList = inputs.Select(x => x.Ver_serie).ToList();
            // Empty input still needs one placeholder, because in () is not valid SQL, so an empty
            // string is bound in its place.
            if (seriesList.Count == 0)
            {
                seriesList.Add(string.Empty);
            }
            string placeholders = string.Join(",", seriesList.Select(x => "?"));

            using (BELNOLIO.Helpers.ODBC.ODBCHelper odh = AdkUtils.GetSQLHelper(true))
            {
                DataTable dt = new DataTable();
                using (OleDbCommand cmd = new OleDbCommand($"select serie from verserie where aktiv = 0 and serie in ({placeholders})", odh.Connection))
                {
                    for (int i = 0; i < seriesList.Count; i++)
                    {
                        cmd.Parameters.Add(new OleDbParameter("p" + (i + 1), seriesList[i]));
                    }
                    using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                    {
                        da.Fill(dt);
                    }
                }
                if (dt.Rows.Count == 0)
                {
                    return string.Empty;
                }
                return string.Join(", ", dt.Rows.Cast<DataRow>().Select(s => s[0]));
            }
        }

        /// <summary>
        /// Holds one parsed sheet row's three keys, already trimmed.
        /// </summary>
        private class Input
        {
            public string Aar_id { get; internal set; }
            public string Ver_serie { get; internal set; }
            public string Ver_nr { get; internal set; }
        }
    }
}
