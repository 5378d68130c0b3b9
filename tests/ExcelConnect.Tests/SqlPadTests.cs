/*
 * Drives SQLPad's main window end to end against a fresh company database, so each test goes
 * through the same menus, dialogs and grid that a user would. NewGui seeds the same three articles
 * for every test and opens the window. Run, Click and the Choose, Fill and Press answers then act
 * on it through controls found by name. Each Dialogs block must be open before the call that shows
 * a modal dialog, because its timer answers that dialog while the dialog runs its own message
 * loop. Results are checked in the database through TestCompany, in files, or in the grid.
 */
using RegisterVACommon.Controllers;
using RegisterVALauncher;
using RegisterVASQLPad.Modules.SQLPad;
using RegisterVASQLPad.Modules.SQLPad.Dialogs;
using RegisterVASQLPad.Modules.SQLPad.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static ExcelConnect.Tests.TestFolders;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// The tests share Globals and ModuleSettings, which is why test parallelization is turned off
    /// for the assembly.
    /// </summary>
    public class SqlPadTests
    {
        /// <summary>
        /// Answers the modal dialogs that show while it lives, in turn; a dialog past the last
        /// step is cancelled. Seen holds each dialog's title and message.
        /// </summary>
        sealed class Dialogs : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, so it only fires while that thread
            /// pumps messages, such as inside the modal loop of a dialog that a menu click opened.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 50 };
            /// <summary>
            /// Forms already answered. Without this set, the next tick would answer the same dialog
            /// again while it is still closing.
            /// </summary>
            readonly HashSet<Form> done = new HashSet<Form>();
            /// <summary>
            /// One entry per answered dialog, in the order they were answered; tests check its
            /// count and its last entry.
            /// </summary>
            public readonly List<string> Seen = new List<string>();

            /// <summary>
            /// Steps are used by position: the first dialog gets steps[0], the second steps[1], and
            /// any later dialog is cancelled.
            /// </summary>
            public Dialogs(params Action<Form>[] steps)
            {
                timer.Tick += (s, e) =>
                {
                    // Takes the last open form that is modal, visible and not yet answered, which
                    // is the innermost dialog when one dialog opens another.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !done.Contains(f));
                    // No dialog is showing on this tick, so there is nothing to answer yet.
                    if (form == null)
                    {
                        return;
                    }
                    // A file dialog shows the same form each time: it may be answered again once hidden.
                    done.Add(form);
                    EventHandler hidden = null;
                    // The handler removes itself so that it does not pile up on a form that is
                    // shown again.
                    hidden = (f, a) => { done.Remove(form); form.VisibleChanged -= hidden; };
                    form.VisibleChanged += hidden;
                    // Reads the message text from a private field named msgbox_text when the form
                    // has one. For any other dialog the value is null, so its entry is just the
                    // title followed by ": ".
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                    Seen.Add(form.Text + ": " + text);
                    (Seen.Count <= steps.Length ? steps[Seen.Count - 1] : Press(DialogResult.Cancel))(form);
                };
                timer.Start();
            }

            public void Dispose()
            {
                // Stopping the timer ends the answering, so a dialog shown after the block would
                // block the test.
                timer.Dispose();
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it with that result.
        /// </summary>
        static Action<Form> Press(DialogResult result) => f => f.DialogResult = result;

        /// <summary>Picks a file in an open or save dialog.</summary>
        static Action<Form> Choose(string file) => f =>
        {
            // The file dialog's form keeps its FileDialog in a field named owner; the answer goes
            // through that dialog's own name box and button.
            var dialog = Field<FileDialog>(f, "owner");
            Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
            Field<Button>(dialog, "openSaveButton").PerformClick();
        };

        /// <summary>Fills in one of SQLPad's dialogs and presses its OK button.</summary>
        static Action<Form> Fill<T>(Action<T> fill) where T : Form => f =>
        {
            // The cast fails when the dialog that shows is not a T, so a step given for the wrong
            // dialog stops the test.
            fill((T)f);
            Field<Button>(f, "DoneBtn").PerformClick();
        };

        static void Click(MainGUI gui, string item)
        {
            // The menu item is looked up by its field name in the window, not by its text.
            Field<ToolStripMenuItem>(gui, item).PerformClick();
        }

        static DataTable Run(MainGUI gui, string sql)
        {
            // The query is read from the editor text box when the execute item is clicked.
            Field<TextBox>(gui, "ExpressionTB").Text = sql;
            Click(gui, "execSQLMenuItemToolStripMenuItem");
            // Returns whatever table the result binding source holds after the query ran.
            return (DataTable)Field<BindingSource>(gui, "ResultBS").DataSource;
        }

        static MainGUI NewGui(TestCompany company)
        {
            // Export settings are shared by all tests; without this, an export would try to open
            // the new file in Excel.
            ModuleSettings.Settings.OpenExcelAfterExport = false;
            // Baseline data for every test: unit st with 0 decimals, stock items A1 and A2, and
            // non-stock item B1 with no unit. Filters on lagervara = 1 therefore return only A1
            // and A2.
            company.Sql("insert into enhet (kod, decimaler) values ('st', 0); insert into art (artnr, benaemn, enhkod, lagervara) values ('A1', 'Skruv', 'st', 1), ('A2', 'Mutter', 'st', 1), ('B1', 'Tjänst', null, 0)");
            var gui = new MainGUI();
            // An empty Dialogs cancels any dialog that shows while the window opens, so Show
            // cannot block.
            using (new Dialogs())
            {
                gui.Show();
            }
            return gui;
        }

        /// <summary>
        /// Each file goes into its own new folder, so the names stay short and do not clash between
        /// tests.
        /// </summary>
        static string NewFile(string name) => Path.Combine(TestFolders.NewFolder(), name);

        [Fact]
        public void SqlPadOpensFromModulesMenuAndShowsItsSettingsPage()
        {
            var main = MainForm.Instance;
            main.Show();
            // The modules menu is found by its visible text.
            var modules = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "Moduler");
            modules.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "SQLPad").PerformClick();
            // Clicking the menu item shows the module's window as an MDI child of the main form.
            Assert.Contains(ModuleInfo.Instance.GUI, main.MdiChildren);

            using (var settings = new SettingsDialog())
            {
                settings.Show();
                settings.Tabs.SelectedTab = settings.Tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "SQLPad");
                Assert.Same(ModuleInfo.Instance.SettingsGUI, settings.Tabs.SelectedTab.Controls[0]);
                // Flipping the current value ensures that the saved file has to change, whatever
                // the setting was before.
                var negative = Field<CheckBox>(ModuleInfo.Instance.SettingsGUI, "AdjustNegativeStockItemsCB");
                negative.Checked = !negative.Checked;
                settings.AcceptButton.PerformClick();
                // The setting is written to the XML file as a lowercase boolean, such as an
                // element starting with <AdjustNegativeStockItems>true.
                Assert.Contains("<AdjustNegativeStockItems>" + negative.Checked.ToString().ToLower(), File.ReadAllText(ModuleInfo.Instance.SettingsFileName));
            }
        }

        [Fact]
        public void QueryWithParameterReturnsMatchingRowsAndWrongQueryReportsError()
        {
            using (var gui = NewGui(new TestCompany()))
            {
                // The :nr placeholder opens the parameter dialog, and the value A2 makes the query
                // match only Mutter.
                using (new Dialogs(Fill<ParamEditDialog>(d => Field<TextBox>(d, "ValueTB").Text = "A2")))
                {
                    var result = Run(gui, "select artnr, benaemn from art where artnr = :nr");
                    Assert.Equal(new[] { "Mutter" }, result.Rows.Cast<DataRow>().Select(r => r["benaemn"]));
                }

                using (var dialogs = new Dialogs(Press(DialogResult.OK)))
                {
                    // The SQLite error is shown in a single message box that is answered with OK;
                    // its text is taken from Seen.
                    Run(gui, "select * from saknas");
                    Assert.Contains("no such table", dialogs.Seen.Single());
                }
            }
        }

        [Fact]
        public void ParameterChosenAsHeltalReachesTheQueryAsAnInteger()
        {
            using (var gui = NewGui(new TestCompany()))
            {
                // Choosing the integer radio button makes the value reach SQLite as an integer,
                // which typeof reports as integer rather than text.
                var integer = Fill<ParamEditDialog>(d =>
                {
                    Field<TextBox>(d, "ValueTB").Text = "5";
                    Field<RadioButton>(d, "IntRB").Checked = true;
                });
                using (new Dialogs(integer))
                {
                    Assert.Equal("integer", Run(gui, "select typeof(:n)").Rows[0][0]);
                }
            }
        }

        [Fact]
        public void QueryAfterAnImportShowsItsOwnColumnsAndRowsInTheGrid()
        {
            using (var gui = NewGui(new TestCompany()))
            {
                var grid = Field<DataGridView>(gui, "ResultGridView");
                // The first query and the import that follows set up the grid's columns; the later
                // query must replace them.
                Run(gui, "select artnr, benaemn, enhkod, ilager from art");
                var file = Sheet(new object[] { "artnr*", "benaemn" }, new object[] { "A1", "Skruv M4" });
                // Answers the file dialog, then two further dialogs with OK.
                using (new Dialogs(Choose(file), Press(DialogResult.OK), Press(DialogResult.OK)))
                {
                    Click(gui, "importeraDataTillSqlresultatetToolStripMenuItem");
                }

                using (var dialogs = new Dialogs())
                {
                    Run(gui, "select artnr from art where lagervara = 1 order by artnr");
                    // DoEvents lets any dialog that is waiting show and be recorded before Seen is
                    // checked.
                    Application.DoEvents();
                    Assert.Empty(dialogs.Seen);
                }
                // Only the new query's single column remains; no column from the earlier result
                // stays behind.
                Assert.Equal(new[] { "artnr" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName));
                // Skips the grid's empty new row, leaving the two stock items in order.
                Assert.Equal(new object[] { "A1", "A2" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));
            }
        }

        [Fact]
        public void EditedRowsAreWrittenBackWhenTheGridMovesOn()
        {
            var company = new TestCompany();
            using (var gui = NewGui(company))
            {
                // Rows are sorted, so row 0 is A1 and row 1 is A2.
                var result = Run(gui, "select artnr, benaemn from art order by artnr");
                var rows = Field<BindingSource>(gui, "ResultBS");
                result.Rows[0]["benaemn"] = "Skruv M4";
                // Moving off a row saves its edit: position 1 writes A1's change and position 2
                // writes A2's.
                rows.Position = 1;
                result.Rows[1]["benaemn"] = "Mutter M4";
                rows.Position = 2;
                Assert.Equal("Skruv M4", company.Scalar("select benaemn from art where artnr = 'A1'"));
                Assert.Equal("Mutter M4", company.Scalar("select benaemn from art where artnr = 'A2'"));
            }
        }

        [Fact]
        public void ResultIsExportedAsExcelCsvAndTabTextAndListedInFileHistory()
        {
            var company = new TestCompany();
            using (var gui = NewGui(company))
            {
                // Adding quotes to A2's name tests quoting in both text formats.
                company.Sql("update art set benaemn = 'Mutter \"M4\"' where artnr = 'A2'");
                Run(gui, "select artnr, benaemn from art where lagervara = 1 order by artnr");
                string xlsx = NewFile("ut.xlsx"), csv = NewFile("ut.csv"), txt = NewFile("ut.txt");
                // The three exports open a save dialog each, in the same order as the clicks.
                using (new Dialogs(Choose(xlsx), Choose(csv), Choose(txt)))
                {
                    Click(gui, "saveResultAsExcelSheetToolStripMenuItem");
                    Click(gui, "saveResultAsCSVToolStripMenuItem");
                    Click(gui, "saveResultAsTabSeparatedToolStripMenuItem");
                }

                // Reads back the sheet named Data starting at cell A1 to check the xlsx output.
                var sheet = ExcelController.LoadSheetIntoTable(xlsx, "Data", "A1", true);
                Assert.Equal(new[] { "A1", "A2" }, sheet.Rows.Cast<DataRow>().Select(r => r["artnr"]));
                // A quote inside a value is doubled in the CSV file.
                Assert.Equal(new[] { "\"artnr\",\"benaemn\"", "\"A1\",\"Skruv\"", "\"A2\",\"Mutter \"\"M4\"\"\"" }, File.ReadAllLines(csv));
                // Tab-separated text has no quoting, so the quotes stay as they are.
                Assert.Equal(new[] { "artnr\tbenaemn", "A1\tSkruv", "A2\tMutter \"M4\"" }, File.ReadAllLines(txt));
                var history = Field<ToolStripMenuItem>(gui, "filhistorikToolStripMenuItem").DropDownItems.Cast<ToolStripItem>();
                // File history lists the newest file first, so the three exports appear in reverse
                // order.
                Assert.Equal(new[] { "ut.txt", "ut.csv", "ut.xlsx" }, history.Select(i => i.Text).Take(3));
            }
        }

        /// <summary>
        /// Builds a workbook with one sheet, Blad1, where the first array is the header row.
        /// </summary>
        static string Sheet(params object[][] rows) => TestFolders.Workbook(("Blad1", rows));

        [Fact]
        public void ImportUpdatesByKeyAddsNewRowsAndRollsBackOnError()
        {
            var company = new TestCompany();
            using (var gui = NewGui(company))
            {
                Run(gui, "select artnr, benaemn, enhkod, ilager from art");
                // The starred column is the key that rows are matched on: A1 matches and is
                // updated, C1 does not match and is added. A2 is not in the file and stays as it
                // was.
                var file = Sheet(new object[] { "artnr*", "benaemn", "enhkod+" }, new object[] { "A1", "Skruv M4", null }, new object[] { "C1", "Bricka", "st" });
                using (var dialogs = new Dialogs(Choose(file), Press(DialogResult.OK), Press(DialogResult.OK)))
                {
                    Click(gui, "importeraDataTillSqlresultatetToolStripMenuItem");
                    // The last dialog is the summary: 1 added, 1 updated, 2 rows in the file.
                    Assert.Contains("Tillagda: 1\nUppdaterade: 1\nPoster i filen: 2", dialogs.Seen.Last());
                }
                Assert.Equal("Skruv M4", company.Scalar("select benaemn from art where artnr = 'A1'"));
                // The empty cell for A1 clears its unit to NULL instead of keeping st.
                Assert.Equal(DBNull.Value, company.Scalar("select enhkod from art where artnr = 'A1'"));
                Assert.Equal("Mutter", company.Scalar("select benaemn from art where artnr = 'A2'"));
                Assert.Equal("st", company.Scalar("select enhkod from art where artnr = 'C1'"));

                // Saved cell by cell in a transaction: a bad cell on the second row leaves the first unchanged.
                file = Sheet(new object[] { "artnr*", "ilager" }, new object[] { "A1", 5 }, new object[] { "A2", "många" });
                // Ticking UpdateEveryColumnCB on this dialog lets the import write the ilager
                // column as well.
                var everyColumn = Fill<LessAnnoyingForm>(d => Field<CheckBox>(d, "UpdateEveryColumnCB").Checked = true);
                using (var dialogs = new Dialogs(Choose(file), everyColumn, Press(DialogResult.OK)))
                {
                    Click(gui, "importeraDataTillSqlresultatetToolStripMenuItem");
                    // The error names the cell: header on row 1, A1 on row 2, A2 on row 3, and
                    // ilager is column B. The text in that cell is therefore reported as B3
                    // (ilager).
                    Assert.Contains("B3 (ilager)", dialogs.Seen.Last());
                }
                // A1's 5 was written before the failure but is rolled back, so A1 keeps its
                // previous ilager of 0.
                Assert.Equal(0.0, company.Scalar("select ilager from art where artnr = 'A1'"));
            }
        }

        [Fact]
        public void DataIsMovedBetweenFieldsAndAllRowsDeleted()
        {
            var company = new TestCompany();
            using (var gui = NewGui(company))
            {
                company.Sql("update art set ilager = 7 where artnr = 'A1'");
                // The result holds only A1 and A2, so the move and the delete below act on those
                // two rows.
                Run(gui, "select artnr, benaemn, kortnamn, ilager, bestpkt from art where lagervara = 1");
                var move = Fill<MoveFieldDataDialog>(d =>
                {
                    Field<ComboBox>(d, "SourceCB").SelectedItem = "benaemn";
                    Field<ComboBox>(d, "DestCB").SelectedItem = "kortnamn";
                });
                using (new Dialogs(move))
                {
                    Click(gui, "flyttaDataMellanFältToolStripMenuItem");
                }
                Assert.Equal("Skruv", company.Scalar("select kortnamn from art where artnr = 'A1'"));
                // A text column that gives up its data ends up as an empty string, not NULL.
                Assert.Equal("", company.Scalar("select benaemn from art where artnr = 'A1'"));

                // A number column that gives up its data is left empty.
                move = Fill<MoveFieldDataDialog>(d =>
                {
                    Field<ComboBox>(d, "SourceCB").SelectedItem = "ilager";
                    Field<ComboBox>(d, "DestCB").SelectedItem = "bestpkt";
                });
                using (new Dialogs(move))
                {
                    Click(gui, "flyttaDataMellanFältToolStripMenuItem");
                }
                // The value 7 set on A1 is moved into bestpkt.
                Assert.Equal(7.0, company.Scalar("select bestpkt from art where artnr = 'A1'"));
                Assert.Equal(DBNull.Value, company.Scalar("select ilager from art where artnr = 'A1'"));

                // The delete asks for confirmation, and Yes is given.
                using (new Dialogs(Press(DialogResult.Yes)))
                {
                    Click(gui, "raderaRadernaISqlresultatetToolStripMenuItem");
                }
                // Only rows in the result are deleted, so the non-stock item B1 is left.
                Assert.Equal("B1", company.Scalar("select group_concat(artnr) from art"));
            }
        }

        [Fact]
        public void SqlFilesAreCreatedSavedAndOpenedInTabs()
        {
            using (var gui = NewGui(new TestCompany()))
            {
                var file = NewFile("fraga.sql");
                var editor = Field<TextBox>(gui, "ExpressionTB");
                editor.Text = "select * from art";
                using (new Dialogs(Choose(file)))
                {
                    // Saving an unsaved tab asks for a file name.
                    Click(gui, "saveSqlExprToolStripMenuItem");
                }
                Assert.Equal("select * from art", File.ReadAllText(file));

                // A new tab with an empty editor is opened.
                Click(gui, "newSqlExprToolStripMenuItem");
                Assert.Equal("", editor.Text);
                editor.Text = "select 1";
                using (new Dialogs(Choose(file)))
                {
                    // Opening the saved file shows it in a further tab, even though a tab for it
                    // already exists.
                    Click(gui, "openSqlExprToolStripMenuItem");
                }
                Assert.Equal("select * from art", editor.Text);
                // Read in reverse, the toolbar buttons list the saved first tab, the new tab and
                // the tab opened from the file.
                Assert.Equal(new[] { "fraga", "Untitled2", "fraga" }, Field<Panel>(gui, "ToolbarPanel").Controls.Cast<Control>().Select(b => b.Text).Reverse());
                // A tab freshly loaded from a file counts as unmodified.
                Assert.False(gui.CurrentExpression.Modified);
            }
        }

        [Fact]
        public void SchemaTreeListsTablesAndColumnsAndCopiesFieldNames()
        {
            using (var gui = NewGui(new TestCompany()))
            using (new Dialogs())
            {
                var tree = Field<TreeView>(gui, "DbTreeView");
                var art = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "art");
                Assert.Equal(new[] { "artnr", "benaemn" }, art.Nodes.Cast<TreeNode>().Take(2).Select(n => n.Text));
                // A column node's first child shows its type, here Char with empty parentheses.
                Assert.Equal("Char ()", art.Nodes[0].Nodes[0].Text);

                tree.SelectedNode = art.Nodes[1];
                Click(gui, "addAllFieldsToExprToolStripMenuItem");
                // Adding all fields copies every column of the selected node's table, qualified
                // and quoted, joined by a comma and a newline.
                Assert.StartsWith("art.\"artnr\",\nart.\"benaemn\",", Clipboard.GetText());
                Click(gui, "addToExpressionToolStripMenuItem");
                // Adding the selected item copies only the bare column name.
                Assert.Equal("benaemn", Clipboard.GetText());
            }
        }

        [Fact]
        public void QueriesRunOnTheCommonFilesDatabaseWhenChosen()
        {
            var company = new TestCompany();
            // Registers the company path in the common database's company table.
            company.CommonSql("insert into foretag values (@p0, 'Testbolaget AB')", company.CompanyPath);
            using (var gui = NewGui(company))
            using (new Dialogs())
            {
                var combo = Field<ComboBox>(gui, "ConnectionCombo");
                combo.SelectedIndex = 1;
                // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the
                // handler is called directly to switch to the common database.
                Call(gui, "ConnectionCombo_SelectionChangeCommitted", combo, EventArgs.Empty);

                // After the switch, the tree shows only the common database's tables.
                Assert.Equal(new[] { "foretag" }, Field<TreeView>(gui, "DbTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Testbolaget AB", Run(gui, "select namn from foretag").Rows[0][0]);
            }
        }

        [Fact]
        public void StockValueReportAdjustsStockThroughManualDeliveries()
        {
            var company = new TestCompany();
            // With this setting on, the negative stock row for A2 is also adjusted.
            ModuleSettings.Settings.AdjustNegativeStockItems = true;
            var report = NewFile("lager.txt");
            var dashes = new string('-', 60);
            // Rows use tab-separated fields between two dash lines; X9 is not an article in the
            // database.
            File.WriteAllLines(report, new[]
            {
                "Lagervärdeslista", dashes,
                "A1\tSkruv\t\t\t10\tst\t2\t1\t3\t30",
                "A2\tMutter\t\t\t-3\tst\t5\t0\t5\t-15",
                "B1\tTjänst\t\t\t4\tst\t1\t0\t1\t4",
                "X9\tOkänd\t\t\t4\tst\t1\t0\t1\t4",
                dashes, "Summa"
            });
            using (var gui = NewGui(company))
            using (var dialogs = new Dialogs(Press(DialogResult.OK), Choose(report)))
            {
                company.Sql("update art set kontkod = '3001' where artnr = 'A2'");
                Click(gui, "adjustStockFromRptToolStripMenuItem");
                Assert.Equal(2, dialogs.Seen.Count);
            }

            // A1's incoming delivery takes quantity 10, price 2 and freight 1 from the report
            // row's fifth, seventh and eighth fields, and gets account 4990.
            Assert.Equal("A1 10.0 2.0 1.0 återläsning av lager 4990", company.Scalar("select artnr || ' ' || antal || ' ' || apris || ' ' || frakt || ' ' || text || ' ' || konto from maninlev"));
            // A2's outgoing delivery has quantity 3, and the expected text ends after the
            // description, so no account is stored even though the article has one.
            Assert.Equal("A2 3.0 återläsning av lager", company.Scalar("select artnr || ' ' || antal || ' ' || text || ifnull(konto, '') from manutlev"));
            // Stock after the run, in article order: A1 10, A2 -3, and B1 0.
            Assert.Equal("10.0 -3.0 0.0", company.Scalar("select group_concat(ilager, ' ') from (select ilager from art order by artnr)"));
        }

        [Fact]
        public void VouchersListedInExcelAreReversed()
        {
            var company = new TestCompany();
            company.Sql("insert into verserie (serie, aktiv) values ('A', 1);" +
                "insert into ver (aar_id, ver_serie, ver_nr, tdatum, info) values ('2024', 'A', 1, '2024-03-01 00:00:00', 'Försäljning');" +
                "insert into verrad (aar_id, ver_serie, ver_nr, radnr, konto, belopp, kvant, struken) values " +
                "('2024', 'A', 1, 1, '1930', 12550, null, 0), ('2024', 'A', 1, 2, '3001', -12550, 2, 0), ('2024', 'A', 1, 3, '1910', 500, null, 1)");
            // The second row has no voucher number; only one new voucher is expected.
            var file = Sheet(new object[] { "BokfAr", "VerSerie", "VerNr" }, new object[] { "2024", "A", 1 }, new object[] { "2024", "A", null });
            using (var gui = NewGui(company))
            using (var dialogs = new Dialogs(Choose(file), Press(DialogResult.Yes), Press(DialogResult.OK)))
            {
                Click(gui, "createVerificationCounterBookingToolStripMenuItem");
                Assert.Equal(3, dialogs.Seen.Count);
            }

            // The reversal keeps the original date and refers to voucher A1.
            Assert.Equal("2024-03-01 00:00:00 Motkontering på verifikationsnummer A1", company.Scalar("select tdatum || ' ' || info from ver where ver_nr = 2"));
            // Amounts are negated while quantities are not; an empty quantity becomes 0 and 2
            // stays 2.
            Assert.Equal("1930 -12550 0.0 2024-03-01 00:00:00|3001 12550 2.0 2024-03-01 00:00:00",
                company.Scalar("select group_concat(konto || ' ' || belopp || ' ' || kvant || ' ' || datum, '|') from (select * from verrad where ver_nr = 2 order by radnr)"));
        }

        [Fact]
        public void PerformanceTestUpdatesTheFirstInventoryRecord()
        {
            var company = new TestCompany();
            company.Sql("insert into inventering (artnr, antal) values ('A1', 10)");
            using (var gui = NewGui(company))
            using (var dialogs = new Dialogs())
            {
                Click(gui, "performanceTestToolStripMenuItem");
                // The test must finish without any dialog showing.
                Assert.Empty(dialogs.Seen);
            }
            // The only inventory row, which held 10 for A1, is expected to hold 4 after the test
            // runs.
            Assert.Equal(4.0, company.Scalar("select antal from inventering"));
        }
    }
}
