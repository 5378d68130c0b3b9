/*
 * Extension methods that read whole registers into lookup models through AdkWalk, starting from
 * the record they are called on. ToSQL builds a select statement for a register type.
 */
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelnolioAdkLib.Extensions
{
    public static class UnitHelperExtension
    {
        public static IEnumerable<UnitLookupModel> GetAll(this Unit unit)
        {
            // Each unit keeps its decimals so that quantities can be checked against them.
            return AdkWalk.All(unit, u => new UnitLookupModel { Code = u.Code, Text = u.Text, Decimals = u.Decimals });
        }
    }

    public static class AdkExtensions
    {
        /// <summary>The article groups by their code in upper case.</summary>
        public static Dictionary<string, ArticleGroupLookupModel> ToDictCode(this ArticleGroup group)
        {
            // Codes that differ only in case collapse to one entry: "ab" and "AB" both give key AB
            // with whichever came first. A null Code throws.
            return ArticleGroupsHelper.GetAll(group).GroupBy(x => x.Code.ToUpper()).ToDictionary(x => x.Key, x => x.First());
        }

        public static List<CountryLM> GetAll(this Country country)
        {
            return AdkWalk.All(country, c => new CountryLM { Code = c.Code, Name = c.Name });
        }

        public static IEnumerable<ProjectLookupModel> GetAll(this Project project)
        {
            return AdkWalk.All(project, p => new ProjectLookupModel { Code = p.Code, Active = p.Active });
        }

        public static IEnumerable<ProfitCentreLM> GetAll(this ProfitCentre profitCentre)
        {
            return AdkWalk.All(profitCentre, p => new ProfitCentreLM { Code = p.Code, Year = p.Year });
        }

        /// <summary>
        /// A select from the register's table: the columns (expression, name), with distinct, join and
        /// condition if they are given.
        /// </summary>
        public static string ToSQL(this Type type, string where, Tuple<string, string>[] columns, string join, bool distinct)
        {
            string table;
            // An instance is created only to read its Table and is disposed at once. The type must
            // be an AdkRecord with a public parameterless constructor.
            using (var record = (AdkRecord)Activator.CreateInstance(type))
            {
                table = record.Table;
            }
            // For a type whose Table is lev, the columns (levnr, Number) and (namn, Name) with the
            // condition "inaktiv = 0", no join and distinct false give "select levnr as Number,
            // namn as Name from lev where inaktiv = 0". A blank condition adds no where clause.
            return "select " + (distinct ? "distinct " : string.Empty) + string.Join(", ", columns.Select(c => c.Item1 + " as " + c.Item2))
                + " from " + table + (join == null ? string.Empty : " " + join) + (string.IsNullOrWhiteSpace(where) ? string.Empty : " where " + where);
        }
    }
}
