/*
 * Turns typed search patterns into a SQL WHERE fragment over article columns. Each item pairs a
 * raw pattern with an ExcelPadArticleSearchRegistry value; Init splits every pattern into single
 * keys and from-to pairs, and ToSQLCondition ANDs one term per item after a leading 1 = 1. Init
 * must run first: an item with a non-empty pattern whose keys were never filled yields ( 1=0 or
 * 1=0 ), matching no row.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon.Attributes;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVAExcelPad.Models.Visma.Conditions
{
    /// <summary>
    /// Keys and IntervalKeys stay null until Init fills them, and only code inside this assembly
    /// can set them.
    /// </summary>
    public class ExportArticleSearchConditionDynamicItem
    {
        public ExportArticleSearchConditionDynamicItem(string val, ExcelPadArticleSearchRegistry reg)
        {
            this.Val = val;
            this.Reg = reg;
        }
        public string Val { get; }
        public ExcelPadArticleSearchRegistry Reg { get; }
        public Tuple<string, string>[] IntervalKeys { get; internal set; }
        public string[] Keys { get; internal set; }
    }
    public class ExportArticleSearchConditionDynamic : ICondition
    {
        public List<ExportArticleSearchConditionDynamicItem> Items { get; set; } = new List<ExportArticleSearchConditionDynamicItem>();

        public ExportArticleSearchConditionDynamic()
        {

        }
        public ExportArticleSearchConditionDynamic(params ExportArticleSearchConditionDynamicItem[] items)
        {
            this.Items = new List<ExportArticleSearchConditionDynamicItem>(items);
        }

        public ExportArticleSearchConditionDynamic(string pattern, ExcelPadArticleSearchRegistry reg)
        {
            Items = new List<ExportArticleSearchConditionDynamicItem>();
            Add(new ExportArticleSearchConditionDynamicItem(pattern, reg));
        }

        public void Add(ExportArticleSearchConditionDynamicItem item)
        {
            Items.Add(item);
        }
        public void Remove(ExportArticleSearchConditionDynamicItem item)
        {
            if (Items.Contains(item))
            {
                Items.Remove(item);
            }
        }
        /// <summary>
        /// Assigns a new list rather than emptying the old one, so a list handed in through the
        /// Items setter keeps its contents.
        /// </summary>
        public void Clear()
        {
            Items = new List<ExportArticleSearchConditionDynamicItem>();
        }


        /// <summary>
        /// An empty or null pattern leaves the item's Keys and IntervalKeys null; GenerateCond
        /// turns that into a condition that matches every row.
        /// </summary>
        public void Init()
        {
            foreach (ExportArticleSearchConditionDynamicItem citem in Items)
            {
                string seachpattern = citem.Val;
                if (string.IsNullOrEmpty(seachpattern))
                {
                    continue;
                }
                try
                {
                    // With SEARCH_SEPARATOR written as S and SEARCH_BETWEEN_SEPARATOR as B, "10 S
                    // 12 S 20B30" trims to 10, 12 and 20B30; the first two become Keys and 20B30
                    // becomes one interval.
                    string[] keys = seachpattern.Split(Defs.SEARCH_SEPARATOR).Select(x => x.Trim()).ToArray();
                    string[] integerkeys = keys.Where(w => !w.Contains(Defs.SEARCH_BETWEEN_SEPARATOR)).ToArray();
                    string[] intervalkeys = keys.Where(w => w.Contains(Defs.SEARCH_BETWEEN_SEPARATOR)).ToArray();
                    List<Tuple<string, string>> intervals = new List<Tuple<string, string>>();
                    foreach (string interval in intervalkeys)
                    {
                        if (interval.Contains(Defs.SEARCH_BETWEEN_SEPARATOR))
                        {
                            // Only the first two parts are kept and they are not trimmed again;
                            // "20B" gives an empty upper bound.
                            string[] keys2 = interval.Split(new[] { Defs.SEARCH_BETWEEN_SEPARATOR }, StringSplitOptions.None);
                            intervals.Add(new Tuple<string, string>(keys2[0], keys2[1]));
                        }
                    }
                    citem.Keys = integerkeys.ToArray();
                    citem.IntervalKeys = intervals.ToArray();

                }
                catch (Exception ex)
                {
                    // The error is logged at debug level and swallowed, so this item keeps its
                    // earlier Keys and IntervalKeys and the loop goes on.
                    LogController.Instance.ItemDebug("Unable to build search cond from input", ex);
                }
            }
        }

        public string ToSQLCondition()
        {
            List<String> conds = new List<string>();
            foreach (ExportArticleSearchConditionDynamicItem citem in Items)
            {
                _ = citem.Reg;
                string c = GenerateCond(citem);
                conds.Add(c);
            }
            // The leading 1 = 1 keeps the result valid when Items is empty; any ArgumentException
            // from GenerateCond propagates to the caller.
            return string.Join(" and ", new[] { "1 = 1" }.Concat(conds));
        }


        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so it's becomes 'it''s' inside the SQL literal; null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private string GenerateCond(ExportArticleSearchConditionDynamicItem citem)
        {
            // NONE or no pattern gives an always-true term, so this item does not narrow the search.
            if (citem.Reg == ExcelPadArticleSearchRegistry.NONE || string.IsNullOrEmpty(citem.Val))
            {
                return "1 = 1";
            }
            // The column name comes from a VismaColName attribute on the enum value; a value
            // without one throws.
            VismaColName colatttr = AttributeHelper.GetAttribute<VismaColName>(citem.Reg);
            if (colatttr == null)
            {
                throw new ArgumentException(string.Format("Could not find visma column name for item. {0}", citem.Reg));
            }

            if (citem.Keys != null)
            {
                if (citem.Keys.Length == 1)
                {
                    // A single key ending in * becomes a LIKE with every * turned into %, so AB*
                    // gives LIKE 'AB%', and the item's intervals are ignored; otherwise * stays a
                    // literal in the IN list.
                    if (citem.Keys.First().EndsWith("*"))
                    {

                        return " art." + colatttr.DbName + " LIKE '" + EscapeSql(citem.Keys.First().Replace('*', '%')) + "' ";
                    }
                }
            }


            // 1=0 adds nothing to an or, so a missing part has no effect.
            string intervalCond = "1=0";
            if (citem.IntervalKeys != null)
            {

                if (citem.IntervalKeys.Count() > 0)
                {
                    intervalCond = string.Join(" or ", citem.IntervalKeys.Select(w => " (art." + colatttr.DbName + ">= '" + EscapeSql(w.Item1) + "'" + " and art." + colatttr.DbName + " <= '" + EscapeSql(w.Item2) + "' ) "));
                }
            }
            string integerCond = "";
            if (citem.Keys == null || citem.Keys.Length == 0)
            {
                integerCond = "1=0";
            }
            else
            {
                // For Keys 10, 12 and pair 20/30 the result is ( (art.Col>= '20' and art.Col <=
                // '30' ) or art.Col IN('10','12') ), with quoted bounds compared as text.
                integerCond = "art." + colatttr.DbName + " IN(" + string.Join(",", citem.Keys.Select(x => "'" + EscapeSql(x) + "'")) + ")";
            }
            return (" ( " + intervalCond + " or " + integerCond + " ) ");
        }
    }
}
