/*
 * Loads the definitions of the article free fields from the company database's extfalt table with
 * a single query the first time ExtendedFields is read. The list is then kept for the life of this
 * manager. Each row becomes an ExtendedField whose DataType is chosen from its type code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace BELNOLIO.Adk
{
    /// <summary>The company's data model: the free fields on articles.</summary>
    public class DataModelManager
    {
        List<ExtendedField> extendedFields;

        public IEnumerable<ExtendedField> ExtendedFields
        {
            get
            {
                // The list is built only once, so rows added to extfalt later are not seen until a
                // new manager is created.
                if (extendedFields == null)
                {
                    extendedFields = new List<ExtendedField>();
                    // This uses the static company connection string, so InitDefaultSQLHelper must
                    // have run first. AdminController.ConnectToAdk calls it.
                    using (var helper = AdkUtils.GetSQLHelper(true))
                    using (var cmd = new OleDbCommand("select id, namn, fullnamn, typ from extfalt where tabell = 'art'", helper.Connection))
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            extendedFields.Add(new ExtendedField
                            {
                                Id = Convert.ToInt32(reader["id"]),
                                ReportFieldName = reader["namn"].ToString(),
                                ReportFullFieldName = reader["fullnamn"].ToString(),
                                DataType = TypeOf(reader["typ"].ToString()),
                            });
                        }
                    }
                }
                return extendedFields;
            }
        }

        static Type TypeOf(string code)
        {
            // The code is trimmed and upper-cased, so " n" maps to int. Any code not listed falls
            // back to string.
            switch (code.Trim().ToUpper())
            {
                case "D": return typeof(DateTime);
                case "N": return typeof(int);
                case "B": return typeof(bool);
                default: return typeof(string);
            }
        }
    }
}
