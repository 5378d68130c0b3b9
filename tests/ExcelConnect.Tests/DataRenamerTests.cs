/*
 * Drives the DataRenamer window inside the launcher's main form against a seeded test company. The
 * tests check that article-number columns are found and checked, that translation sheets load, and
 * that a rename touches only checked tables and is undone as a whole when one update fails. Open,
 * Run and Close carry each test: Open shows the main form and clicks the module's menu item, Run
 * fires a menu handler while a timer answers the modal dialogs it raises, and Close shuts the
 * form. Company seeds the tables every test reads, so it comes first.
 */
using RegisterVADataRenamer.Modules.DataRenamer;
using RegisterVADataRenamer.Modules.DataRenamer.Controllers;
using RegisterVADataRenamer.Modules.DataRenamer.Dialogs;
using RegisterVALauncher;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static ExcelConnect.Tests.TestFolders;

namespace ExcelConnect.Tests
{
    public class DataRenamerTests
    {
        /// <summary>
        /// A company whose articles stand in art, pris, orderrad and a package table (artnr,
        /// paketartnr).
        /// </summary>
        static TestCompany Company()
        {
            // F is an article with no price and no order rows, 4020 is the value the value search
            // looks for, and orderrad is the table the rename test unchecks.
            var company = new TestCompany();
            company.Sql("create table paket (artnr TEXT, paketartnr TEXT);" +
                "insert into art (artnr, benaemn) values ('A', 'Alfa'), ('B', 'Beta'), ('C', 'Gamma'), ('E', 'Epsilon'), ('F', 'Fi'), ('4020', 'Tolv');" +
                "insert into pris (artnr, prisl, antal, pris) values ('A', '1', 0, 10), ('B', '1', 0, 20), ('C', '1', 0, 30), ('E', '1', 0, 50), ('4020', '1', 0, 4);" +
                "insert into orderrad (doknr, radnr, artnr) values (1, 1, 'A'), (1, 2, 'C'), (2, 1, '4020');" +
                "insert into paket values ('P', 'A'), ('B', 'C')");
            return company;
        }

        /// <summary>The window, opened from the main window's Moduler menu.</summary>
        static MainGUI Open(MainForm main)
        {
            main.Show();
            Field<ToolStripMenuItem>(main, "modulesMenu").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "DataRenamer").PerformClick();
            // Single throws if the click opened no child window or more than one, so each test
            // works on exactly one renamer window.
            return (MainGUI)main.MdiChildren.Single();
        }

        /// <summary>Closes the main window and lets its X windows go (they carry its title).</summary>
        static void Close(MainForm main)
        {
            main.Close();
            // DoEvents pumps the messages queued by Close, so the child windows are gone before
            // the next test opens a new main form.
            Application.DoEvents();
        }

