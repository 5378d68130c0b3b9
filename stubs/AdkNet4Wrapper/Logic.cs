// Stand-in for Visma's ADK .NET wrapper (AdkNet4Wrapper.dll): records are rows of the SQLite
// company database <companyPath>/foretag.db, shared with the OleDb stand-in.
//
// This file: the small parts of Visma Administration's own logic that the routines rely on when they
// write through the ADK — document and row numbers, invoice and order row amounts and their
// head's total, stock moved by manual deliveries — and two
// look-ups: a customer's price for an article and an article's VAT rate.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace AdkNet4Wrapper
{
    internal static class VismaLogic
    {
        /// <summary>
        /// Numbers given by AdkAdd when the buffer leaves them unset (or 0): the next number
        /// after the highest one among rows with the same scope values.
        /// </summary>
        private static readonly (string Table, string Column, string[] Scope)[] Numbering =
        {
            ("fakthuv", "doknr", new string[0]),
            ("faktrad", "radnr", new[] { "doknr" }),
            ("orderhuv", "doknr", new string[0]),
            ("orderrad", "radnr", new[] { "doknr" }),
            ("avtal", "doknr", new string[0]),
            ("avtalrad", "radnr", new[] { "doknr" }),
            ("maninlev", "doknr", new string[0]),
            ("manutlev", "doknr", new string[0]),
            ("ver", "ver_nr", new[] { "aar_id", "ver_serie" }),
            ("verrad", "radnr", new[] { "aar_id", "ver_serie", "ver_nr" }),
            ("kontakt", "kontaktnr", new string[0]),
        };

        private const string DeliveryIn = "maninlev";
        private const string DeliveryOut = "manutlev";

        /// <summary>Document rows whose amount Visma computes, and the head that sums them.</summary>
        private static readonly (string Rows, string Head)[] Documents = { ("faktrad", "fakthuv"), ("orderrad", "orderhuv") };

        public static Result BeforeAdd(SqliteConnection conn, RecordBuffer b)
        {
            string table = b.Table.Name;

            if (Is(table, DeliveryIn) || Is(table, DeliveryOut))
            {
                var r = CheckDeliveryArticle(conn, b);
                if (r.Code != Api.ADKE_OK) return r;
                var datum = b.Table.Find("datum");
                if (datum != null && b.Get(datum) == null) b.Set(datum, ValueConv.DateText(DateTime.Today));
            }

            // A new invoice without a type is an invoice (F).
            var fakttyp = Is(table, "fakthuv") ? b.Table.Find("fakttyp") : null;
            if (fakttyp != null && string.IsNullOrEmpty(b.Get(fakttyp) as string)) b.Set(fakttyp, "F");

            // An article row's amount: quantity × price less the row discount, an amount where the
            // row's rabbelopp is set, else per cent.
            if (Documents.Any(d => Is(d.Rows, table)) && ArtnrParam(b).Length > 0)
                b.Set(b.Table.Find("belopp"), Value(b, "rabbelopp") != 0
                    ? Value(b, "antal1") * Value(b, "apris") - Value(b, "rabatt")
                    : Value(b, "antal1") * Value(b, "apris") * (1 - Value(b, "rabatt") / 100));

            // A purchase price without a quantity is the supplier's base price (grund), else a tier.
            if (Is(table, "inkpris"))
            {
                var grund = b.Table.Find("grund");
                var antal = b.Table.Find("antal");
                if (grund != null && antal != null) b.Set(grund, ValueConv.IsUnsetNumber(b.Get(antal)) ? 1L : 0L);
            }

            foreach (var n in Numbering.Where(x => Is(x.Table, table)))
            {
                var col = b.Table.Find(n.Column);
                if (col == null || !ValueConv.IsUnsetNumber(b.Get(col))) continue;
                var scope = n.Scope.Select(b.Table.Find).Where(c => c != null).ToArray();
                var args = new List<object>();
                string where = scope.Length == 0 ? string.Empty : " WHERE " + b.KeyWhere(scope, args);
                var max = Sql.Scalar(conn, "SELECT max(" + Sql.Q(col.Name) + ") FROM " + Sql.Q(table) + where, args.ToArray());
                double next = (max == null ? 0 : Convert.ToDouble(max, CultureInfo.InvariantCulture)) + 1;
                b.Set(col, ValueConv.FromDouble(col, Math.Floor(next)).Value);
            }
            return Result.Ok;
        }

        public static Result AfterAdd(SqliteConnection conn, RecordBuffer b)
        {
            string table = b.Table.Name;
            if (Is(table, DeliveryIn) || Is(table, DeliveryOut))
            {
                double qty = 0;
                var antal = b.Table.Find("antal");
                if (antal != null) ValueConv.ToDouble(antal, b.Get(antal), out qty);
                if (Is(table, DeliveryOut)) qty = -qty;
                var art = ArtnrParam(b);
                Sql.Exec(conn, "UPDATE art SET ilager = ifnull(ilager, 0) + @p0 WHERE ifnull(artnr,'') = @p1 COLLATE NOCASE", qty, art);
            }
            // The head's total excluding VAT is the sum of its rows' amounts.
            foreach (var d in Documents.Where(x => Is(x.Rows, table)))
                Sql.Exec(conn, "UPDATE " + d.Head + " SET exklmoms = (SELECT total(belopp) FROM " + d.Rows + " WHERE doknr = @p0) WHERE doknr = @p0",
                    b.Get(b.Table.Find("doknr")));
            return Result.Ok;
        }

        /// <summary>A manual delivery needs an existing stock article.</summary>
        private static Result CheckDeliveryArticle(SqliteConnection conn, RecordBuffer b)
        {
            var art = ArtnrParam(b);
            using (var cmd = Sql.Command(conn, "SELECT +lagervara FROM art WHERE ifnull(artnr,'') = @p0 COLLATE NOCASE LIMIT 1", art))
            using (var rd = cmd.ExecuteReader())
            {
                if (!rd.Read()) return new Result(Api.ADKE_REFERENCE_NOT_FOUND, "article '" + art + "'");
                var col = new ColumnInfo { Name = "lagervara", Kind = Kind.Bool };
                if (!ValueConv.ToBool(col, Sql.Raw(rd, 0), out var stock) || !stock)
                    return new Result(Api.ADKE_NOT_STOCK_GOODS, "article '" + art + "'");
            }
            return Result.Ok;
        }

        private static string ArtnrParam(RecordBuffer b)
        {
            var col = b.Table.Find("artnr");
            if (col == null) return string.Empty;
            ValueConv.ToStr(col, b.Get(col), out var s);
            return s;
        }

        private static double Value(RecordBuffer b, string column)
        {
            var col = b.Table.Find(column);
            ValueConv.ToDouble(col, b.Get(col), out var v);
            return v;
        }

        private static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    public static partial class Api
    {
        /// <summary>
        /// A customer's price for an article, as Visma would put it on an invoice row:
        /// the customer's price list (kund.prisl, else prm.stdprisl), the highest quantity step
        /// not above quantity (pris.antal; NULL/0 is the base price), less the discount of the
        /// customer's discount agreement (kund.rabavt: a row for the article, else for its article
        /// group, else the agreement's row discount), in per cent.
        /// ADKE_REFERENCE_NOT_FOUND: no such customer or article; ADKE_NOT_FOUND: no price.
        /// </summary>
        public static int AdkGetPrice(string customerNumber, string articleNumber, double quantity, out double price)
        {
            price = 0;
            lock (Sync)
            {
                if (session == null) return Fail(ADKE_NOT_OPEN, "AdkGetPrice");
                var conn = session.Connection;
                try
                {
                    string custList = null, agreement = null, group = null;
                    using (var cmd = Sql.Command(conn, "SELECT +prisl, +rabavt FROM kund WHERE ifnull(kundnr,'') = @p0 COLLATE NOCASE LIMIT 1", customerNumber ?? string.Empty))
                    using (var rd = cmd.ExecuteReader())
                    {
                        if (!rd.Read()) return Fail(ADKE_REFERENCE_NOT_FOUND, "customer '" + customerNumber + "'");
                        custList = Text(Sql.Raw(rd, 0));
                        agreement = Text(Sql.Raw(rd, 1));
                    }
                    using (var cmd = Sql.Command(conn, "SELECT +artgrp FROM art WHERE ifnull(artnr,'') = @p0 COLLATE NOCASE LIMIT 1", articleNumber ?? string.Empty))
                    using (var rd = cmd.ExecuteReader())
                    {
                        if (!rd.Read()) return Fail(ADKE_REFERENCE_NOT_FOUND, "article '" + articleNumber + "'");
                        group = Text(Sql.Raw(rd, 0));
                    }

                    string list = custList;
                    if (list.Length == 0) list = Text(Sql.Scalar(conn, "SELECT +stdprisl FROM prm ORDER BY rowid LIMIT 1"));

                    var p = Sql.Scalar(conn,
                        "SELECT +pris FROM pris WHERE ifnull(artnr,'') = @p0 COLLATE NOCASE AND ifnull(prisl,'') = @p1 COLLATE NOCASE"
                        + " AND ifnull(antal, 0) <= @p2 ORDER BY ifnull(antal, 0) DESC LIMIT 1",
                        articleNumber ?? string.Empty, list, quantity);
                    if (p == null) return Fail(ADKE_NOT_FOUND, "no price for '" + articleNumber + "' in price list '" + list + "'");
                    double basePrice = Number(p);

                    double discount = 0;
                    if (agreement.Length > 0)
                    {
                        var d = Sql.Scalar(conn,
                            "SELECT +radrabatt FROM rabrad WHERE ifnull(kod,'') = @p0 COLLATE NOCASE AND ifnull(artnr,'') = @p1 COLLATE NOCASE"
                            + " AND (ifnull(prisl,'') = '' OR prisl = @p2 COLLATE NOCASE) ORDER BY ifnull(prisl,'') DESC LIMIT 1",
                            agreement, articleNumber ?? string.Empty, list);
                        if (d == null && group.Length > 0)
                            d = Sql.Scalar(conn,
                                "SELECT +radrabatt FROM rabrad WHERE ifnull(kod,'') = @p0 COLLATE NOCASE AND ifnull(artgrp,'') = @p1 COLLATE NOCASE"
                                + " AND ifnull(artnr,'') = '' AND (ifnull(prisl,'') = '' OR prisl = @p2 COLLATE NOCASE) ORDER BY ifnull(prisl,'') DESC LIMIT 1",
                                agreement, group, list);
                        if (d == null)
                            d = Sql.Scalar(conn, "SELECT +radrabatt FROM rabavt WHERE ifnull(kod,'') = @p0 COLLATE NOCASE LIMIT 1", agreement);
                        discount = Number(d);
                    }

                    price = basePrice * (1 - discount / 100.0);
                    return ADKE_OK;
                }
                catch (Exception ex)
                {
                    return Fail(ADKE_DATABASE_ERROR, "AdkGetPrice: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The VAT rate (per cent) of an article: its accounting code art.kontkod → artkont.momskod
        /// (0 = no VAT, 1..4 = prm2.moms1..moms4; 1 when the article has no code or the code is
        /// unknown). ADKE_REFERENCE_NOT_FOUND: no such article; ADKE_NOT_FOUND: no rate in prm2.
        /// </summary>
        public static int AdkGetVatPercentOnArticle(string articleNumber, out double percent)
        {
            percent = 0;
            lock (Sync)
            {
                if (session == null) return Fail(ADKE_NOT_OPEN, "AdkGetVatPercentOnArticle");
                var conn = session.Connection;
                try
                {
                    string code;
                    using (var cmd = Sql.Command(conn, "SELECT +kontkod FROM art WHERE ifnull(artnr,'') = @p0 COLLATE NOCASE LIMIT 1", articleNumber ?? string.Empty))
                    using (var rd = cmd.ExecuteReader())
                    {
                        if (!rd.Read()) return Fail(ADKE_REFERENCE_NOT_FOUND, "article '" + articleNumber + "'");
                        code = Text(Sql.Raw(rd, 0));
                    }
                    int vatCode = 1;
                    if (code.Length > 0)
                    {
                        var v = Sql.Scalar(conn, "SELECT +momskod FROM artkont WHERE ifnull(kod,'') = @p0 COLLATE NOCASE LIMIT 1", code);
                        if (v != null) vatCode = (int)Number(v);
                    }
                    if (vatCode <= 0 || vatCode > 4) { percent = 0; return ADKE_OK; }

                    var rate = Sql.Scalar(conn, "SELECT +moms" + vatCode.ToString(CultureInfo.InvariantCulture) + " FROM prm2 ORDER BY rowid LIMIT 1");
                    if (rate == null) return Fail(ADKE_NOT_FOUND, "no VAT rate " + vatCode + " in prm2");
                    percent = Number(rate);
                    return ADKE_OK;
                }
                catch (Exception ex)
                {
                    return Fail(ADKE_DATABASE_ERROR, "AdkGetVatPercentOnArticle: " + ex.Message);
                }
            }
        }

        private static string Text(object raw)
        {
            ValueConv.ToStr(null, raw, out var s);
            return (s ?? string.Empty).Trim();
        }

        private static double Number(object raw)
        {
            var col = new ColumnInfo { Name = "value", Kind = Kind.Float };
            return ValueConv.ToDouble(col, raw, out var d) ? d : 0;
        }
    }
}
