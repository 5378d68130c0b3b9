/*
 * Turns a typed search string into a SQL WHERE fragment that filters articles on one column chosen
 * by the registry value. The constructor stores that value and parses the string once into exact
 * keys and from-to pairs. ToSQLCondition then writes an IN list for the exact keys and a range
 * check per pair, joined with or. With no keys of either kind, a column registry yields a fragment
 * matching no rows, while Undefined matches every row.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma.Conditions
{
    public class ExportArticlesSearchCondition : ICondition
    {
        /// <summary>
        /// From-to pairs taken from keys that contain the between separator; null until a non-empty
        /// string has been parsed.
        /// </summary>
        private Tuple<string, string>[] IntervalKeys;

        public ExportArticlesSearchCondition(string val, ExcelPadArticleSearchRegistry reg)
        {
            this.Registry = reg;
            this.BuildKeysFromVal(val);
        }

        public ExcelPadArticleSearchRegistry Registry { get; internal set; }
        public string[] Keys { get; internal set; }

        /// <summary>
        /// Calling this again with non-empty input replaces both key sets; with null or empty input
        /// the earlier sets, or nulls on a fresh instance, remain.
        /// </summary>
        public void BuildKeysFromVal(string val)
        {
            if (String.IsNullOrEmpty(val))
                return;

            try
            {
                var singleKeys = val.
                                Split(Defs.SEARCH_SEPARATOR).
                                Select(x => x.Trim()).
                                ToArray();

                //let's catch interval keys, would be:
                //Key1..Key2
                var noIntervalskeys = singleKeys.Where(w => !w.Contains(Defs.SEARCH_BETWEEN_SEPARATOR)).ToArray();

                var intervalkeys = singleKeys.Where(w => w.Contains(Defs.SEARCH_BETWEEN_SEPARATOR)).ToArray();

                var intervalTupleList = new List<Tuple<string, string>>();

                foreach(var iKey in intervalkeys)
                {
                    //we are sure it contains the ..
                    if (iKey.Contains(Defs.SEARCH_BETWEEN_SEPARATOR))
                    {
                        // Only the first two parts are used, so "A..B..C" yields (A, B), and the
                        // parts are not trimmed again, so "A .. B" keeps the spaces in "A " and "
                        // B", which then end up inside the SQL literals.
                        var parts = iKey.Split(new string[] { Defs.SEARCH_BETWEEN_SEPARATOR }, StringSplitOptions.None);

                        //with 2 keys only, in the worst case ;)
                        intervalTupleList.Add(new Tuple<string, string>(parts[0], parts[1]));
                    }
                }

                // Both arrays are assigned only after parsing finishes, so a failure logged by the
                // catch below leaves the previous key sets in place.
                Keys = noIntervalskeys.ToArray();
                IntervalKeys = intervalTupleList.ToArray();
            }
            catch(Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug("Unable to build search cond from input", ex);
            }
        }

        /// <summary>
        /// Doubles single quotes so a key such as it's becomes the one literal 'it''s'; null passes
        /// through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Each case builds an IN part from Keys and a range part from IntervalKeys, using 1=0 for
        /// whichever set is empty so it cannot match. For ArticleGroup with key 10 and pair (20,
        /// 29) the result is " 1=1 and ( art.artgrp IN('10') or  (art.artgrp &gt;= '20' and
        /// art.artgrp &lt;= '29' )  ) ".
        /// </summary>
        public string ToSQLCondition()
        {
            switch(this.Registry)
            {
                case ExcelPadArticleSearchRegistry.ArticleGroup:
                    var artGroupKeysIN = this.Keys == null || this.Keys.Length == 0 ? "1=0" : $"art.artgrp IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    var artGroupKeysINBetweens = "1=0";

                    if(this.IntervalKeys != null && this.IntervalKeys.Count() > 0)
                    {
                        // Bounds are compared as text literals, so '200' falls between '20' and
                        // '29' while '3' does not.
                        artGroupKeysINBetweens = String.Join(" or ", this.IntervalKeys.Select(w => $" (art.artgrp >= '{EscapeSql(w.Item1)}' and art.artgrp <= '{EscapeSql(w.Item2)}' ) "));
                    }

                    return $" 1=1 and ( {artGroupKeysIN} or {artGroupKeysINBetweens} ) ";
                case ExcelPadArticleSearchRegistry.ArticleNo:
                    var articleNoINKeys = this.Keys == null || this.Keys.Length == 0 ? "1=0" : $"art.artnr IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    var articleNoINBetweenKeys = "1=0";

                    if (this.IntervalKeys != null && this.IntervalKeys.Count() > 0)
                    {
                        articleNoINBetweenKeys = String.Join(" or ", this.IntervalKeys.Select(w => $" (art.artnr >= '{EscapeSql(w.Item1)}' and art.artnr <= '{EscapeSql(w.Item2)}' ) "));
                    }

                    return $" 1=1 and ( {articleNoINKeys} or {articleNoINBetweenKeys} ) ";
                // Same construction as the cases above; only the filtered column differs, here
                // art.sortbegr, then art.levnr1 and art.bestpkt below.
                case ExcelPadArticleSearchRegistry.Department:
                    var sortbegrsINKeys = this.Keys == null || this.Keys.Length == 0 ? "1=0" : $"art.sortbegr IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    var sortbegrsINBetweenKeys = "1=0";

                    if (this.IntervalKeys != null && this.IntervalKeys.Count() > 0)
                    {
                        sortbegrsINBetweenKeys = String.Join(" or ", this.IntervalKeys.Select(w => $" (art.sortbegr >= '{EscapeSql(w.Item1)}' and art.sortbegr <= '{EscapeSql(w.Item2)}' ) "));
                    }

                    return $" 1=1 and ( {sortbegrsINKeys} or {sortbegrsINBetweenKeys} ) ";
                case ExcelPadArticleSearchRegistry.PurveyorNo:
                    var purveyorNoINKeys = this.Keys == null || this.Keys.Length == 0 ? "1=0" : $"art.levnr1 IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    var purveyorNosINBetweenKeys = "1=0";

                    if (this.IntervalKeys != null && this.IntervalKeys.Count() > 0)
                    {
                        purveyorNosINBetweenKeys = String.Join(" or ", this.IntervalKeys.Select(w => $" (art.levnr1 >= '{EscapeSql(w.Item1)}' and art.levnr1 <= '{EscapeSql(w.Item2)}' ) "));
                    }

                    return $" 1=1 and ( {purveyorNoINKeys} or {purveyorNosINBetweenKeys} ) ";
                case ExcelPadArticleSearchRegistry.Warehouse:
                    var warehousesINKeys = this.Keys == null || this.Keys.Length == 0 ? "1=0" : $"art.bestpkt IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    var warehousesINBetweenKeys = "1=0";

                    if (this.IntervalKeys != null && this.IntervalKeys.Count() > 0)
                    {
                        warehousesINBetweenKeys = String.Join(" or ", this.IntervalKeys.Select(w => $" (art.bestpkt >= '{EscapeSql(w.Item1)}' and art.bestpkt <= '{EscapeSql(w.Item2)}' ) "));
                    }

                    return $" 1=1 and ( {warehousesINKeys} or {warehousesINBetweenKeys} ) ";
                // Undefined and any unlisted value add no filter at all.
                case ExcelPadArticleSearchRegistry.Undefined:
                default:
                    return $" 1=1";
            }
        }
    }
}
