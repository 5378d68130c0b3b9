// Stand-in for Visma's ADK .NET wrapper (AdkNet4Wrapper.dll): records are rows of the SQLite
// company database <companyPath>/foretag.db, shared with the OleDb stand-in.
//
// This file: the session (connection and table descriptions), the record buffer with its cursor
// (find / first / next / add / update / delete), value conversion and the sort-order map.

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace AdkNet4Wrapper
{
    /// <summary>Outcome of a buffer operation: an Api error code and a detail.</summary>
    internal readonly struct Result
    {
        public readonly int Code;
        public readonly string Detail;
        public Result(int code, string detail) { Code = code; Detail = detail; }
        public static readonly Result Ok = new Result(Api.ADKE_OK, string.Empty);
    }

    /// <summary>A value converted for a column: Ok false when it does not fit the column's type.</summary>
    internal readonly struct Converted
    {
        public readonly bool Ok;
        public readonly object Value;
        public Converted(bool ok, object value) { Ok = ok; Value = value; }
        public static Converted Of(object v) => new Converted(true, v);
        public static readonly Converted Bad = new Converted(false, null);
    }

    /// <summary>Column kinds, from the declared SQLite type (see foretag.sql).</summary>
    internal enum Kind { Text, Integer, Float, Bool, Date }

    internal sealed class ColumnInfo
    {
        public string Name;
        public Kind Kind;
        /// <summary>1-based position in the primary key, 0 when not part of it.</summary>
        public int PkOrder;

        public static Kind KindOf(string declared)
        {
            string t = (declared ?? string.Empty).ToUpperInvariant();
            if (t.Contains("BIT") || t.Contains("BOOL")) return Kind.Bool;
            if (t.Contains("DATE") || t.Contains("TIME")) return Kind.Date;
            if (t.Contains("INT")) return Kind.Integer;
            if (t.Contains("CHAR") || t.Contains("CLOB") || t.Contains("TEXT")) return Kind.Text;
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB") || t.Contains("NUM") || t.Contains("DEC") || t.Contains("MONEY"))
                return Kind.Float;
            return Kind.Text;
        }

        public bool IsNumeric => Kind == Kind.Integer || Kind == Kind.Float || Kind == Kind.Bool;
    }

    internal sealed class TableInfo
    {
        public string Name;
        public List<ColumnInfo> Columns = new List<ColumnInfo>();
        public ColumnInfo[] PrimaryKey = new ColumnInfo[0];
        private readonly Dictionary<string, ColumnInfo> byName = new Dictionary<string, ColumnInfo>(StringComparer.OrdinalIgnoreCase);

        public ColumnInfo Find(string name)
        {
            if (name == null) return null;
            return byName.TryGetValue(name.Trim(), out var c) ? c : null;
        }

        public void Add(ColumnInfo c)
        {
            Columns.Add(c);
            byName[c.Name] = c;
        }
    }

    internal sealed class Session
    {
        public readonly SqliteConnection Connection;
        public readonly Dictionary<int, RecordBuffer> Buffers = new Dictionary<int, RecordBuffer>();
        private readonly Dictionary<string, TableInfo> tables = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
        private int nextHandle = 1;

        public Session(SqliteConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// One connection per session, opened here and closed by AdkClose. No transaction is left
        /// open between calls; writes take a short BEGIN IMMEDIATE..COMMIT inside one call.
        /// </summary>
        public static SqliteConnection OpenConnection(string dbPath)
        {
            var conn = new SqliteConnection("Data Source=" + dbPath + ";Version=3;FailIfMissing=True;Pooling=False");
            conn.Open();
            Sql.Exec(conn, "PRAGMA busy_timeout = " + Api.BusyTimeoutMs.ToString(CultureInfo.InvariantCulture));
            return conn;
        }

        /// <summary>True when adk_login holds the user (case-insensitive) with this password (exact).</summary>
        public static bool CheckLogin(SqliteConnection conn, string user, string password)
        {
            if (string.IsNullOrEmpty(user)) return false;
            try
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT +losenord FROM adk_login WHERE anvandare = @u COLLATE NOCASE";
                    Sql.Param(cmd, "@u", user);
                    using (var rd = cmd.ExecuteReader())
                    {
                        while (rd.Read())
                        {
                            string stored = rd.IsDBNull(0) ? string.Empty : Convert.ToString(rd.GetValue(0), CultureInfo.InvariantCulture);
                            if (string.Equals(stored, password ?? string.Empty, StringComparison.Ordinal)) return true;
                        }
                    }
                }
            }
            catch (SqliteException)
            {
                // No adk_login table: nobody can log in.
            }
            return false;
        }

        public int AddBuffer(RecordBuffer b)
        {
            int h = nextHandle++;
            Buffers[h] = b;
            return h;
        }

        /// <summary>The table's description (columns from PRAGMA table_info), or null when there is no such table.</summary>
        public TableInfo GetTable(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.Trim();
            if (tables.TryGetValue(name, out var known)) return known;

            string stored;
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @n COLLATE NOCASE";
                Sql.Param(cmd, "@n", name);
                stored = cmd.ExecuteScalar() as string;
            }
            if (stored == null) return null;

            var info = new TableInfo { Name = stored };
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandText = "PRAGMA table_info(" + Sql.Q(stored) + ")";
                using (var rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        string declared = rd["type"] == DBNull.Value ? string.Empty : Convert.ToString(rd["type"], CultureInfo.InvariantCulture);
                        info.Add(new ColumnInfo
                        {
                            Name = Convert.ToString(rd["name"], CultureInfo.InvariantCulture),
                            Kind = ColumnInfo.KindOf(declared),
                            PkOrder = Convert.ToInt32(rd["pk"], CultureInfo.InvariantCulture),
                        });
                    }
                }
            }
            info.PrimaryKey = info.Columns.Where(c => c.PkOrder > 0).OrderBy(c => c.PkOrder).ToArray();
            tables[name] = info;
            return info;
        }
    }

    /// <summary>
    /// Sort order → (table, ordered key columns). "*" = any table, keyed on its primary key.
    /// A buffer without a sort order uses its table's primary key.
    /// </summary>
    internal static class SortOrderMap
    {
        private static readonly (int Order, string Table, string[] Keys)[] Map =
        {
            ((int)Api.ADK_SORT_ORDER.ADK_SORT_ORDER_1, "*", null),
            ((int)Api.ADK_SORT_ORDER.ADK_NUMBER, "*", null),
            ((int)Api.ADK_SORT_ORDER.ADK_SORT_BY_FIELD_ONLY, "*", null),
            ((int)Api.ADK_SORT_ORDER.ADK_SORT_BY_KEY2, "art", new[] { "artnr" }),
            ((int)Api.ADK_SORT_ORDER.SORT_NUMBER, "kund", new[] { "kundnr" }),
            ((int)Api.ADK_SORT_ORDER.RK2_SORT_BY_KEY, "lev", new[] { "levnr" }),
            ((int)Api.ADK_SORT_ORDER.CNT_BY_NUMBER, "kontakt", new[] { "kontaktnr" }),
            ((int)Api.ADK_SORT_ORDER.ADK_ORDER_ON_KOD_31, "rabavt", new[] { "kod" }),
            ((int)Api.ADK_SORT_ORDER.RK41_SORT_BY_UNIT_AND_CODE, "enhet", new[] { "kod" }),
            ((int)Api.ADK_SORT_ORDER.CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX, "kundart", new[] { "kundnr", "artnr" }),
            ((int)Api.ADK_SORT_ORDER.CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX_INS, "kundart", new[] { "kundnr", "artnr" }),
            ((int)Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLEGROUP, "rabrad", new[] { "kod", "artgrp" }),
            ((int)Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLENUMBER, "rabrad", new[] { "kod", "artnr" }),
            ((int)Api.ADK_SORT_ORDER.RK123_SORT_BY_ARTNO_SUPNO, "inkpris", new[] { "artnr", "levnr" }),
            ((int)Api.ADK_SORT_ORDER.RK124_SORT_BY_ARTNO_SUPNO_QUANTITY, "inkpris", new[] { "artnr", "levnr", "antal" }),
            ((int)Api.ADK_COUNTRY_SortOrders.ADK_COUNTRY_Id, "land", new[] { "kod" }),
            ((int)Api.ADK_PRI_SortOrders.ADK_PRI_Id, "pris", new[] { "artnr", "prisl", "antal" }),
        };

        /// <summary>The key columns of a sort order on a table, or null when it does not apply.</summary>
        public static ColumnInfo[] KeyColumns(int order, TableInfo table)
        {
            foreach (var e in Map)
            {
                if (e.Order != order) continue;
                if (e.Table == "*")
                    return table.PrimaryKey.Length > 0 ? table.PrimaryKey : null;
                if (!string.Equals(e.Table, table.Name, StringComparison.OrdinalIgnoreCase)) continue;
                var cols = e.Keys.Select(table.Find).ToArray();
                return cols.Any(c => c == null) ? null : cols;
            }
            return null;
        }
    }

    /// <summary>
    /// Values in a buffer are kept as SQLite storage values: null, long, double or string.
    /// Setters convert to the column's kind; getters convert back, leniently.
    /// Dates are stored as text "yyyy-MM-dd HH:mm:ss" (what Mono.Data.Sqlite writes and parses).
    /// </summary>
    internal static class ValueConv
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyyMMdd", "yyMMdd",
        };

        public static string DateText(DateTime d) => d.ToString(DateFormat, Inv);

        // ---- setters -------------------------------------------------------------------------

        public static Converted FromString(ColumnInfo col, string v)
        {
            switch (col.Kind)
            {
                case Kind.Text:
                    return Converted.Of(v ?? string.Empty);
                case Kind.Integer:
                case Kind.Float:
                    if (string.IsNullOrWhiteSpace(v)) return Converted.Of(null);
                    if (!TryParseDouble(v, out var d)) return Converted.Bad;
                    return FromDouble(col, d);
                case Kind.Bool:
                    if (string.IsNullOrWhiteSpace(v)) return Converted.Of(0L);
                    if (!TryParseBool(v, out var b)) return Converted.Bad;
                    return Converted.Of(b ? 1L : 0L);
                case Kind.Date:
                    if (string.IsNullOrWhiteSpace(v)) return Converted.Of(null);
                    if (!TryParseDate(v, out var dt)) return Converted.Bad;
                    return Converted.Of(DateText(dt));
            }
            return Converted.Bad;
        }

        public static Converted FromDouble(ColumnInfo col, double v)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) return Converted.Bad;
            switch (col.Kind)
            {
                case Kind.Text:
                    return Converted.Of(v.ToString("R", Inv));
                case Kind.Integer:
                    return Converted.Of(IsIntegral(v) ? (object)(long)v : v);
                case Kind.Float:
                    return Converted.Of(v);
                case Kind.Bool:
                    return Converted.Of(v != 0 ? 1L : 0L);
            }
            return Converted.Bad; // a number into a date field
        }

        public static Converted FromDate(ColumnInfo col, DateTime v)
        {
            if (col.Kind != Kind.Date && col.Kind != Kind.Text) return Converted.Bad;
            if (v == DateTime.MinValue) return Converted.Of(col.Kind == Kind.Text ? string.Empty : null);
            return Converted.Of(DateText(v));
        }

        public static Converted FromBool(ColumnInfo col, bool v)
        {
            switch (col.Kind)
            {
                case Kind.Bool:
                case Kind.Integer:
                    return Converted.Of(v ? 1L : 0L);
                case Kind.Float:
                    return Converted.Of(v ? 1.0 : 0.0);
                case Kind.Text:
                    return Converted.Of(v ? "1" : "0");
            }
            return Converted.Bad;
        }

        // ---- getters (raw: null, long, double, string or byte[]) ------------------------------

        public static bool ToStr(ColumnInfo col, object raw, out string v)
        {
            switch (raw)
            {
                case null: v = string.Empty; return true;
                case string s: v = s; return true;
                case long l: v = l.ToString(Inv); return true;
                case double d: v = d.ToString("R", Inv); return true;
                case byte[] bytes: v = Encoding.UTF8.GetString(bytes); return true;
                default: v = Convert.ToString(raw, Inv); return true;
            }
        }

        public static bool ToDouble(ColumnInfo col, object raw, out double v)
        {
            v = 0;
            switch (raw)
            {
                case null: return true;
                case long l: v = l; return true;
                case double d: v = d; return true;
                case string s:
                    if (string.IsNullOrWhiteSpace(s)) return true;
                    if (TryParseDouble(s, out v)) return true;
                    if (col.Kind == Kind.Bool && TryParseBool(s, out var b)) { v = b ? 1 : 0; return true; }
                    return false;
            }
            return false;
        }

        public static bool ToDate(ColumnInfo col, object raw, out DateTime v)
        {
            v = DateTime.MinValue;
            switch (raw)
            {
                case null: return true;
                case string s:
                    if (string.IsNullOrWhiteSpace(s)) return true;
                    return TryParseDate(s, out v);
            }
            return false;
        }

        public static bool ToBool(ColumnInfo col, object raw, out bool v)
        {
            v = false;
            switch (raw)
            {
                case null: return true;
                case long l: v = l != 0; return true;
                case double d: v = d != 0; return true;
                case string s:
                    if (string.IsNullOrWhiteSpace(s)) return true;
                    return TryParseBool(s, out v);
            }
            return false;
        }

        // ---- key comparison -------------------------------------------------------------------

        /// <summary>
        /// Stands for NULL in numeric keys. An integer, so that SQLite compares it exactly (its
        /// parsing of a literal like -1e300 need not give the same double as .NET's).
        /// </summary>
        private const long NullNumber = -1000000000000000000L;

        /// <summary>
        /// The SQL expression a key column is compared and ordered by: text case-insensitively
        /// with NULL as '', numbers with NULL as NullNumber (so NULL sorts first and equals "unset").
        /// </summary>
        public static string KeyExpr(ColumnInfo col)
        {
            return col.IsNumeric
                ? "ifnull(" + Sql.Q(col.Name) + "," + NullNumber.ToString(Inv) + ")"
                : "ifnull(" + Sql.Q(col.Name) + ",'') COLLATE NOCASE";
        }

        /// <summary>
        /// "key column equals this parameter", compared like KeyExpr. A set value is compared on
        /// the bare column, so that SQLite can use the table's key index.
        /// </summary>
        public static string KeyEquals(ColumnInfo col, object param, string paramName)
        {
            bool unset = param is string s ? s.Length == 0 : (param is long l && l == NullNumber);
            if (unset) return KeyExpr(col) + " = " + paramName;
            return col.IsNumeric
                ? Sql.Q(col.Name) + " = " + paramName
                : Sql.Q(col.Name) + " = " + paramName + " COLLATE NOCASE";
        }

        /// <summary>The parameter value matching KeyExpr for a buffer value.</summary>
        public static object KeyParam(ColumnInfo col, object raw)
        {
            if (col.IsNumeric)
            {
                switch (raw)
                {
                    case null: return NullNumber;
                    case long l: return l;
                    case double d: return d;
                    case string s:
                        if (string.IsNullOrWhiteSpace(s)) return NullNumber;
                        if (TryParseDouble(s, out var d2)) return d2;
                        return s; // never equal to a number: not found
                }
                return raw;
            }
            ToStr(col, raw, out var text);
            return text;
        }

        /// <summary>True for null, '', 0: a document number still to be given.</summary>
        public static bool IsUnsetNumber(object raw)
        {
            switch (raw)
            {
                case null: return true;
                case long l: return l == 0;
                case double d: return d == 0;
                case string s: return string.IsNullOrWhiteSpace(s) || (TryParseDouble(s, out var d2) && d2 == 0);
            }
            return false;
        }

        // ---- parsing ----------------------------------------------------------------------------

        private static bool IsIntegral(double v) => Math.Abs(v) < 9e15 && Math.Floor(v) == v;

        public static bool TryParseDouble(string s, out double d)
        {
            s = (s ?? string.Empty).Trim().Replace("\u00a0", string.Empty).Replace(" ", string.Empty);
            if (double.TryParse(s, NumberStyles.Float, Inv, out d)) return true;
            if (s.Contains(",") && !s.Contains(".") && double.TryParse(s.Replace(',', '.'), NumberStyles.Float, Inv, out d)) return true;
            return false;
        }

        public static bool TryParseBool(string s, out bool b)
        {
            switch ((s ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "1": case "true": case "ja": case "j": case "yes": case "y": case "-1": b = true; return true;
                case "0": case "false": case "nej": case "n": case "no": case "": b = false; return true;
            }
            b = false;
            return false;
        }

        public static bool TryParseDate(string s, out DateTime d)
        {
            s = (s ?? string.Empty).Trim();
            if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.None, out d)) return true;
            if (DateTime.TryParse(s, Inv, DateTimeStyles.None, out d)) return true;
            if (DateTime.TryParse(s, CultureInfo.GetCultureInfo("sv-SE"), DateTimeStyles.None, out d)) return true;
            return false;
        }
    }

    /// <summary>Small SQLite helpers.</summary>
    internal static class Sql
    {
        /// <summary>Quotes an identifier.</summary>
        public static string Q(string ident) => "\"" + ident.Replace("\"", "\"\"") + "\"";

        public static void Param(SqliteCommand cmd, string name, object value)
        {
            var p = new SqliteParameter(name);
            switch (value)
            {
                case null: p.Value = DBNull.Value; break;
                case string s: p.DbType = DbType.String; p.Value = s; break;
                case long l: p.DbType = DbType.Int64; p.Value = l; break;
                case int i: p.DbType = DbType.Int64; p.Value = (long)i; break;
                case double d: p.DbType = DbType.Double; p.Value = d; break;
                case byte[] bytes: p.DbType = DbType.Binary; p.Value = bytes; break;
                default: p.Value = value; break;
            }
            cmd.Parameters.Add(p);
        }

        public static int Exec(SqliteConnection conn, string sql, params object[] args)
        {
            using (var cmd = Command(conn, sql, args)) return cmd.ExecuteNonQuery();
        }

        /// <summary>First column of the first row as a storage value (null when none).</summary>
        public static object Scalar(SqliteConnection conn, string sql, params object[] args)
        {
            using (var cmd = Command(conn, sql, args))
            {
                var v = cmd.ExecuteScalar();
                return v == DBNull.Value ? null : v;
            }
        }

        /// <summary>Runs sql with args bound to @p0, @p1 ... in order.</summary>
        public static SqliteCommand Command(SqliteConnection conn, string sql, params object[] args)
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++) Param(cmd, "@p" + i, args[i]);
            return cmd;
        }

        /// <summary>Reads a row of "+col" expressions as storage values (null, long, double, string, byte[]).</summary>
        public static object Raw(SqliteDataReader rd, int i)
        {
            if (rd.IsDBNull(i)) return null;
            var v = rd.GetValue(i);
            switch (v)
            {
                case long _: case double _: case string _: case byte[] _: return v;
                case int n: return (long)n;
                case float f: return (double)f;
                case bool b: return b ? 1L : 0L;
                case DateTime dt: return ValueConv.DateText(dt);
                case decimal m: return (double)m;
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Runs body inside BEGIN IMMEDIATE .. COMMIT (ROLLBACK when it fails or throws), so that a
        /// write and its side effects land together and no transaction outlives the call.
        /// </summary>
        public static Result InTransaction(SqliteConnection conn, Func<Result> body)
        {
            Exec(conn, "BEGIN IMMEDIATE");
            bool done = false;
            try
            {
                var r = body();
                if (r.Code == Api.ADKE_OK)
                {
                    Exec(conn, "COMMIT");
                    done = true;
                }
                return r;
            }
            finally
            {
                if (!done)
                {
                    try { Exec(conn, "ROLLBACK"); } catch { }
                }
            }
        }

        public static bool IsUniqueViolation(SqliteException ex)
        {
            string m = ex.Message ?? string.Empty;
            return m.IndexOf("UNIQUE constraint", StringComparison.OrdinalIgnoreCase) >= 0
                || m.IndexOf("PRIMARY KEY", StringComparison.OrdinalIgnoreCase) >= 0
                || m.IndexOf("is not unique", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    /// <summary>
    /// A record buffer: the values of one record of one table, the current sort order's key
    /// columns, and a cursor (the positioned row's rowid, plus the walk order taken for AdkNext).
    /// </summary>
    internal sealed class RecordBuffer
    {
        private const string Timestamp = "timestamp";

        public readonly TableInfo Table;
        public ColumnInfo[] Key;

        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> dirty = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private long? rowId;
        private List<long> walk;
        private int walkIndex;

        public RecordBuffer(TableInfo table)
        {
            Table = table;
            Key = table.PrimaryKey;
        }

        public void SetKey(ColumnInfo[] key)
        {
            Key = key;
            walk = null;
        }

        public void Reset()
        {
            values.Clear();
            dirty.Clear();
        }

        public void Set(ColumnInfo col, object v)
        {
            values[col.Name] = v;
            dirty.Add(col.Name);
        }

        public object Get(ColumnInfo col) => values.TryGetValue(col.Name, out var v) ? v : null;

        /// <summary>"the columns equal the buffer's values" (KeyEquals); their parameters @p0 … go into args.</summary>
        public string KeyWhere(ColumnInfo[] cols, List<object> args)
        {
            args.AddRange(cols.Select(c => ValueConv.KeyParam(c, Get(c))));
            return string.Join(" AND ", cols.Select((c, i) => ValueConv.KeyEquals(c, args[i], "@p" + i)));
        }

        /// <summary>The columns with the buffer's values, for an error detail.</summary>
        private string KeyText(ColumnInfo[] cols) => string.Join(", ", cols.Select(c => c.Name + "='" + Get(c) + "'"));

        // ---- cursor ------------------------------------------------------------------------------

        public Result Find(SqliteConnection conn)
        {
            if (Key == null || Key.Length == 0) return new Result(Api.ADKE_INVALID_SORT_ORDER, "table has no key");
            var args = new List<object>();
            string where = KeyWhere(Key, args);
            var found = Sql.Scalar(conn, "SELECT rowid FROM " + Sql.Q(Table.Name) + " WHERE " + where + " ORDER BY " + OrderBy() + " LIMIT 1", args.ToArray());
            walk = null;
            if (found == null || !Load(conn, Convert.ToInt64(found, CultureInfo.InvariantCulture)))
            {
                rowId = null;
                return new Result(Api.ADKE_NOT_FOUND, KeyText(Key));
            }
            return Result.Ok;
        }

        public Result First(SqliteConnection conn)
        {
            walk = BuildWalk(conn);
            walkIndex = -1;
            return Step(conn);
        }

        public Result Next(SqliteConnection conn)
        {
            if (walk == null)
            {
                if (rowId == null) return First(conn);
                walk = BuildWalk(conn);
                walkIndex = walk.IndexOf(rowId.Value);
                if (walkIndex < 0)
                {
                    walk = null;
                    return new Result(Api.ADKE_NO_CURRENT_RECORD, "the current record is gone");
                }
            }
            return Step(conn);
        }

        private Result Step(SqliteConnection conn)
        {
            while (++walkIndex < walk.Count)
            {
                if (Load(conn, walk[walkIndex])) return Result.Ok; // rows deleted meanwhile are skipped
            }
            walkIndex = walk.Count;
            return new Result(Api.ADKE_END_OF_TABLE, "end of table");
        }

        private List<long> BuildWalk(SqliteConnection conn)
        {
            var list = new List<long>();
            using (var cmd = Sql.Command(conn, "SELECT rowid FROM " + Sql.Q(Table.Name) + " ORDER BY " + OrderBy()))
            using (var rd = cmd.ExecuteReader())
            {
                while (rd.Read()) list.Add(Convert.ToInt64(rd.GetValue(0), CultureInfo.InvariantCulture));
            }
            return list;
        }

        private string OrderBy()
        {
            if (Key == null || Key.Length == 0) return "rowid";
            return string.Join(", ", Key.Select(ValueConv.KeyExpr)) + ", rowid";
        }

        /// <summary>Loads every column of the row into the buffer and positions on it.</summary>
        private bool Load(SqliteConnection conn, long rid)
        {
            string cols = string.Join(", ", Table.Columns.Select(c => "+" + Sql.Q(c.Name)));
            using (var cmd = Sql.Command(conn, "SELECT " + cols + " FROM " + Sql.Q(Table.Name) + " WHERE rowid = @p0", rid))
            using (var rd = cmd.ExecuteReader())
            {
                if (!rd.Read()) return false;
                values.Clear();
                dirty.Clear();
                for (int i = 0; i < Table.Columns.Count; i++) values[Table.Columns[i].Name] = Sql.Raw(rd, i);
            }
            rowId = rid;
            return true;
        }

        // ---- writes ------------------------------------------------------------------------------

        public Result Add(SqliteConnection conn)
        {
            long newId = 0;
            var r = Sql.InTransaction(conn, () =>
            {
                var before = VismaLogic.BeforeAdd(conn, this);
                if (before.Code != Api.ADKE_OK) return before;

                var dup = CheckDuplicate(conn, null);
                if (dup.Code != Api.ADKE_OK) return dup;

                StampTimestamp();
                var cols = Table.Columns.Where(c => values.ContainsKey(c.Name)).ToList();
                string sql = cols.Count == 0
                    ? "INSERT INTO " + Sql.Q(Table.Name) + " DEFAULT VALUES"
                    : "INSERT INTO " + Sql.Q(Table.Name) + " (" + string.Join(", ", cols.Select(c => Sql.Q(c.Name))) + ") VALUES ("
                      + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")";
                try
                {
                    Sql.Exec(conn, sql, cols.Select(c => values[c.Name]).ToArray());
                }
                catch (SqliteException ex) when (Sql.IsUniqueViolation(ex))
                {
                    return new Result(Api.ADKE_DUPLICATE_KEY, ex.Message);
                }
                newId = Convert.ToInt64(Sql.Scalar(conn, "SELECT last_insert_rowid()"), CultureInfo.InvariantCulture);

                return VismaLogic.AfterAdd(conn, this);
            });
            if (r.Code != Api.ADKE_OK) return r;

            // Reload, so that defaults and given numbers (doknr ...) are in the buffer.
            walk = null;
            Load(conn, newId);
            return Result.Ok;
        }

        public Result Update(SqliteConnection conn)
        {
            if (rowId == null) return new Result(Api.ADKE_NO_CURRENT_RECORD, "no positioned record");
            if (dirty.Count == 0) return Result.Ok;
            long rid = rowId.Value;
            var r = Sql.InTransaction(conn, () =>
            {
                if (Table.PrimaryKey.Any(c => dirty.Contains(c.Name)))
                {
                    var dup = CheckDuplicate(conn, rid);
                    if (dup.Code != Api.ADKE_OK) return dup;
                }
                StampTimestamp();
                var cols = Table.Columns.Where(c => dirty.Contains(c.Name)).ToList();
                var args = cols.Select(c => values[c.Name]).Concat(new object[] { rid }).ToArray();
                string sql = "UPDATE " + Sql.Q(Table.Name) + " SET " + string.Join(", ", cols.Select((c, i) => Sql.Q(c.Name) + " = @p" + i))
                             + " WHERE rowid = @p" + cols.Count;
                int n;
                try
                {
                    n = Sql.Exec(conn, sql, args);
                }
                catch (SqliteException ex) when (Sql.IsUniqueViolation(ex))
                {
                    return new Result(Api.ADKE_DUPLICATE_KEY, ex.Message);
                }
                return n == 0 ? new Result(Api.ADKE_NO_CURRENT_RECORD, "the current record is gone") : Result.Ok;
            });
            if (r.Code == Api.ADKE_OK) dirty.Clear();
            return r;
        }

        public Result Delete(SqliteConnection conn)
        {
            if (rowId == null) return new Result(Api.ADKE_NO_CURRENT_RECORD, "no positioned record");
            long rid = rowId.Value;
            if (walk == null)
            {
                // Keep the walk order, so that AdkNext goes on with the record after this one.
                walk = BuildWalk(conn);
                walkIndex = walk.IndexOf(rid);
                if (walkIndex < 0) walk = null;
            }
            int n = Sql.Exec(conn, "DELETE FROM " + Sql.Q(Table.Name) + " WHERE rowid = @p0", rid);
            rowId = null;
            return n == 0 ? new Result(Api.ADKE_NO_CURRENT_RECORD, "the current record is gone") : Result.Ok;
        }

        /// <summary>ADKE_DUPLICATE_KEY when another row has the buffer's primary key (compared like AdkFind).</summary>
        private Result CheckDuplicate(SqliteConnection conn, long? exceptRowId)
        {
            var pk = Table.PrimaryKey;
            if (pk.Length == 0) return Result.Ok;
            // An unset INTEGER PRIMARY KEY is given by SQLite itself: nothing to compare.
            if (pk.Length == 1 && pk[0].Kind == Kind.Integer && Get(pk[0]) == null) return Result.Ok;
            var args = new List<object>();
            string where = KeyWhere(pk, args);
            if (exceptRowId != null)
            {
                where += " AND rowid <> @p" + args.Count;
                args.Add(exceptRowId.Value);
            }
            var hit = Sql.Scalar(conn, "SELECT rowid FROM " + Sql.Q(Table.Name) + " WHERE " + where + " LIMIT 1", args.ToArray());
            return hit == null
                ? Result.Ok
                : new Result(Api.ADKE_DUPLICATE_KEY, KeyText(pk));
        }

        /// <summary>Visma keeps a change time: a DATETIME column named timestamp gets "now" unless it was set.</summary>
        private void StampTimestamp()
        {
            var col = Table.Find(Timestamp);
            if (col == null || col.Kind != Kind.Date || dirty.Contains(col.Name)) return;
            values[col.Name] = ValueConv.DateText(DateTime.Now);
            dirty.Add(col.Name);
        }
    }
}
