// Stand-in for Visma's ADK .NET wrapper (AdkNet4Wrapper.dll). Visma Administration is not rebuilt:
// its company database is one SQLite file, <companyPath>/foretag.db (schema: stubs/foretag.sql), and
// the records this API reads and writes are rows of that file's tables. The OleDb stand-in
// (stubs/System.Data.OleDb) runs the project's SQL on the same file, so what one writes the other
// reads.
//
// This file: the public surface (sort-order enums, error codes, session and record-buffer calls).
// Internals.cs holds the record buffer, value conversion and the sort-order map;
// Logic.cs holds the bits of Visma's own logic the routines need (document numbers, stock, prices).

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace AdkNet4Wrapper
{
    public static partial class Api
    {
        // ------------------------------------------------------------------------------------
        // Sort orders. The int values are this stand-in's own; SortOrderMap (Internals.cs) says
        // which table and key columns each one walks. The three enums use disjoint ranges.
        // ------------------------------------------------------------------------------------

        public enum ADK_SORT_ORDER
        {
            /// <summary>Any table: its primary key (articles: article number).</summary>
            ADK_SORT_ORDER_1 = 1,
            /// <summary>Any table: its primary key ("number" of the register).</summary>
            ADK_NUMBER = 2,
            /// <summary>Any table: its primary key (the code field only; article groups).</summary>
            ADK_SORT_BY_FIELD_ONLY = 3,
            /// <summary>art: artnr. Value 16 is what SQLPad casts for articles.</summary>
            ADK_SORT_BY_KEY2 = 16,
            /// <summary>kund: kundnr.</summary>
            SORT_NUMBER = 17,
            /// <summary>lev: levnr.</summary>
            RK2_SORT_BY_KEY = 20,
            /// <summary>kontakt: kontaktnr.</summary>
            CNT_BY_NUMBER = 30,
            /// <summary>rabavt: kod.</summary>
            ADK_ORDER_ON_KOD_31 = 31,
            /// <summary>enhet: kod.</summary>
            RK41_SORT_BY_UNIT_AND_CODE = 41,
            /// <summary>kundart: kundnr, artnr.</summary>
            CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX = 50,
            /// <summary>kundart: kundnr, artnr (the order used when inserting).</summary>
            CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX_INS = 51,
            /// <summary>rabrad: kod, artgrp.</summary>
            ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLEGROUP = 60,
            /// <summary>rabrad: kod, artnr.</summary>
            ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLENUMBER = 61,
            /// <summary>inkpris: artnr, levnr.</summary>
            RK123_SORT_BY_ARTNO_SUPNO = 123,
            /// <summary>inkpris: artnr, levnr, antal.</summary>
            RK124_SORT_BY_ARTNO_SUPNO_QUANTITY = 124,
        }

        public enum ADK_COUNTRY_SortOrders
        {
            /// <summary>land: kod.</summary>
            ADK_COUNTRY_Id = 200,
        }

        public enum ADK_PRI_SortOrders
        {
            /// <summary>pris: artnr, prisl, antal.</summary>
            ADK_PRI_Id = 300,
        }

        // ------------------------------------------------------------------------------------
        // Error codes (0 = OK). 116, 137 and 676 are the codes the launcher's diagnostics look
        // for; the rest are this stand-in's own.
        // ------------------------------------------------------------------------------------

        public const int ADKE_OK = 0;
        /// <summary>Company folder missing, or no foretag.db in it.</summary>
        public const int ADKE_COMPANY_NOT_FOUND = 116;
        /// <summary>Common-files folder missing (or not given).</summary>
        public const int ADKE_COMMON_FILES_NOT_FOUND = 137;
        /// <summary>User/password not in the company's adk_login table.</summary>
        public const int ADKE_LOGIN_FAILED = 676;
        public const int ADKE_NOT_OPEN = 1001;
        public const int ADKE_INVALID_HANDLE = 1002;
        public const int ADKE_UNKNOWN_TABLE = 1003;
        public const int ADKE_UNKNOWN_FIELD = 1004;
        /// <summary>The sort order does not apply to the buffer's table (or the table has no key).</summary>
        public const int ADKE_INVALID_SORT_ORDER = 1005;
        /// <summary>AdkFind: no record with the buffer's key.</summary>
        public const int ADKE_NOT_FOUND = 1006;
        /// <summary>AdkFirst on an empty table, AdkNext past the last record.</summary>
        public const int ADKE_END_OF_TABLE = 1007;
        /// <summary>AdkAdd/AdkUpdate: another record has the same primary key.</summary>
        public const int ADKE_DUPLICATE_KEY = 1008;
        /// <summary>AdkUpdate/AdkDeleteRecord without a positioned record.</summary>
        public const int ADKE_NO_CURRENT_RECORD = 1009;
        /// <summary>A value that does not convert to/from the field's type.</summary>
        public const int ADKE_INVALID_VALUE = 1010;
        /// <summary>A record the operation refers to is missing (article of a delivery, customer of a price).</summary>
        public const int ADKE_REFERENCE_NOT_FOUND = 1011;
        /// <summary>Manual delivery of an article that is not a stock article.</summary>
        public const int ADKE_NOT_STOCK_GOODS = 1012;
        /// <summary>Any other SQLite failure.</summary>
        public const int ADKE_DATABASE_ERROR = 1013;

        private static readonly Dictionary<int, string> ErrorTexts = new Dictionary<int, string>
        {
            { ADKE_OK, "OK" },
            { ADKE_COMPANY_NOT_FOUND, "Företaget hittades inte (sökvägen saknas eller saknar databas)" },
            { ADKE_COMMON_FILES_NOT_FOUND, "Sökvägen till gemensamma filer hittades inte" },
            { ADKE_LOGIN_FAILED, "Felaktigt användarnamn eller lösenord" },
            { ADKE_NOT_OPEN, "Inget företag är öppnat" },
            { ADKE_INVALID_HANDLE, "Ogiltigt posthandtag" },
            { ADKE_UNKNOWN_TABLE, "Okänt register" },
            { ADKE_UNKNOWN_FIELD, "Okänt fält" },
            { ADKE_INVALID_SORT_ORDER, "Sorteringsordningen gäller inte registret" },
            { ADKE_NOT_FOUND, "Posten hittades inte" },
            { ADKE_END_OF_TABLE, "Slut på registret" },
            { ADKE_DUPLICATE_KEY, "Posten finns redan" },
            { ADKE_NO_CURRENT_RECORD, "Ingen aktuell post" },
            { ADKE_INVALID_VALUE, "Ogiltigt värde för fältet" },
            { ADKE_REFERENCE_NOT_FOUND, "Posten som det hänvisas till saknas" },
            { ADKE_NOT_STOCK_GOODS, "Artikeln är ingen lagervara" },
            { ADKE_DATABASE_ERROR, "Databasfel" },
        };

        // ------------------------------------------------------------------------------------
        // Session (process-global: one open company at a time). Every public call takes Sync,
        // so calls from several threads run one at a time on the session's connection.
        // ------------------------------------------------------------------------------------

        /// <summary>File name of the company database inside the company folder.</summary>
        public const string CompanyDatabaseFileName = "foretag.db";

        /// <summary>How long a call waits for the OleDb stand-in's write lock (ms).</summary>
        public const int BusyTimeoutMs = 10000;

        private static readonly object Sync = new object();
        private static Session session;

        /// <summary>
        /// Opens the company in companyPath. 116: the company folder or its foretag.db is missing;
        /// 137: the common-files folder is missing; 676: user/password not in adk_login.
        /// An open session is closed first.
        /// </summary>
        public static int AdkOpen(string commonFilesPath, string companyPath, string user, string password)
        {
            lock (Sync)
            {
                CloseSession();

                if (string.IsNullOrWhiteSpace(companyPath) || !Directory.Exists(companyPath))
                    return Fail(ADKE_COMPANY_NOT_FOUND, "Company folder not found: " + companyPath);
                string dbPath = Path.Combine(companyPath, CompanyDatabaseFileName);
                if (!File.Exists(dbPath))
                    return Fail(ADKE_COMPANY_NOT_FOUND, "No " + CompanyDatabaseFileName + " in " + companyPath);
                if (string.IsNullOrWhiteSpace(commonFilesPath) || !Directory.Exists(commonFilesPath))
                    return Fail(ADKE_COMMON_FILES_NOT_FOUND, "Common-files folder not found: " + commonFilesPath);

                SqliteConnection conn = null;
                try
                {
                    conn = Session.OpenConnection(dbPath);
                    if (!Session.CheckLogin(conn, user, password))
                    {
                        conn.Dispose();
                        return Fail(ADKE_LOGIN_FAILED, "Login refused for user '" + user + "'");
                    }
                }
                catch (Exception ex)
                {
                    conn?.Dispose();
                    return Fail(ADKE_DATABASE_ERROR, ex.Message);
                }

                session = new Session(conn);
                return ADKE_OK;
            }
        }

        /// <summary>Closes the open company; every record buffer handle becomes invalid.</summary>
        public static void AdkClose()
        {
            lock (Sync)
            {
                CloseSession();
            }
        }

        /// <summary>Short Swedish text for an error code.</summary>
        public static string AdkGetErrorText(int code)
        {
            if (code < 0) code = -code; // AdkCreateData returns minus the code
            return ErrorTexts.TryGetValue(code, out var text) ? text : "Okänt fel " + code;
        }

        // ------------------------------------------------------------------------------------
        // Record buffers
        // ------------------------------------------------------------------------------------

        /// <summary>
        /// A record buffer for a table of the company database (name case-insensitive).
        /// Returns a handle &gt; 0, or minus an error code (-ADKE_NOT_OPEN, -ADKE_UNKNOWN_TABLE ...).
        /// </summary>
        public static int AdkCreateData(string table)
        {
            lock (Sync)
            {
                if (session == null) return -Fail(ADKE_NOT_OPEN, "AdkCreateData(" + table + ")");
                try
                {
                    var info = session.GetTable(table);
                    if (info == null) return -Fail(ADKE_UNKNOWN_TABLE, "No table '" + table + "'");
                    return session.AddBuffer(new RecordBuffer(info));
                }
                catch (Exception ex)
                {
                    return -Fail(ADKE_DATABASE_ERROR, ex.Message);
                }
            }
        }

        /// <summary>Frees a record buffer. Unknown handles are ignored.</summary>
        public static void AdkDeleteStruct(int h)
        {
            lock (Sync)
            {
                session?.Buffers.Remove(h);
            }
        }

        /// <summary>Clears the buffer's values (the position, if any, is kept).</summary>
        public static void AdkResetStruct(int h)
        {
            lock (Sync)
            {
                if (TryGetBuffer(h, out var b) == ADKE_OK) b.Reset();
            }
        }

        /// <summary>
        /// Sets the sort order (the int value of ADK_SORT_ORDER, ADK_COUNTRY_SortOrders or
        /// ADK_PRI_SortOrders). Without one, a buffer uses its table's primary key.
        /// </summary>
        public static int AdkSetSortOrder(int h, int sortOrder)
        {
            lock (Sync)
            {
                int rc = TryGetBuffer(h, out var b);
                if (rc != ADKE_OK) return rc;
                var keys = SortOrderMap.KeyColumns(sortOrder, b.Table);
                if (keys == null)
                    return Fail(ADKE_INVALID_SORT_ORDER, "Sort order " + sortOrder + " does not apply to " + b.Table.Name);
                b.SetKey(keys);
                return ADKE_OK;
            }
        }

        /// <summary>The table's column names, in table order.</summary>
        public static string[] AdkGetFieldNames(int h)
        {
            lock (Sync)
            {
                if (TryGetBuffer(h, out var b) != ADKE_OK) return new string[0];
                return b.Table.Columns.Select(c => c.Name).ToArray();
            }
        }

        public static int AdkSetStr(int h, string field, string v) => SetValue(h, field, v, ValueConv.FromString);
        public static int AdkSetDouble(int h, string field, double v) => SetValue(h, field, v, ValueConv.FromDouble);
        public static int AdkSetDate(int h, string field, DateTime v) => SetValue(h, field, v, ValueConv.FromDate);
        public static int AdkSetBool(int h, string field, bool v) => SetValue(h, field, v, ValueConv.FromBool);

        public static int AdkGetStr(int h, string field, out string v)
        {
            string r = string.Empty;
            int rc = GetValue(h, field, (col, raw) => ValueConv.ToStr(col, raw, out r));
            v = r;
            return rc;
        }

        public static int AdkGetDouble(int h, string field, out double v)
        {
            double r = 0;
            int rc = GetValue(h, field, (col, raw) => ValueConv.ToDouble(col, raw, out r));
            v = r;
            return rc;
        }

        public static int AdkGetDate(int h, string field, out DateTime v)
        {
            DateTime r = DateTime.MinValue;
            int rc = GetValue(h, field, (col, raw) => ValueConv.ToDate(col, raw, out r));
            v = r;
            return rc;
        }

        public static int AdkGetBool(int h, string field, out bool v)
        {
            bool r = false;
            int rc = GetValue(h, field, (col, raw) => ValueConv.ToBool(col, raw, out r));
            v = r;
            return rc;
        }

        /// <summary>
        /// Positions on the first record (in the sort order's key order) whose key columns equal
        /// the buffer's values, text compared case-insensitively, an unset key value matching
        /// NULL or ''. Loads all its columns into the buffer. ADKE_NOT_FOUND: buffer unchanged,
        /// no position.
        /// </summary>
        public static int AdkFind(int h) => Run(h, "AdkFind", b => b.Find(session.Connection));

        /// <summary>Positions on the first record in key order. ADKE_END_OF_TABLE when empty.</summary>
        public static int AdkFirst(int h) => Run(h, "AdkFirst", b => b.First(session.Connection));

        /// <summary>
        /// The record after the current one in key order (after AdkFirst, AdkFind or AdkAdd).
        /// Without a position it acts as AdkFirst. ADKE_END_OF_TABLE past the last record.
        /// The walk order is taken once (at the first AdkNext after a positioning) and kept.
        /// </summary>
        public static int AdkNext(int h) => Run(h, "AdkNext", b => b.Next(session.Connection));

        /// <summary>
        /// Inserts the buffer (loaded and set values) as a new row and positions on it. Document
        /// numbers left unset (or 0) are given the next free number and written back to the
        /// buffer; invoice and order rows get their amount and their head its total excluding VAT;
        /// manual deliveries move art.ilager. ADKE_DUPLICATE_KEY on an existing key.
        /// </summary>
        public static int AdkAdd(int h) => Run(h, "AdkAdd", b => b.Add(session.Connection));

        /// <summary>Writes the fields set since the last load to the positioned row.</summary>
        public static int AdkUpdate(int h) => Run(h, "AdkUpdate", b => b.Update(session.Connection));

        /// <summary>Deletes the positioned row; AdkNext then goes on with the row after it.</summary>
        public static int AdkDeleteRecord(int h) => Run(h, "AdkDeleteRecord", b => b.Delete(session.Connection));

        // ------------------------------------------------------------------------------------
        // Helpers
        // ------------------------------------------------------------------------------------

        private static void CloseSession()
        {
            if (session == null) return;
            try { session.Connection.Dispose(); } catch { }
            session = null;
        }

        private static int Fail(int code, string detail)
        {
            return code;
        }

        private static int TryGetBuffer(int h, out RecordBuffer b)
        {
            b = null;
            if (session == null) return Fail(ADKE_NOT_OPEN, "No company is open");
            if (!session.Buffers.TryGetValue(h, out b)) return Fail(ADKE_INVALID_HANDLE, "Handle " + h);
            return ADKE_OK;
        }

        private static int SetValue<T>(int h, string field, T v, Func<ColumnInfo, T, Converted> convert)
        {
            lock (Sync)
            {
                int rc = TryGetBuffer(h, out var b);
                if (rc != ADKE_OK) return rc;
                var col = b.Table.Find(field);
                if (col == null) return Fail(ADKE_UNKNOWN_FIELD, b.Table.Name + "." + field);
                var c = convert(col, v);
                if (!c.Ok) return Fail(ADKE_INVALID_VALUE, b.Table.Name + "." + col.Name + " = " + v);
                b.Set(col, c.Value);
                return ADKE_OK;
            }
        }

        private static int GetValue(int h, string field, Func<ColumnInfo, object, bool> convert)
        {
            lock (Sync)
            {
                int rc = TryGetBuffer(h, out var b);
                if (rc != ADKE_OK) return rc;
                var col = b.Table.Find(field);
                if (col == null) return Fail(ADKE_UNKNOWN_FIELD, b.Table.Name + "." + field);
                var raw = b.Get(col);
                if (!convert(col, raw)) return Fail(ADKE_INVALID_VALUE, b.Table.Name + "." + col.Name + " holds '" + raw + "'");
                return ADKE_OK;
            }
        }

        private static int Run(int h, string what, Func<RecordBuffer, Result> op)
        {
            lock (Sync)
            {
                int rc = TryGetBuffer(h, out var b);
                if (rc != ADKE_OK) return rc;
                try
                {
                    var r = op(b);
                    if (r.Code != ADKE_OK) return Fail(r.Code, what + " " + b.Table.Name + ": " + r.Detail);
                    return ADKE_OK;
                }
                catch (SqliteException ex)
                {
                    return Fail(ADKE_DATABASE_ERROR, what + " " + b.Table.Name + ": " + ex.Message);
                }
                catch (Exception ex)
                {
                    return Fail(ADKE_DATABASE_ERROR, what + " " + b.Table.Name + ": " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }
    }
}
