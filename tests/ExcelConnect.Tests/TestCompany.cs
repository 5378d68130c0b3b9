using Mono.Data.Sqlite;
using RegisterVACommon;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelConnect.Tests
{
    /// <summary>
    /// A company folder and a common-files folder with the stand-in databases, an integration
    /// user "integ"/"hemligt", and the program's settings pointed at them.
    /// </summary>
    class TestCompany
    {
        public string CompanyPath { get; private set; }
        public string CommonFiles { get; private set; }

        public TestCompany(string name = "Testbolaget AB")
        {
            var root = TestFolders.NewFolder();
            CompanyPath = Path.Combine(root, "Ftg1");
            CommonFiles = Path.Combine(root, "Gemensamma");
            Directory.CreateDirectory(CompanyPath);
            Directory.CreateDirectory(CommonFiles);
            Run(Path.Combine(CommonFiles, "gemensam.db"), File.ReadAllText(Path.Combine(TestFolders.RepoRoot, "stubs", "gemensam.sql")));
            Run(Path.Combine(CompanyPath, "foretag.db"), File.ReadAllText(Path.Combine(TestFolders.RepoRoot, "stubs", "foretag.sql")));
            File.Copy(Path.Combine(TestFolders.RepoRoot, "stubs", "Ftg.ini"), Path.Combine(CompanyPath, "Ftg.ini"));
            Sql("insert into adk_login (anvandare, losenord) values ('integ', 'hemligt'); update prm set namn = @p0", name);

            var s = Globals.Instance.Settings;
            s.CompanyPath = CompanyPath;
            s.CommonFiles = CommonFiles;
            s.CompanyUsername = "integ";
            s.CompanyPassword = "hemligt";
            s.CompanySQLAuthMode = BELNOLIO.Adk.IntegrationSqlAuthModes.Windows;
        }

        /// <summary>Runs sql (parameters @p0, @p1 …) on the database file through run.</summary>
        static object Exec(string file, string sql, object[] values, Func<SqliteCommand, object> run)
        {
            using (var c = new SqliteConnection("Data Source=" + file))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    return run(cmd);
                }
            }
        }

        static void Run(string file, string sql, params object[] values) => Exec(file, sql, values, cmd => cmd.ExecuteNonQuery());

        /// <summary>Runs sql (parameters @p0, @p1 …) on the company database.</summary>
        public void Sql(string sql, params object[] values)
        {
            Run(Path.Combine(CompanyPath, "foretag.db"), sql, values);
        }

        /// <summary>Runs sql (parameters @p0, @p1 …) on the common-files database.</summary>
        public void CommonSql(string sql, params object[] values)
        {
            Run(Path.Combine(CommonFiles, "gemensam.db"), sql, values);
        }

        /// <summary>The rows of a table as text (row is the SQL of one row), for comparing before and after.</summary>
        public string Rows(string table, string row)
        {
            return (string)Scalar("select group_concat(r, '|') from (select " + row + " as r from " + table + " order by 1)");
        }

        /// <summary>The first column of the first row of sql on the company database.</summary>
        public object Scalar(string sql, params object[] values)
        {
            return Exec(Path.Combine(CompanyPath, "foretag.db"), sql, values, cmd => cmd.ExecuteScalar());
        }
    }
}
