/*
 * Reads the company's database for the import and export code. Select runs one OleDb select
 * through the helper from AdkUtils.GetSQLHelper and returns a disconnected DataTable, and Rows
 * turns each row into a new T through a callback. The generic helpers differ only in their SQL
 * text and in how a row reaches T: the cache-model helpers pass the row to T.CreateFrom, and the
 * lookup helpers copy named columns into properties. CustomerHelper.Get reads through the ADK
 * Customer record instead of SQL. Each call of Select creates and disposes its own helper, command
 * and adapter.
 */
using BELNOLIO.Adk;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace BelnolioAdkLib.Helpers
{
    /// <summary>Runs a select on the company's database and lets T fill itself from each row.</summary>
    internal static class SqlHelper
    {
        /// <summary>
        /// Values bind by position. In a text command OleDb fills each ? placeholder in the order
        /// the parameters were added, so values must match the placeholders one for one and in
        /// order.
        /// </summary>
        internal static DataTable Select(string sql, params object[] values)
        {
            using (var helper = AdkUtils.GetSQLHelper(true))
            using (var cmd = new OleDbCommand(sql, helper.Connection))
            using (var adapter = new OleDbDataAdapter(cmd))
            {
                foreach (var v in values)
                {
                    // The names p0, p1, … come only from the running count. OleDb does not match
                    // them to anything in the SQL.
                    cmd.Parameters.Add(new OleDbParameter("p" + cmd.Parameters.Count, v));
                }
                var table = new DataTable();
                // The table is filled before the usings end, so it stays usable after the helper,
                // command and adapter are disposed.
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Builds one T per row, in the order the rows come back, by creating it with new() and
        /// handing it and the row to fill. An empty result gives an empty list, not null. A select
        /// returning three rows calls fill three times.
        /// </summary>
        internal static List<T> Rows<T>(string sql, System.Action<T, DataRow> fill, params object[] values) where T : new()
        {
            var list = new List<T>();
            foreach (DataRow row in Select(sql, values).Rows)
            {
                var item = new T();
                fill(item, row);
                list.Add(item);
            }
            return list;
        }
    }

    public static class ArticleHelper<T> where T : IArticleCacheModel, new()
    {
        public static List<T> GetBySQL(string sql)
        {
            // sql is run as given, so its column names must be the ones T's CreateFrom(DataRow)
            // reads.
            return SqlHelper.Rows<T>(sql, (t, r) => t.CreateFrom(r));
        }
    }

    public static class CustomerHelper<T> where T : ICustomerCacheModel, new()
    {
        public static List<T> GetBySQL(string sql)
        {
            return SqlHelper.Rows<T>(sql, (t, r) => t.CreateFrom(r));
        }

        /// <summary>The customers with the numbers that exist, read through the ADK.</summary>
        public static IEnumerable<T> Get(string[] numbers)
        {
            // Reflection is needed because ICustomerCacheModel declares only CreateFrom(DataRow).
            // T must have a public CreateFrom(Customer), which is looked up once, before the loop.
            var fill = typeof(T).GetMethod("CreateFrom", new[] { typeof(BELNOLIO.Adk.Models.Customer) });
            var list = new List<T>();
            // One Customer record serves every number and is disposed when the loop ends.
            using (var c = new BELNOLIO.Adk.Models.Customer())
            {
                c.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.SORT_NUMBER;
                // A number with no match is skipped without notice. The result follows the order
                // of numbers, a number given twice is looked up twice, and an empty array gives an
                // empty list.
                foreach (var number in numbers)
                {
                    if (c.MatchOnKeyField(number))
                    {
                        var item = new T();
                        // Every item gets the same Customer object, which is reused for the next
                        // number and then disposed. CreateFrom must therefore copy values out of
                        // it rather than keep the object.
                        fill.Invoke(item, new object[] { c });
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }

    public static class ArticleNameHelper<T> where T : ArticleNameLM, new()
    {
        public static IEnumerable<T> GetAllBySQL()
        {
            // Only the key columns artnr and sprakkod are trimmed, and the two names keep their
            // spacing as stored. A NULL column becomes an empty string, since DBNull.ToString()
            // returns an empty string.
            return SqlHelper.Rows<T>("select artnr, sprakkod, benaemn, benaemn2 from artspr", (t, r) =>
            {
                t.ArticleNo = r["artnr"].ToString().Trim();
                t.Code = r["sprakkod"].ToString().Trim();
                t.Name = r["benaemn"].ToString();
                t.Name2 = r["benaemn2"].ToString();
            });
        }
    }

    public static class LanguageHelper<T> where T : LanguageLookupModel, new()
    {
        public static List<T> GetAllBySQL()
        {
            return SqlHelper.Rows<T>("select kod, iso from sprak", (t, r) =>
            {
                t.Code = r["kod"].ToString().Trim();
                // A NULL iso counts as false. For a numeric column, Convert.ToBoolean gives true
                // for any non-zero value: 1 gives true, 0 gives false.
                t.IsISO = r["iso"] != System.DBNull.Value && System.Convert.ToBoolean(r["iso"]);
            });
        }
    }

    public static class ProjectHelper<T> where T : ProjectLookupModel, new()
    {
        public static IEnumerable<T> GetBySQL()
        {
            return SqlHelper.Rows<T>("select kod, aktiv from projekt", (t, r) =>
            {
                t.Code = r["kod"].ToString().Trim();
                // Same rule as iso above: NULL or 0 gives an inactive project.
                t.Active = r["aktiv"] != System.DBNull.Value && System.Convert.ToBoolean(r["aktiv"]);
            });
        }
    }

    public static class ProfitCentreHelper<T> where T : ProfitCentreLM, new()
    {
        public static IEnumerable<T> GetBySQL()
        {
            return SqlHelper.Rows<T>("select kod, aar_id from resenh", (t, r) =>
            {
                t.Code = r["kod"].ToString().Trim();
                // The year id is kept as trimmed text, so a code listed under several aar_id
                // values yields one item per year.
                t.Year = r["aar_id"].ToString().Trim();
            });
        }
    }

    public static class PricelistHelper<T> where T : IPriceListCacheModel, new()
    {
        public static List<T> GetFromPriceListSQL()
        {
            // The aliases are the column names the row carries into CreateFrom(DataRow). Renaming
            // one here changes what the model finds.
            return SqlHelper.Rows<T>("select kod as Code, text as Text, valutakod as Currency, sprakkod as LanguageCode, inklmoms as IncludingVat, anm as Note, " +
                "avrund1 as RoundOff1, avrund2 as RoundOff2, avrund3 as RoundOff3, avrund4 as RoundOff4, timestamp as TimeStamp from prislista", (t, r) => t.CreateFrom(r));
        }
    }

    /// <summary>Prices in the price lists; the base price (without a quantity) has quantity 0.</summary>
    public static class PricelistItemHelper<T> where T : IPriceListItemCacheModel, new()
    {
        /// <summary>
        /// isnull(antal, 0) reports a missing quantity as 0 in Quantity, while the where clauses
        /// below test the raw antal column for NULL.
        /// </summary>
        const string Select = "select artnr as ArticleNumber, prisl as PriceList, isnull(antal, 0) as Quantity, pris as Price, bas as Base, procent as PerCent, aendat as DateOfChange, timestamp as TimeStamp from pris";

        /// <summary>The base prices.</summary>
        public static List<T> GetFromPriceListSQL()
        {
            return SqlHelper.Rows<T>(Select + " where antal is null", (t, r) => t.CreateFrom(r));
        }

        /// <summary>The quantity tiers, and with includeBase the base prices as well.</summary>
        public static List<T> GetFromPriceListSQLWithQty(bool includeBase)
        {
            // With includeBase true no where clause is added, so every row comes back, base prices
            // with Quantity 0. With false only rows with antal set are kept. An article with a
            // base price and tiers at 10 and 50 gives three rows with true and two with false.
            return SqlHelper.Rows<T>(Select + (includeBase ? string.Empty : " where not antal is null"), (t, r) => t.CreateFrom(r));
        }
    }

    public static class PurchasePriceHelper<T> where T : IPurchasePriceItemModel, new()
    {
        /// <summary>
        /// Every column is qualified with inkpris, so a join passed to
        /// GetFromPurchasePricesSQLAdvanced can add tables with the same column names without
        /// making these ambiguous. The text stops before from so that extra columns can follow.
        /// </summary>
        const string Select = "select inkpris.artnr as ArticleNumber, inkpris.levnr as SupplierNumber, inkpris.levartnr as SupplierArticleNumber, inkpris.pris as Price, " +
            "isnull(inkpris.antal, 0) as Quantity, inkpris.grund as Base, inkpris.procent as PricePercent, inkpris.aendat as Change_date, inkpris.pris_ny as Price_new";

        public static List<T> GetFromPurchasePricesSQL()
        {
            // With no filter, no extra columns and no join, this returns every row of inkpris.
            return GetFromPurchasePricesSQLAdvanced(null, null, null);
        }

        /// <summary>The purchase prices that satisfy where, with extra columns (expression, name) from join.</summary>
        public static List<T> GetFromPurchasePricesSQLAdvanced(string where, System.Tuple<string, string>[] extraColumns, string join)
        {
            // The order is: select list, extra columns, from inkpris plus join, then where. For
            // example, the column ("art.benaemn", "Name"), the join "join art on art.artnr =
            // inkpris.artnr" and the where "inkpris.levnr = '1'" end the text with ", art.benaemn
            // as Name from inkpris join art on art.artnr = inkpris.artnr where inkpris.levnr =
            // '1'".
            var sql = Select;
            // A null array adds no columns.
            foreach (var c in extraColumns ?? new System.Tuple<string, string>[0])
            {
                sql += ", " + c.Item1 + " as " + c.Item2;
            }
            sql += " from inkpris " + (join ?? string.Empty);
            // A null, empty or blank where adds no where clause, so every row of inkpris and the
            // join is returned.
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql += " where " + where;
            }
            return SqlHelper.Rows<T>(sql, (t, r) => t.CreateFrom(r));
        }
    }

    public static class DiscountAgreementHelper<T> where T : IDiscountAgreementModel, new()
    {
        public static IEnumerable<T> GetFromDiscountAgreementsSQL()
        {
            return SqlHelper.Rows<T>("select kod as Code, text as Text, prisl as Pricelist, fktrabatt as Invoicediscount, radrabatt as Rowdiscount, timestamp as Timestamp from rabavt", (t, r) => t.CreateFrom(r));
        }
    }

    public static class DiscountAgreemenRowHelper<T> where T : IDiscountAgreementModelRow, new()
    {
        public static List<T> GetFromDiscountAgreementRowsSQL()
        {
            return SqlHelper.Rows<T>("select kod as Code, artnr as ArticleNumber, artgrp as ArticleGroup, prisl as Pricelist, radrabatt as Rowdiscount, timestamp as Timestamp from rabrad", (t, r) => t.CreateFrom(r));
        }
    }

    public static class AccountHelper<T> where T : IAccountCacheModel, new()
    {
        public static IEnumerable<T> GetBySQL(string sql)
        {
            return SqlHelper.Rows<T>(sql, (t, r) => t.CreateFrom(r));
        }

        /// <summary>The active accounts that may be booked manually in the booking year that day lies in.</summary>
        public static IEnumerable<T> GetActiveForYear(System.DateTime day)
        {
            // The booking year is the only parameter and fills the single ?. A null year is
            // replaced by an empty string before binding, so the query still runs when day lies in
            // no known booking year.
            return SqlHelper.Rows<T>("select AAR_ID, KONTO, RESENH, PROJEKT, SUBKONTO, KVANTINST, RADINFO from konto where EJ_AKTIVT = 0 and EJ_MAN = 0 and AAR_ID = ?",
                (t, r) => t.CreateFrom(r), AdkHelper.GetBookingYear(day) ?? string.Empty);
        }
    }
}
