using BELNOLIOCommonClasses.Helpers;
using Microsoft.CSharp;
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVACommon.DataTypes;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using RegisterVALauncher;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Modules = RegisterVACommon.E.Modules;

namespace ExcelConnect.Tests
{
    /// <summary>ExcelPad's window (MainGUI) and the launcher's ExcelConnect settings page, driven like a user.</summary>
    public class ExcelPadWindowTests
    {
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Members).GetValue(o);

        static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Members).Invoke(o, args);

        /// <summary>Runs the message loop until done (an async handler has finished).</summary>
        static List<string> Shown = new List<string>();

        static void Until(Func<bool> done, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out at " + line + "; messages: " + string.Join(" | ", Shown));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the modal dialogs a handler opens: a file dialog gets File typed in, message boxes
        /// are answered Yes/OK (No for the texts in No); every message text is kept.
        /// </summary>
        class Dialogs : IDisposable
        {
            public readonly List<string> Messages = new List<string>();
            public readonly HashSet<string> No = new HashSet<string>();
            public string File;
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            readonly Dictionary<Form, DateTime> answered = new Dictionary<Form, DateTime>();

            public Dialogs()
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        if (answered.TryGetValue(form, out var at) && DateTime.Now - at < TimeSpan.FromSeconds(1))
                            continue;
                        answered[form] = DateTime.Now;
                        var text = form.GetType().GetField("msgbox_text", Members)?.GetValue(form) as string;
                        if (text != null)
                        {
                            Messages.Add(text);
                            Shown.Add(text);
                        }
                        if (form.GetType().GetField("owner", Members)?.GetValue(form) is FileDialog dialog && File != null)
                            Field<ComboBox>(dialog, "fileNameComboBox").Text = File;
                        var answers = text != null && No.Contains(text) ? new[] { "No" } : new[] { "Yes", "OK", "Save", "Open", "Öppna" };
                        var button = All(form).OfType<Button>().FirstOrDefault(b => answers.Contains(b.Text));
                        form.BeginInvoke(new Action(() => button?.PerformClick()));
                    }
                };
                timer.Start();
            }

            static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

            public void Dispose() => timer.Dispose();
        }

        static MainGUI Window()
        {
            RegisterVAExcelPad.Controllers.ApplicationController.Init();
            var w = new MainGUI();
            w.Show();
            Application.DoEvents();
            return w;
        }

        static void Select(MainGUI w, object tag)
        {
            Field<ListView>(w, "lvModules").Items.Cast<ListViewItem>().First(i => Equals(i.Tag, tag)).Selected = true;
            Application.DoEvents();
        }

        [Fact]
        public void EachRoutineOfTheListOpensItsTabOrTheLicenceMessage()
        {
            new TestCompany();
            using (var dialogs = new Dialogs())
            using (var w = Window())
            {
                var tabs = Field<TabControl>(w, "tabControlModules");
                var settingsOpened = 0;
                w.OpenSettings += (s, e) => settingsOpened++;
                var free = new Dictionary<Modules, string> { { Modules.EXPORT_ARTICLES, "tabExportArticles" }, { Modules.IMPORT_ARTICLES, "tabImportArticles" },
                    { Modules.EXPORT_SALES_PRICES, "tabExportPricelists" }, { Modules.IMPORT_SALES_PRICES, "tabImportPricelists" } };

                foreach (var item in Field<ListView>(w, "lvModules").Items.Cast<ListViewItem>().ToList())
                {
                    var m = (Modules)(int)item.Tag;
                    tabs.SelectedTab = Field<TabPage>(w, "tabPageResultsTree");
                    var messages = dialogs.Messages.Count;
                    Select(w, item.Tag);
                    if (free.ContainsKey(m))
                        Assert.Equal(free[m], tabs.SelectedTab.Name);
                    else if (m == Modules.ShowSettings || m == Modules.EXAMPLEFILES)
                        Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                    else
                    {
                        Until(() => dialogs.Messages.Count > messages);
                        Assert.StartsWith("Du har ingen licens för \"" + AttributeHelper.GetAttribute<ModuleAttribute>(m).Description + "\"", dialogs.Messages.Last());
                        Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                    }
                }
                Assert.Equal(1, settingsOpened);
            }
        }

        [Fact]
        public void ArticleButtonsExportAndImportAndTheHistoryShowsResultsAndImportsAgain()
        {
            var company = new TestCompany();
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0);"
                + "insert into art (artnr, benaemn, enhkod) values ('A1', 'Skruv', 'ST'); insert into art (artnr, benaemn, enhkod) values ('A2', 'Mutter', 'ST')");
            var file = Path.Combine(TestFolders.NewFolder(), "artiklar.xlsx");
            Globals.Instance.Settings.ArticlesExportDefaultPath = file;
            using (var dialogs = new Dialogs())
            using (var w = Window())
            {
                Select(w, (int)Modules.EXPORT_ARTICLES);
                Field<Button>(w, "btnExportArticles").PerformClick();
                var exported = Field<BindingList<ArticleExportHistory>>(w, "articleexporthist");
                Until(() => exported.Count == 1);
                Assert.Equal("OK", exported[0].ResultsDisplay);

                using (var p = new ExcelPackage(new FileInfo(file)))
                {
                    p.Workbook.Worksheets[1].Cells.First(c => "Skruv".Equals(c.Value)).Value = "Ny skruv";
                    p.Save();
                }
                Select(w, (int)Modules.IMPORT_ARTICLES);
                Field<TextBox>(w, "tbImportArticlesPath").Text = file;
                Field<Button>(w, "btnImportArticles").PerformClick();
                var imported = Field<BindingList<ArticleImportHistory>>(w, "articleimporthist");
                Until(() => imported.Count == 1);
                Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));
                var tabs = Field<TabControl>(w, "tabControlModules");
                var tree = Field<TreeView>(w, "resTree");
                Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                Assert.Same(imported[0].ResultModel, tree.Tag);

                // E26: the row's results button shows its result again; the menu imports the file again.
                tabs.SelectedIndex = 0;
                tree.Nodes.Clear();
                var grid = Field<DataGridView>(w, "dgImportHistory");
                Call(w, "DGImportHistory_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["colResults"].Index, 0));
                Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Same(imported[0].ResultModel, tree.Tag);

                company.Sql("update art set benaemn = 'Skruv' where artnr = 'A1'");
                grid.Rows[0].Selected = true;
                // A right click on the grid opens its menu (Mono sets the menu's source so).
                var menu = Field<ContextMenuStrip>(w, "contextMenuStrip");
                Call(menu, "SetSourceControl", grid);
                menu.Show(grid, Point.Empty);
                Field<ToolStripMenuItem>(w, "importeraFilIgenToolStripMenuItem").PerformClick();
                Until(() => imported.Count == 2);
                Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));
                Assert.Empty(dialogs.Messages);
            }
        }
    }
}
