/*
 * Maps spreadsheet column headers to ExcelFields enum values and to string identifiers, and
 * generates spreadsheet column letters. GetIdentifierFor tries three sources in turn: a lazily
 * built cache of fixed header names grouped by enum prefix, regex patterns for variable price-list
 * and article-name headers, and, when licensed, the data model's extended fields. The regex
 * patterns are built once from Defs format strings by turning their placeholders into capture
 * groups. GetValuesFromIdentifier does the reverse step and pulls the numbers back out of a
 * price-list identifier.
 */
using RegisterVAExcelPad.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using BELNOLIOCommonClasses.Helpers;
using System.Text.RegularExpressions;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using BELNOLIO.Adk;

namespace RegisterVAExcelPad.Helpers
{
    using ExcelFields = E.ExcelFields;

    /// <summary>
    /// hjälpklass för att hantera excelfält mappning mot enum och identifierare, generera kolumnnamn
    /// </summary>
    public class ExcelMappingHelper
    {
        /// <summary>
        /// Matches a composite format placeholder such as {0} or {1:N}, lazily up to the first
        /// closing brace, so each placeholder in a Defs pattern is replaced on its own.
        /// </summary>
        private static readonly string REGEXP_FORMATMATCH = @"\{[0-9]+.*?\}";
        /// <summary>
        /// Capture for numeric placeholders; it also finds runs of digits in headers and
        /// identifiers.
        /// </summary>
        private static readonly string REGEXP_DATA_NR = @"([0-9]+)";
        /// <summary>
        /// Capture for word placeholders in the language-name patterns.
        /// </summary>
        private static readonly string REGEXP_DATA_STR = @"(\w+)";
        /// <summary>
        /// dictionary med enumprefix som key, dictionary med excelnamn som key och attribut och enum värde som tuple
        /// </summary>
        private Dictionary<string, Dictionary<string, Tuple<ExcelFieldNameAttribute, ExcelFields>>> ExcelNameToIdentifier;

        /// <summary>
        /// seach delegat för identifierare
        /// </summary>
        private delegate Tuple<string, ExcelFields, string> SearchIdentiiferDelegate(string header);

