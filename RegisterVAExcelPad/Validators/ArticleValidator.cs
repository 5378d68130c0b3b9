/*
 * Checks which article numbers exist in the ART table. All of them are sent in one parameterized
 * IN query, and the returned numbers are compared with the input.
 */
using BELNOLIO.Adk;
using RegisterVACommon;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;

namespace RegisterVAExcelPad.Validators
{
    public static class ArticleValidator
    {
        /// <returns>
        /// Resolved
        ///     true => all articles exist
        ///     false => at least one article is missing
        ///
        /// ArticlesNotFound = List of non-existant articles
        /// </returns>
        public static (bool Resolved, List<string> ArticlesNotFound) ValidateAllArticlesExists(List<string> articlesNumbers)
        {
            // An empty input returns null, not an empty list, as ArticlesNotFound.
            if (!articlesNumbers.Any() == true)
                return (true, null);

            // The SQL helper is initialised from the company settings on every call, before a
            // connection is taken.
            AdkUtils.InitDefaultSQLHelper(
                Globals.Instance.Settings.CompanyPath,
                Globals.Instance.Settings.CompanySQLAuthMode,
                Globals.Instance.Settings.CompanySQLUsername,
                Globals.Instance.Settings.CompanySQLPassword
            );

            // One "?" placeholder is made per input; OLE DB binds parameters by position, so they
            // are added below in the same order as the list.
            var articleNumberQuery = articlesNumbers.Select(q => "?").ToArray();

            var res = new List<string>();

            using (var helper = AdkUtils.GetSQLHelper(true))
            {
                using (var cmd = new OleDbCommand($@"
                    SELECT ARTNR
                    FROM [dbo].[ART]
                    WHERE ARTNR in ({string.Join(",", articleNumberQuery)})", helper.Connection))
                {
                    foreach (var articleNumber in articlesNumbers)
                        cmd.Parameters.AddWithValue("?", articleNumber ?? string.Empty);

                    using (var dt = new System.Data.DataTable())
                    using (var sqlAdapter = new OleDbDataAdapter(cmd))
                    {
                        sqlAdapter.Fill(dt);

                        for (int i = 0; i < dt.Rows.Count; i++)
                            res.Add(dt.Rows[i]["ARTNR"].ToString().Trim());
                    }
                }
            }

            // Compare and find difference
            var articleNumbersExistingHashSet = new HashSet<string>(res, StringComparer.OrdinalIgnoreCase);
            // This comparison is case-insensitive on trimmed values, and duplicate inputs stay
            // duplicated in the result.
            res = articlesNumbers.Where(x => !articleNumbersExistingHashSet.Contains((x ?? string.Empty).Trim())).ToList();

            // Resolved is true exactly when the missing list is empty; input ["X1","X2"] with only
            // X1 returned gives (false, ["X2"]).
            return (!res.Any(), res);

        }
    }
}