        /// <summary>
        /// Runs a menu command of the window. Each dialog it shows is handed to answer (else
        /// closed); their titles are returned.
        /// </summary>
        static List<string> Run(MainGUI gui, string handler, Action<Form> answer = null)
        {
            var titles = new List<string>();
            // A Windows Forms timer ticks on the UI thread, and a modal dialog runs its own
            // message loop, so the ticks keep firing while the handler below is blocked showing a
            // dialog; the using disposes the timer once the handler returns.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The list is copied first because closing a form changes
                    // Application.OpenForms while it is being walked; only visible modal forms are
                    // taken, so the main and child windows are never answered.
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        titles.Add(f.Text);
                        (answer ?? (d => d.Close()))(f);
                    }
                };
                timer.Start();
                // Call invokes the named handler with a null sender and returns only when the
                // handler does, after the ticks above have closed every dialog it showed.
                Call(gui, handler, null, EventArgs.Empty);
            }
            return titles;
        }

        /// <summary>
        /// Takes each top-level node as a table and its children as columns, giving "table.column";
        /// with checkedOnly only checked column nodes are kept.
        /// </summary>
        static string[] Columns(MainGUI gui, bool checkedOnly = false)
        {
            return Field<TreeView>(gui, "TableColTreeView").Nodes.Cast<TreeNode>()
                .SelectMany(t => t.Nodes.Cast<TreeNode>().Where(c => c.Checked || !checkedOnly).Select(c => t.Text + "." + c.Text)).ToArray();
        }

        static string Sheet(params string[] rows)
        {
            // Each row string becomes one sheet row split on ';', so "X;" gives the cells "X" and
            // an empty string; the workbook's only sheet is Blad1.
            return Workbook(("Blad1", rows.Select(r => r.Split(';').Cast<object>().ToArray()).ToArray()));
        }

        [Fact]
        public void PreparingArticleRenameChecksEveryArticleNumberColumn()
        {
            var company = Company();
            // The expected list comes from the schema: every table with a column named artnr or
            // paketartnr. Both sides are sorted ordinally because the tree's order need not match
            // the query's.
            var expected = company.Scalar("select group_concat(t, ',') from (select m.name || '.' || c.name t from sqlite_master m, pragma_table_info(m.name) c " +
                "where m.type = 'table' and c.name in ('artnr', 'paketartnr') order by m.name, c.name)").ToString().Split(',').OrderBy(c => c, StringComparer.Ordinal);
            using (var main = new MainForm())
            {
                var gui = Open(main);
                // An empty list means the prepare command showed no dialog.
                Assert.Empty(Run(gui, "prepareArtNoRenameToolStripMenuItem_Click"));
                Assert.Equal(expected, Columns(gui, true).OrderBy(c => c, StringComparer.Ordinal));
                // Confirms that the schema query really reached the package table's second article
                // column.
                Assert.Contains("paket.paketartnr", expected);
                Close(main);
            }
        }

        [Fact]
        public void TranslationsLoadFromGammaltAndNytt()
        {
            // The "X;" row has no new number and is left out; the other two keep the sheet's
            // order.
            var file = Sheet("Gammalt;Nytt", "C;D", "X;", "A;B");
            var items = DataController.Instance.LoadRenameDataItems(file);
            Assert.Equal(new[] { "C -> D", "A -> B" }, items.Select(i => i.TextInList));
        }

        [Fact]
        public void RenameChangesCheckedTablesChainsIncludedAndAFailureChangesNothing()
        {
            var company = Company();
            using (var main = new MainForm())
            {
                var gui = Open(main);
                Run(gui, "prepareArtNoRenameToolStripMenuItem_Click");
                // Unchecking the orderrad table node must uncheck its column as well, as the next
                // assert checks, so orderrad is left out of the rename.
                Field<TreeView>(gui, "TableColTreeView").Nodes.Cast<TreeNode>().Single(n => n.Text == "orderrad").Checked = false;
                Assert.DoesNotContain("orderrad.artnr", Columns(gui, true));
                // A chain in the "wrong" order, and F that is already an article.
                gui.GetType().GetField("renameitems", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(gui, DataController.Instance.LoadRenameDataItems(Sheet("Gammalt;Nytt", "C;D", "B;C", "A;B", "E;F")));
                // Four parts, each ordered by a column the rename doesn't touch: art by name, pris
                // by price, paket and orderrad in row order. Before the rename it reads
                // "AAlfa,BBeta,EEpsilon,FFi,CGamma,4020Tolv 4020,A,B,C,E PA,BC A,C,4020".
                const string state = "select (select group_concat(artnr || benaemn) from (select * from art order by benaemn)) || ' ' || " +
                    "(select group_concat(artnr) from (select * from pris order by pris)) || ' ' || (select group_concat(artnr || paketartnr) from paket) || ' ' || " +
                    "(select group_concat(artnr) from orderrad)";
                var before = company.Scalar(state);

                // The trigger aborts only the pris update that writes D, which happens once C is
                // renamed; the rename must then end with the "Fel" dialog.
                company.Sql("create trigger stopp before update on pris when new.artnr = 'D' begin select raise(abort, 'Spärrad'); end");
                Assert.Equal(new[] { "Fel" }, Run(gui, "utförÖversättningToolStripMenuItem_Click"));
                // The whole state is unchanged, in every table and not only in pris.
                Assert.Equal(before, company.Scalar(state));

                company.Sql("drop trigger stopp");
                // With the trigger gone the rename runs without any dialog.
                Assert.Empty(Run(gui, "utförÖversättningToolStripMenuItem_Click"));
                // art keeps E beside F (the key is taken), the other tables take F.
                Assert.Equal("BAlfa,CBeta,EEpsilon,FFi,DGamma,4020Tolv 4020,B,C,D,F PB,CD A,C,4020", company.Scalar(state));
                Close(main);
            }
        }

        [Fact]
        public void FindColumnsByNameAsTyped()
        {
            Company();
            using (var main = new MainForm())
            {
                var gui = Open(main);
                // Answers both dialogs the find command can raise: the question is declined, and
                // the search dialog gets "ArtNr" in mixed case and OK.
                Action<Form> find = d =>
                {
                    if (d.Text == "Ta bort befintliga fält")
                    {
                        d.DialogResult = DialogResult.No;
                        return;
                    }
                    Field<TextBox>(d, "SearchForTB").Text = "ArtNr";
                    d.DialogResult = DialogResult.OK;
                };
                Assert.Equal(new[] { "Hitta fält i databasen" }, Run(gui, "findfieldsInDbToolStripMenuItem_Click", find));
                var found = Columns(gui);
                Assert.Contains("art.artnr", found);
                Assert.Contains("paket.paketartnr", found);
                // levartnr shows that the typed text matches part of a longer column name,
                // whatever its case.
                Assert.Contains("inkpris.levartnr", found);
                Assert.DoesNotContain("art.benaemn", found);

                // Found again, the earlier ones kept ("Nej"): each column stays listed once.
                Assert.Equal(new[] { "Hitta fält i databasen", "Ta bort befintliga fält" }, Run(gui, "findfieldsInDbToolStripMenuItem_Click", find));
                // The second search finds the same columns, so with the old ones kept the tree
                // must still list exactly what the first search found.
                Assert.Equal(found, Columns(gui));
                Close(main);
            }
        }

        [Fact]
        public void SearchForValueIsUnfinishedAndListsTablesHolding4020()
        {
            Company();
            using (var main = new MainForm())
            {
                var gui = Open(main);
                // The command ends with a dialog titled "Inte färdigt" but has already written its
                // finds to InfoTB.
                Assert.Equal(new[] { "Inte färdigt" }, Run(gui, "searchForValueToolStripMenuItem_Click"));
                var lines = Field<TextBox>(gui, "InfoTB").Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Each InfoTB line starts with the table name before a colon; a table can appear
                // on several lines, hence Distinct.
                Assert.Equal(new[] { "art", "orderrad", "pris" }, lines.Select(l => l.Split(':')[0]).Distinct().OrderBy(t => t));
                Assert.Contains("pris: artnr = 4020", lines);
                Close(main);
            }
        }
    }
}