        /// <summary>
        /// Each pattern below is a Defs format string with its placeholders replaced by a capture
        /// group and anchored with ^ and $, so the whole header or identifier must match and not
        /// just part of it.
        /// </summary>
        private static string NAME_PRICELIST_PRICE_QTY_PATTERN = @"^" + Regex.Replace(Defs.NAME_PRICELIST_PRICE_QTY_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string NAME_PRICELIST_PRICE_PATTERN = @"^" + Regex.Replace(Defs.NAME_PRICELIST_PRICE_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string NAME_PRICELIST_PATTERN = @"^" + Regex.Replace(Defs.NAME_PRICELIST_CODE_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string NAME_PRICELIST_QTY_PATTERN = @"^" + Regex.Replace(Defs.NAME_PRICELIST_QTY_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string ID_PRICELIST_PRICE_QTY_PATTERN = @"^" + Regex.Replace(Defs.ID_PRICELIST_PRICE_QTY_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string ID_PRICELIST_PRICE_PATTERN = @"^" + Regex.Replace(Defs.ID_PRICELIST_PRICE_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string ID_PRICELIST_PATTERN = @"^" + Regex.Replace(Defs.ID_PRICELIST_CODE_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        private static string ID_PRICELIST_QTY_PATTERN = @"^" + Regex.Replace(Defs.ID_PRICELIST_QTY_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_NR) + @"$";
        /// <summary>
        /// Language-name patterns use the word capture rather than the digit capture, so the
        /// placeholder can hold letters.
        /// </summary>
        private static string NAME_ARTICLE_NAME_TEXT1 = @"^" + Regex.Replace(Defs.NAME_LANGUAGE_NM_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_STR) + @"$";
        private static string NAME_ARTICLE_NAME_TEXT2 = @"^" + Regex.Replace(Defs.NAME_LANGUAGE_NM2_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_STR) + @"$";
        private static string ID_ARTICLE_NAME_TEXT1 = @"^" + Regex.Replace(Defs.ID_LANGUAGE_NM_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_STR) + @"$";
        private static string ID_ARTICLE_NAME_TEXT2 = @"^" + Regex.Replace(Defs.ID_LANGUAGE_NM2_PATTERN, REGEXP_FORMATMATCH, REGEXP_DATA_STR) + @"$";

        /// <summary>
        /// Created on first access to Instance; the cache it holds is built on the first
        /// GetIdentifierFor call, not in the constructor.
        /// </summary>
        private static ExcelMappingHelper instance;
        public static ExcelMappingHelper Instance
        {
            get
            {
                if (instance == null)
                    instance = new ExcelMappingHelper();
                return instance;
            }
        }

        /// <summary>
        /// Bygger upp dictionary med enumprefix som key och excelnamn mot enumvärde
        /// </summary>
        private void BuildCache()
        {
            try
            {
                // The outer key is the uppercase enum-name text before the first underscore, so a
                // value named PRICELIST_CODE lands under "PRICELIST"; the inner key is the
                // uppercase Excel name.
                ExcelNameToIdentifier = new Dictionary<string, Dictionary<string, Tuple<ExcelFieldNameAttribute, ExcelFields>>>();
                // grupp enums
                var excelFieldsGroup = Enum.GetValues(typeof(ExcelFields)).Cast<ExcelFields>().GroupBy(x => x.ToString().ToUpper().Split('_').First());
                // Every prefix group gets an inner dictionary, even one whose members end up with
                // no names, so the indexer lookups below cannot miss.
                excelFieldsGroup.ToList().ForEach(x => ExcelNameToIdentifier.Add(x.Key, new Dictionary<string, Tuple<ExcelFieldNameAttribute, ExcelFields>>()));
                foreach (var attr in excelFieldsGroup)
                {
                    foreach (var fld in attr)
                    {
                        var exfldatt = ExcelEnumHelper.GetExcelFieldNameAttribute(fld);
                        if (exfldatt != null && !string.IsNullOrEmpty(exfldatt.ExcelName))
                        {
                            // Dynamic fields are left out because their headers vary and are
                            // resolved by the regex searches instead. When two fields share an
                            // Excel name, the first one in enum order is kept.
                            if (!exfldatt.Dynamic.GetValueOrDefault(false) && !ExcelNameToIdentifier[attr.Key.ToUpper()].ContainsKey(exfldatt.ExcelName.ToUpper()))
                                ExcelNameToIdentifier[attr.Key.ToUpper()].Add(exfldatt.ExcelName.ToUpper(), Tuple.Create(exfldatt, fld));
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The error is logged and then rethrown wrapped, so a failed build stops the
                // caller instead of leaving a half-filled cache.
                LogController.Instance.ItemError("Kunde inte bygga uppslag", ex);
                throw new System.Exception("Unable to build dictionary for name to enum", ex);
            }
        }

        /// <summary>
        /// retrieves name to corresponding variable
        /// </summary>
        public static string GetNameFor(ExcelFields field)
        {
            try
            {
                // Gives an empty string when the field has no name attribute, but null when the
                // lookup itself throws, so callers can tell the two cases apart.
                var attr = ExcelEnumHelper.GetAttribute<ExcelFieldNameAttribute>(field);
                return attr == null ? string.Empty : attr.ExcelName;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Hämtar identifierare för kolumnid, null om inte fanns
        /// </summary>
        public Tuple<string, ExcelFields, string> GetIdentifierFor(string header, string contextPrefix)
        {
            // The cache is built on first use; if the build throws, the field stays assigned to
            // the partly filled dictionary and no rebuild happens on later calls.
            if (ExcelNameToIdentifier == null)
                BuildCache();

            // kolla först i dictionary built in
            if (ExcelNameToIdentifier.TryGetValue(contextPrefix.ToUpper(), out var dct) &&
                dct.TryGetValue(header.ToUpper(), out var value))
                return Tuple.Create(value.Item2.ToString().ToUpper(), value.Item2, null as string);

            // sök via regexp för variabla kolumnnamn
            var ret = GetIdentifierForComplex(header);

            // kolla sedan i fria fält
            if(Globals.GetExcelImExportLicense().GetFeatureAsBool("Fria fält") && ret == null)
                ret = GetIdentifierForExtendedField(header);

            // A miss is logged for the user but is not an error for the caller, which gets null.
            if (ret == null)
                LogController.Instance.ItemError($"Det finns ingen mappning för kolumnen \"{header}\". Om kolumnen ska läsas in så kontrollera stavningen så den är korrekt.");
            
            // The tuple holds the identifier, the enum value and, for article names only, the raw
            // text captured from the header.
            return ret;
        }

        /// <summary>
        /// komplexa mappnings strings, som kan ha olika olika namn per företag beroende på olika företag har olika antal artikelnamn, får inga smidigare enum kopplingar.
        /// </summary>
        private static Tuple<string, ExcelFields, string> GetIdentifierForComplex(string header)
        {
            // Price-list patterns are tried before article-name patterns, and the first non-null
            // result wins.
            foreach (var searchDelegate in new ExcelMappingHelper.SearchIdentiiferDelegate[] 
            { 
                SearchPricelistIdentifier, 
                SearchArticleNamesIdentifier
            })
            {
                var res = searchDelegate(header);
                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Kolla efter fria datafält
        /// </summary>
        private static Tuple<string, ExcelFields, string> GetIdentifierForExtendedField(string identifier)
        {
            Tuple<string, ExcelFields, string> ret = null;
            // kolla extended field
            var extended = AdminController.Instance.DataModelManager.ExtendedFields.FirstOrDefault(w => w.ReportFieldName.ToLower() == identifier.ToLower() || w.ReportFullFieldName.ToLower() == identifier.ToLower());
            if (extended != null)
                ret = Tuple.Create(identifier.ToUpper(), ExcelFields.ExtendedField, null as string);

            return ret;
        }

        /// <summary>
        /// Sök artikelbenämningar
        /// </summary>
        private static Tuple<string, ExcelFields, string> SearchArticleNamesIdentifier(string header)
        {
            // kolla text1
            var r = SearchArticleNamesIdentifier_Text1(header);
            // Text1 is tried before Text2, so a header that fits both patterns resolves to
            // LANGUAGE_NAME.
            if (r != null)
                return r;
            r = SearchArticleNamesIdentifier_Text2(header);
            if (r != null)
                return r;

            return null;
        }

        /// <summary>
        /// seach text2
        /// </summary>
        private static Tuple<string, ExcelFields, string> SearchArticleNamesIdentifier_Text2(string header)
        {
            try
            {
                if (new Regex(NAME_ARTICLE_NAME_TEXT2).IsMatch(header))
                {
                    Match match = Regex.Match(header, NAME_ARTICLE_NAME_TEXT2);
                    // Group 1 is the word placeholder. The identifier puts it into the ID pattern
                    // after stripping non-alphanumerics and uppercasing, while the third item
                    // keeps the captured text as written.
                    return Tuple.Create(string.Format(Defs.ID_LANGUAGE_NM2_PATTERN,
                        match.Groups[1].Value.RemoveNonAlphaNumeric().ToUpper()),
                        ExcelFields.LANGUAGE_NAME2, match.Groups[1].Value);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchArticleNamesIdentifier_Text2 using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// seach text1
        /// </summary>
        private static Tuple<string, ExcelFields, string> SearchArticleNamesIdentifier_Text1(string header)
        {
            try
            {
                if (new Regex(NAME_ARTICLE_NAME_TEXT1).IsMatch(header))
                {
                    Match match = Regex.Match(header, NAME_ARTICLE_NAME_TEXT1);
                    // Builds the identifier the same way as the Text2 search, but with the
                    // first-name ID pattern and LANGUAGE_NAME.
                    return Tuple.Create(string.Format(Defs.ID_LANGUAGE_NM_PATTERN,
                    match.Groups[1].Value.RemoveNonAlphaNumeric().ToUpper()),
                    ExcelFields.LANGUAGE_NAME, match.Groups[1].Value);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchArticleNamesIdentifier_Text1 using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// Sök prislista
        /// </summary>
        private static Tuple<string, ExcelFields, string> SearchPricelistIdentifier(string header)
        {
            // kolla pricelist code
            var r = SearchPricelistIdentifier_Code(header);
            // Order matters: code, then price, then price with quantity, then quantity. The
            // two-item result is widened with a null third item to fit the shared delegate shape.
            if (r != null)
                return Tuple.Create(r.Item1, r.Item2, null as string);
            // kolla prislista med pris
            r = SearchPricelistIdentifier_Price(header);
            if (r != null)
                return Tuple.Create(r.Item1, r.Item2, null as string);
            r = SearchPricelistIdentifier_PriceQty(header);
            if (r != null)
                return Tuple.Create(r.Item1, r.Item2, null as string);
            r = SearchPricelistIdentifier_Qty(header);
            if (r != null)
                return Tuple.Create(r.Item1, r.Item2, null as string);

            // inget hittat, returnera null
            return null;
        }

        /// <summary>
        /// Seach efter prislistemönster för koden
        /// </summary>
        private static Tuple<string, ExcelFields> SearchPricelistIdentifier_Code(string header)
        {
            try
            {                
                // kolla pricelist code
                if (new Regex(NAME_PRICELIST_PATTERN).IsMatch(header))
                {
                    // ExplicitCapture makes the unnamed group non-capturing, so Groups holds only
                    // the whole match; this takes the first run of digits anywhere in the header.
                    Match match = Regex.Match(header, REGEXP_DATA_NR, RegexOptions.ExplicitCapture);
                    // The length check skips a failed match (length 0); the identifier is the code
                    // ID pattern filled with that digit run.
                    if (match.Length >= 1 && match.Groups.Count == 1)
                        return Tuple.Create(string.Format(Defs.ID_PRICELIST_CODE_PATTERN, match.Groups[0].Value), ExcelFields.PRICELIST_CODE);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchPricelistIdentifier_Code using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// Hämta prislistor med pris
        /// </summary>
        private static Tuple<string, ExcelFields> SearchPricelistIdentifier_Price(string header)
        {
            try
            {
                // kolla pricelist_price
                if (new Regex(NAME_PRICELIST_PRICE_PATTERN).IsMatch(header))
                {
                    Match match = Regex.Match(header, REGEXP_DATA_NR);
                    // Only the first digit run is used; the null argument leaves a second
                    // placeholder empty if the ID pattern has one.
                    return Tuple.Create(string.Format(Defs.ID_PRICELIST_PRICE_PATTERN, match.Groups[0].Value, null), ExcelFields.PRICELIST_PRICELIST_PRICE);
                }                
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchPricelistIdentifier_Price using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// Kolla ifall det var prislista med pris och antal
        /// </summary>
        private static Tuple<string, ExcelFields> SearchPricelistIdentifier_PriceQty(string header)
        {
            try
            {
                // kolla pricelist_price_qty
                if (new Regex(NAME_PRICELIST_PRICE_QTY_PATTERN).IsMatch(header))
                {
                    Match match = Regex.Match(header, REGEXP_DATA_NR, RegexOptions.ExplicitCapture);
                    // The first and second runs of digits in the header fill placeholders {0} and
                    // {1}; for example, if they are 3 and 2, the ID pattern is formatted with "3"
                    // and "2". If a second run is missing, NextMatch gives an empty string.
                    return Tuple.Create(string.Format(Defs.ID_PRICELIST_PRICE_QTY_PATTERN, match.Groups[0].Value, match.NextMatch().Groups[0].Value), ExcelFields.PRICELIST_PRICELIST_PRICE_QTY);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchPricelistIdentifier_PriceQty using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// Kolla prislista med antal
        /// </summary>
        private static Tuple<string, ExcelFields> SearchPricelistIdentifier_Qty(string header)
        {
            try
            {
                // kolla pricelist_qty
                if (new Regex(NAME_PRICELIST_QTY_PATTERN).IsMatch(header))
                {
                    Match match = Regex.Match(header, REGEXP_DATA_NR, RegexOptions.ExplicitCapture);
                    // Same two-number extraction as the price-and-quantity search, filled into the
                    // quantity ID pattern.
                    return Tuple.Create(string.Format(Defs.ID_PRICELIST_QTY_PATTERN, match.Groups[0].Value, match.NextMatch().Groups[0].Value), ExcelFields.PRICELIST_PRICELIST_QTY);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError($"Failed when regexp SearchPricelistIdentifier_Qty using string {header}", ex);
            }
            return null;
        }

        /// <summary>
        /// Hämtar ut ifall identifiern finns och tilldelar lista och prisnr
        /// </summary>
        public static Tuple<string, string> GetValuesFromIdentifier(string id)
        {
            // Checks the identifier against the ID patterns in the order price, price with
            // quantity, quantity, code; the first match decides which numbers come back.
            try
            {
                // kolla pricelist_price
                if (new Regex(ID_PRICELIST_PRICE_PATTERN).IsMatch(id))
                {
                    // One-number identifiers give the price-list number with a null second item.
                    return Tuple.Create(Regex.Match(id, REGEXP_DATA_NR, RegexOptions.ExplicitCapture).Groups[0].Value, null as string);
                }
                else if (new Regex(ID_PRICELIST_PRICE_QTY_PATTERN).IsMatch(id))
                {
                    // första talet är prislistan, andra är prisnr
                    Match match1 = Regex.Match(id, REGEXP_DATA_NR);
                    // Returns the first digit run as the price list and the next run as the price
                    // number.
                    return Tuple.Create(match1.Groups[0].Value, match1.NextMatch().Groups[0].Value);
                }
                else if (new Regex(ID_PRICELIST_QTY_PATTERN).IsMatch(id))
                {
                    // första talet är prislistan, andra är antalnr
                    Match match1 = Regex.Match(id, REGEXP_DATA_NR);
                    return Tuple.Create(match1.Groups[0].Value, match1.NextMatch().Groups[0].Value);
                }
                else if (new Regex(ID_PRICELIST_PATTERN).IsMatch(id))
                {
                    return Tuple.Create(Regex.Match(id, REGEXP_DATA_NR, RegexOptions.ExplicitCapture).Groups[0].Value, null as string);
                }
            }
            catch(Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte hämta ut värden från identifier", ex);
            }

            // Reached when no ID pattern matches or when matching threw, which is logged.
            return null;
        }

        /// <summary>
        /// Yields column letters lazily from 1 up to num; with the default 250 the last one is
        /// "IP", and zero or a negative num yields nothing.
        /// </summary>
        public static IEnumerable<string> GetExcelColumnsForMapping(int num = 250)
        {
            for (int i = 1; i <= num; ++i)
            {
                yield return GetExcelColumnName(i);
            }
        }

        public static IEnumerable<KeyValuePair<int, string>> ExcelColumns(int num = 250)
        {
            // Pairs each 1-based column number with that column's first-row cell, for example (1,
            // "A1") and (28, "AB1").
            return GetExcelColumnsForMapping(num).Select((x,y)=> new KeyValuePair<int, string>(y+1, x +"1"));
        }

        /// <summary>
        /// Converts a 1-based number to base-26 letters with no zero digit. For 28: modulo 1 gives
        /// 'B' and the dividend becomes 1, then modulo 0 gives 'A', so the result is "AB"; for 26
        /// one pass gives "Z".
        /// </summary>
        private static string GetExcelColumnName(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = String.Empty;
            int modulo;

            while (dividend > 0)
            {
                // Subtracting 1 before the modulo maps 1 to 26 onto 'A' to 'Z', which makes 26
                // come out as "Z" rather than "A@".
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                // Removing the digit just written and dividing by 26 moves on to the next, more
                // significant, letter.
                dividend = (int)((dividend - modulo) / 26);
            }

            return columnName;
        }
        /// <summary>
        /// Generate Excel field names from enumerator
        /// </summary>
        internal static List<string> GetExcelFieldNames()
        {
            List<string> l = new List<string>();
            // Each field returned must carry the name attribute, because ExcelName is read from it
            // directly; Distinct drops field names that are repeated.
            var r = EnumsHelper.GetExcelFields(null).Select(x => ExcelEnumHelper.GetExcelFieldNameAttribute(x).ExcelName);
            r = r.Distinct();
            l.AddRange(r);
            // The variable price-list headers have no fixed name, so template forms with x and y
            // in place of the placeholders are added after the fixed names.
            l.Add(Defs.NAME_PRICELIST_PRICE_QTY_PATTERN.Replace("{0}", "x").Replace("{1}", "y"));
            l.Add(Defs.NAME_PRICELIST_PRICE_PATTERN.Replace("{0}", "x"));
            l.Add(Defs.NAME_PRICELIST_QTY_PATTERN.Replace("{0}", "x").Replace("{1}", "y"));
            l.Add(Defs.NAME_PRICELIST_CODE_PATTERN.Replace("{0}", "x"));
            return l;
        }
    }
}
