/*
 * Turns a typed search string into a SQL WHERE fragment that filters purchase-price rows on one
 * column chosen by the registry value. The constructor stores that value and splits the string
 * into trimmed keys, which ToSQLCondition places in a quoted IN list after doubling their single
 * quotes. There are no ranges here, only exact keys.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma.Conditions
{
    public class ExportPurchasePricesSearchCondition : ICondition
    {
        public ExportPurchasePricesSearchCondition(string val, ExcelPadPurchasePricesSearchRegistry reg)
        {
            this.Registry = reg;

            this.BuildKeysFromVal(val);
        }

        public ExcelPadPurchasePricesSearchRegistry Registry { get; internal set; }
        public string[] Keys { get; internal set; }

        public void BuildKeysFromVal(string val)
        {
            // Empty input leaves Keys null, which makes ToSQLCondition match every row.
            if (String.IsNullOrEmpty(val))
                return;

            try
            {
                var singleKeys = val.
                                Split(Defs.SEARCH_SEPARATOR).
                                Select(x => x.Trim()).
                                ToArray();

                // A key containing the between separator stays whole, so "A..B" is matched as that
                // exact text rather than as a range.
                Keys = singleKeys;
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemDebug("Unable to build search cond from input", ex);
            }
        }

        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Implemented explicitly, so it is callable only through an ICondition reference. For
        /// PurveyorNo with keys 100 and 200 it returns " 1=1 and inkpris.levnr IN('100','200')".
        /// </summary>
        string ICondition.ToSQLCondition()
        {
            switch (this.Registry)
            {
                case ExcelPadPurchasePricesSearchRegistry.ArticleNo:
                    var artNumbersIN = this.Keys == null || this.Keys.Length == 0 ? "1=1" : $"inkpris.artnr IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    return $" 1=1 and {artNumbersIN}";
                case ExcelPadPurchasePricesSearchRegistry.PurveyorNo:
                    var purveyorNosIN = this.Keys == null || this.Keys.Length == 0 ? "1=1" : $"inkpris.levnr IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    return $" 1=1 and {purveyorNosIN}";
                case ExcelPadPurchasePricesSearchRegistry.PurveyorArticleNo:
                    var purveyorArticleNoIN = this.Keys == null || this.Keys.Length == 0 ? "1=1" : $"inkpris.levartnr IN({String.Join(",", this.Keys.Select(x => $"'{EscapeSql(x)}'"))})";

                    return $" 1=1 and {purveyorArticleNoIN}";
                // Undefined and any unlisted value add no filter.
                case ExcelPadPurchasePricesSearchRegistry.Undefined:
                default:
                    return $" 1=1";
            }
        }
    }
}
