/*
 * Drives ExcelPad's MainGUI and the launcher's settings dialog as a user would, on a WinForms
 * message loop. Window() rebinds the synchronization context to the current thread, runs Init and
 * shows the window. Select picks a routine in the list, and controls are clicked or private
 * handlers called through the Field and Call helpers. Async handlers are waited for with Until,
 * which pumps messages until a condition holds. Dialogs answers modal dialogs from a timer, and it
 * copies every message text into the static Shown list so Until's timeout can report it.
 */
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
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using RegisterVACommon.E;
using Modules = RegisterVACommon.E.Modules;

using static ExcelConnect.Tests.TestFolders;

namespace ExcelConnect.Tests
{
    /// <summary>ExcelPad's window (MainGUI) and the launcher's ExcelConnect settings page, driven like a user.</summary>
    public class ExcelPadWindowTests : IDisposable
    {
        /// <summary>The closed windows go away before the next test, which may look at the display.</summary>
        public void Dispose()
        {
            // Ten rounds of DoEvents with 20 ms sleeps, about 200 ms, let the closed windows
            // process their remaining messages.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Finds private as well as public instance fields of forms, dialogs and controls.
        /// </summary>
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// Shared by every Dialogs instance and never cleared, so a timeout lists every message
        /// seen so far in the run.
        /// </summary>
        static List<string> Shown = new List<string>();

        /// <summary>Runs the message loop until done (an async handler has finished).</summary>
        internal static void Until(Func<bool> done, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            // A condition that has not held within 60 seconds fails the test.
            var end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                // The assertion names the caller's line and the messages shown, so a hung wait can
                // be traced.
                Assert.True(DateTime.Now < end, "timed out at " + line + "; messages: " + string.Join(" | ", Shown));
                // DoEvents runs the queued messages, including the continuations that awaited
                // handlers posted back to this thread.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the modal dialogs a handler opens: a file dialog gets File typed in, message boxes
        /// are answered Yes/OK (No for the texts in No); every message text is kept.
        /// </summary>
        internal class Dialogs : IDisposable
        {
            /// <summary>
            /// Texts of the message boxes this instance answered, in order; tests compare it whole
            /// to prove which questions came up.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Titles of every modal form answered, message box or not.
            /// </summary>
            public readonly List<string> Titles = new List<string>();
            /// <summary>
            /// Message texts to be answered No instead of the default.
            /// </summary>
            public readonly HashSet<string> No = new HashSet<string>();
            /// <summary>
            /// Path typed into a file dialog's name box; when it is null, file dialogs are answered
            /// without typing.
            /// </summary>
            public string File;
            /// <summary>
            /// A WinForms timer ticks on the UI thread, and the nested message loop of a modal
            /// dialog keeps it ticking.
            /// </summary>
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            /// <summary>
            /// When each form was last answered. A form still visible within a second is skipped,
            /// so a click that is still pending is not recorded or answered twice.
            /// </summary>
            readonly Dictionary<Form, DateTime> answered = new Dictionary<Form, DateTime>();

            public Dialogs()
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, since answering can close forms while OpenForms is
                    // being read.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        if (answered.TryGetValue(form, out var at) && DateTime.Now - at < TimeSpan.FromSeconds(1))
                            continue;
                        answered[form] = DateTime.Now;
                        Titles.Add(form.Text);
                        // Message-box forms keep their text in a private msgbox_text field, and
                        // other modal forms have none, so only message texts reach Messages and
                        // Shown.
                        var text = form.GetType().GetField("msgbox_text", Members)?.GetValue(form) as string;
                        if (text != null)
                        {
                            Messages.Add(text);
                            Shown.Add(text);
                        }
                        // A file dialog shows as a form whose private owner field is the
                        // FileDialog; File goes into that dialog's fileNameComboBox.
                        if (form.GetType().GetField("owner", Members)?.GetValue(form) is FileDialog dialog && File != null)
                            Field<ComboBox>(dialog, "fileNameComboBox").Text = File;
                        // Buttons are tried in this order, and the first visible one whose text
                        // matches is used; a text listed in No gets only "No".
                        var answers = text != null && No.Contains(text) ? new[] { "No" } : new[] { "Save", "Open", "Yes", "OK", "Öppna" };
                        var button = answers.Select(a => All(form).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text == a)).FirstOrDefault(b => b != null);
                        // The click is posted rather than made at once, so the modal form closes
                        // after this tick handler has returned.
                        form.BeginInvoke(new Action(() => button?.PerformClick()));
                    }
                };
                timer.Start();
            }

            /// <summary>
            /// Yields every nested control, each before its children, so buttons inside panels are
            /// found too.
            /// </summary>
            static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

            public void Dispose() => timer.Dispose();
        }

        static MainGUI Window()
        {
            // The context is bound to this thread before the window is made, so the window's
            // handlers resume here.
            HandlersReturnHere();
            RegisterVAExcelPad.Controllers.ApplicationController.Init();
            var w = new MainGUI();
            w.Show();
            // One round of messages lets the newly shown window finish its start-up.
            Application.DoEvents();
            return w;
        }

        internal static void HandlersReturnHere()
        {
            // The handlers' awaits come back through Mono's WinForms context, which posts to one
            // control, made on the first thread that used it. Tests run on changing threads (the
            // program on one), so the control is made anew on this one.
            var invoke = new Control();
            // CreateControl makes the handle on the calling thread, which is the thread the posted
            // continuations will run on.
            invoke.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invoke);
            // A context made after the swap posts to the new control, and installing it makes
            // awaits started on this thread come back here.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        static void Select(MainGUI w, object tag)
        {
            // Items are found by Tag with Equals, so a boxed module number and a plugin object
            // both match. Setting Selected fires the list's selection handler, which DoEvents then
            // lets run.
            Field<ListView>(w, "lvModules").Items.Cast<ListViewItem>().First(i => Equals(i.Tag, tag)).Selected = true;
            Application.DoEvents();
        }

        [Fact]
        public void EachRoutineOfTheListOpensItsTabOrTheLicenceMessage()
        {
            // Only the company's side effects are needed, so the instance is not kept.
            new TestCompany();
            using (new TempProfile())
            using (var dialogs = new Dialogs())
            using (var main = new MainForm())
            {
                // The program's window opens the module's window; its "Inställningar" opens the settings.
                main.Show();
                // The start loaded the company's settings: its Ftg.ini, then the variant and price decimals.
                Assert.NotNull(RegisterVAExcelPad.Models.Visma.VismaSettings.Instance.Price4Decimals);
                // OpenModule creates the module's window and shows it through the launcher.
                main.OpenModule(RegisterVAExcelPad.Modules.ModuleInfo.Instance);
                var w = (MainGUI)RegisterVAExcelPad.Modules.ModuleInfo.Instance.GUI;
                Application.DoEvents();
                var tabs = Field<TabControl>(w, "tabControlModules");
                // These four routines open their tabs without a licence; every other routine in
                // the list must answer with the licence message.
                var free = new Dictionary<Modules, string> { { Modules.EXPORT_ARTICLES, "tabExportArticles" }, { Modules.IMPORT_ARTICLES, "tabImportArticles" },
                    { Modules.EXPORT_SALES_PRICES, "tabExportPricelists" }, { Modules.IMPORT_SALES_PRICES, "tabImportPricelists" } };

                // ToList takes a snapshot of the items before selecting starts.
                foreach (var item in Field<ListView>(w, "lvModules").Items.Cast<ListViewItem>().ToList())
                {
                    // Each item's Tag holds the module's number, boxed as int.
                    var m = (Modules)(int)item.Tag;
                    // Before each selection the results tab is put back, so any tab change comes
                    // from the selection.
                    tabs.SelectedTab = Field<TabPage>(w, "tabPageResultsTree");
                    var messages = dialogs.Messages.Count;
                    Select(w, item.Tag);
                    if (free.ContainsKey(m))
                        Assert.Equal(free[m], tabs.SelectedTab.Name);
                    else if (m == Modules.ShowSettings || m == Modules.EXAMPLEFILES)
                        Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                    else
                    {
                        // The licence message may come after the handler yields, so the loop pumps
                        // until a new message appears.
                        Until(() => dialogs.Messages.Count > messages);
                        // The message starts with "Du har ingen licens för" followed by the
                        // routine's ModuleAttribute description in quotes.
                        Assert.StartsWith("Du har ingen licens för \"" + AttributeHelper.GetAttribute<ModuleAttribute>(m).Description + "\"", dialogs.Messages.Last());
                        Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                    }
                }
                // The ShowSettings entry opened the settings dialog exactly once in the whole
                // loop, and Dialogs answered it.
                Assert.Equal(1, dialogs.Titles.Count(t => t == "Inställningar"));

                // A closed window opens again.
                w.Close();
                // Reopening after Close shows a window again.
                main.OpenModule(RegisterVAExcelPad.Modules.ModuleInfo.Instance);
                Assert.True(RegisterVAExcelPad.Modules.ModuleInfo.Instance.GUI.Visible);
                RegisterVAExcelPad.Modules.ModuleInfo.Instance.GUI.Dispose();
                main.Close();
            }
        }

        [Fact]
        public void ArticleButtonsExportAndImportAndTheHistoryShowsResultsAndImportsAgain()
        {
            var company = new TestCompany();
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0);"
                + "insert into art (artnr, benaemn, enhkod) values ('A1', 'Skruv', 'ST'); insert into art (artnr, benaemn, enhkod) values ('A2', 'Mutter', 'ST')");
            var file = Path.Combine(TestFolders.NewFolder(), "artiklar.xlsx");
            // A preset export path means no save dialog is needed.
            Globals.Instance.Settings.ArticlesExportDefaultPath = file;
            // Ask mode raises the "Öppna Excel?" question; answered Yes, the file is handed to the
            // desktop opener.
            Globals.Instance.Settings.ExportArticlesOpenExcel = (int)ExcelPadOpenExcelAfterExportModes.Ask;
            using (var opener = new XdgOpen())
            using (var dialogs = new Dialogs())
            using (var w = Window())
            {
                Select(w, (int)Modules.EXPORT_ARTICLES);
                Field<Button>(w, "btnExportArticles").PerformClick();
                var exported = Field<BindingList<ArticleExportHistory>>(w, "articleexporthist");
                Until(() => exported.Count == 1);
                Assert.Equal("OK", exported[0].ResultsDisplay);
                Assert.Equal(new[] { file }, opener.Opened(1));

                using (var p = new ExcelPackage(new FileInfo(file)))
                {
                    // Renames A1 in the exported file, so the import has a change to show.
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
                // After an import, the results tab is shown, and the tree's Tag holds that history
                // row's result model.
                Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                Assert.Same(imported[0].ResultModel, tree.Tag);

                // The row's results button shows its result again; the menu opens the file and its folder and imports the file again.
                tabs.SelectedIndex = 0;
                tree.Nodes.Clear();
                var grid = Field<DataGridView>(w, "dgImportHistory");
                // The column must be wider than the text "Visa resultat" in the grid's font.
                Assert.True(grid.Columns["colResults"].Width > TextRenderer.MeasureText("Visa resultat", grid.Font).Width);
                // Calls the private cell-click handler for the results column of the first history
                // row.
                Call(w, "DGImportHistory_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["colResults"].Index, 0));
                Assert.Equal("tabPageResultsTree", tabs.SelectedTab.Name);
                Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Same(imported[0].ResultModel, tree.Tag);

                // Setting the name back lets the re-import prove itself by changing it again.
                company.Sql("update art set benaemn = 'Skruv' where artnr = 'A1'");
                grid.Rows[0].Selected = true;
                // A right click on the grid makes it the menu's source (Mono does it so).
                Call(Field<ContextMenuStrip>(w, "contextMenuStrip"), "SetSourceControl", grid);
                // The three menu items open the file, open its folder and import the file again.
                Field<ToolStripMenuItem>(w, "öppnaFilToolStripMenuItem").PerformClick();
                Assert.Equal(file, opener.Opened(2)[1]);
                Field<ToolStripMenuItem>(w, "visaFilIMappToolStripMenuItem").PerformClick();
                Assert.Equal(Path.GetDirectoryName(file), opener.Opened(3)[2]);
                Field<ToolStripMenuItem>(w, "importeraFilIgenToolStripMenuItem").PerformClick();
                Until(() => imported.Count == 2);
                Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));
                // Across the test, the export's question was the only message shown; the imports
                // raised none.
                Assert.Equal(new[] { "Öppna Excel?" }, dialogs.Messages);
            }
        }

        [Fact]
        public void CustomersAndCustomerArticlesExportedViaFtpArriveOnTheServer()
        {
            var company = new TestCompany();
            company.Sql("insert into kund (kundnr, namn) values ('K1', 'Kund Ett AB'); insert into art (artnr, benaemn) values ('A1', 'Skruv');"
                + "insert into kundart (kundnr, artnr, kundartnr) values ('K1', 'A1', 'KS-1')");
            // Files land in the "in" folder, and the FTP server serves its parent.
            var ftp = Directory.CreateDirectory(Path.Combine(TestFolders.NewFolder(), "in")).FullName;
            AppFilesHelper.SetWorkFolder(TestFolders.NewFolder());
            var s = Globals.Instance.Settings;
            var server = RemoteTests.StartFtp(Path.GetDirectoryName(ftp));
            // Both exports go over FTP; the finally block switches this off and stops the server
            // even when an assertion fails.
            s.CustomersExportFTP = s.CustomerArticlesExportFTP = true;
            try
            {
                using (var dialogs = new Dialogs())
                using (var w = Window())
                {
                    // The routines' tabs are behind the licence; their buttons' handlers are not.
                    Call(w, "btnExportCustomers_Click", null, EventArgs.Empty);
                    // The wait needs both the history row and the file on the server, because the
                    // history row alone does not prove the upload arrived.
                    Until(() => Field<BindingList<CustomerExportHistory>>(w, "customerexporthistory").Count == 1 && Directory.GetFiles(ftp).Length == 1);
                    Call(w, "btnExportCustomerArticles_Click", null, EventArgs.Empty);
                    Until(() => Field<BindingList<CustomerArticleExportHistory>>(w, "customerArticleExporthistory").Count == 1 && Directory.GetFiles(ftp).Length == 2);
                    Assert.Empty(dialogs.Messages);
                }
            }
            finally
            {
                s.CustomersExportFTP = s.CustomerArticlesExportFTP = false;
                RemoteTests.Stop(server);
            }
            // Sorted by name, "kundartiklar" comes before "kunder_".
            var sent = Directory.GetFiles(ftp).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.StartsWith("kundartiklar", sent[0]);
            Assert.StartsWith("kunder_", sent[1]);
        }

        [Fact]
        public void ResultsTreeIsSearchedAndExpandedAndExportedToExcel()
        {
            new TestCompany();
            var result = new SaveToVismaResultsModel();
            // Two items for the article registry: one ADD action keyed A1, and one CANCEL error
            // keyed B2.
            result.Items.Add(new SaveToVismaResultsModelItem("Artikeln skapades", MessageType.ACTION, ExcelPadRegistrys.ARTICLE, ExcelPadAddUpdateAction.ADD, "A1"));
            result.Items.Add(new SaveToVismaResultsModelItem("Enheten KG finns inte", MessageType.ERROR, ExcelPadRegistrys.ARTICLE, ExcelPadAddUpdateAction.CANCEL, "B2"));
            var file = Path.Combine(TestFolders.NewFolder(), "resultat.xlsx");
            using (var dialogs = new Dialogs { File = file })
            using (var w = Window())
            {
                // An import's handler shows its result so.
                var tree = Field<TreeView>(w, "resTree");
                // The tree's first node holds a group for the article registry, and that group
                // holds a node for each key, A1 and then B2.
                tree.Nodes.Add(result.AsTree);
                tree.Tag = result;
                var tabs = Field<TabControl>(w, "tabControlModules");
                tabs.SelectedTab = Field<TabPage>(w, "tabPageResultsTree");
                var articles = tree.Nodes[0].Nodes[0];
                TreeNode a1 = articles.Nodes[0], b2 = articles.Nodes[1];

                // Typing "b2" in lowercase still finds B2. The search expands the path to the
                // match and nothing else, and the wait covers a search that runs later.
                Field<TextBox>(w, "tbresearch").Text = "b2";
                Until(() => b2.IsExpanded);
                Assert.True(articles.IsExpanded);
                Assert.False(a1.IsExpanded);

                tree.CollapseAll();
                // Expands the error nodes and their parents, and leaves the action node A1 closed.
                Field<Button>(w, "btnExpandErrors").PerformClick();
                Assert.True(b2.IsExpanded && articles.IsExpanded);
                Assert.False(a1.IsExpanded);

                tree.SelectedNode = a1;
                // Expands the selected node.
                Field<Button>(w, "btnExpandTree").PerformClick();
                Assert.True(a1.IsExpanded);

                // The question after the export is answered No, so the file is not opened.
                dialogs.No.Add("Vill du öppna filen?");
                Field<Button>(w, "btnExportExcel").PerformClick();
                Assert.Equal(new[] { "Vill du öppna filen?" }, dialogs.Messages);
                using (var p = new ExcelPackage(new FileInfo(file)))
                {
                    var sheet = p.Workbook.Worksheets["Blad1"];
                    // The export writes a header row with "Nyckel" and "Meddelande", and B2's
                    // error lands on row 3.
                    Assert.Equal(new[] { "Nyckel", "Meddelande" }, new[] { sheet.Cells["A1"].Text, sheet.Cells["B1"].Text });
                    Assert.Equal(new[] { "B2", "Enheten KG finns inte" }, new[] { sheet.Cells["A3"].Text, sheet.Cells["B3"].Text });
                }
            }
        }

        /// <summary>An import plugin and an EXPORT_DYNAMIC plugin whose conversion copies the file.</summary>
        const string PluginSource = @"
using System; using System.Collections.Generic; using System.ComponentModel.Composition; using System.IO; using System.Windows.Forms; using RegisterVAPluginLib;
public class PluginControl : UserControl, IPluginControl
{
    public Button Go = new Button { Text = ""Kör"" };
    public PluginControl() { Controls.Add(Go); }
    public IButtonControl AcceptButton { get { return Go; } }
    public object DataSource { get; set; }
    public string SelectedFile { get; set; }
}
public class Filter { public string CustomerNr { get; set; } public KeyValuePair<int, string>[] Filters { get; set; } }
public abstract class CopyPlugin : IPlugin, ITransformer
{
    public PluginControl Control = new PluginControl();
    public abstract string Title { get; }
    public abstract int Module { get; }
    public string SettingsFilename { get { return Title + "".xml""; } }
    public void LoadSettings(string path) { }
    public void SaveSettings(string path) { }
    public void Init(object settings) { }
    public IPluginControl GetUserControl() { return Control; }
    public string DestinationSheet { get { return ""Artiklar""; } }
    public IEnumerable<TransformError> GetErrors() { return new TransformError[0]; }
    public void ConvertFile(string source, string destination, string[] args) { File.Copy(source, destination, true); }
}
[Export(typeof(IPlugin))] public class ImportPlugin : CopyPlugin { public override string Title { get { return ""Testimport""; } } public override int Module { get { return IMPORT; } } }
[Export(typeof(IPlugin))] public class ExportPlugin : CopyPlugin
{
    public ExportPlugin() { Control.DataSource = new Filter { CustomerNr = ""K1"", Filters = new[] { new KeyValuePair<int, string>(2, ""A1"") } }; }
    public override string Title { get { return ""Testexport""; } }
    public override int Module { get { return EXPORT; } }
}";

        [Fact]
        public void PluginsFromThePluginsFolderAreListedAndRunTheirImportAndExport()
        {
            var company = new TestCompany();
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 0); insert into kund (kundnr, namn) values ('K1', 'Kunden AB');"
                + "insert into art (artnr, benaemn, enhkod) values ('A1', 'Skruv', 'ST'); insert into art (artnr, benaemn, enhkod) values ('A2', 'Mutter', 'ST')");
            var folder = TestFolders.NewFolder();
            // The replacement is ordinal and case-sensitive, so it changes the two Module values
            // and leaves [Export(...)] as it is.
            var source = PluginSource.Replace("IMPORT", ((int)Modules.IMPORT_ARTICLES).ToString()).Replace("EXPORT", ((int)Modules.EXPORT_DYNAMIC).ToString());
            var plugins = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins")).FullName;
            // Compiled against MainGUI's assembly into a Plugins folder beside the test binaries.
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll",
                "System.ComponentModel.Composition.dll", typeof(MainGUI).Assembly.Location }, Path.Combine(plugins, "Testplugin.dll")), source);
            Assert.Empty(compiled.Errors);
            var articles = Workbook(("Artiklar", new[] { new object[] { "Artikelnummer", "Benämning" }, new object[] { "A1", "Ny skruv" } }));
            var csv = Path.Combine(folder, "priser.csv");
            try
            {
                // The folder is deleted right after loading, even when loading fails, so later
                // runs start without it.
                PluginContainer.Load();
            }
            finally
            {
                Directory.Delete(plugins, true);
            }
            using (new TempProfile())
            using (var dialogs = new Dialogs { File = csv })
            using (var w = Window())
            {
                // Plugins are listed under the "Tillägg" group.
                var items = Field<ListView>(w, "lvModules").Items.Cast<ListViewItem>().Where(i => i.Group.Header == "Tillägg").ToArray();
                Assert.Equal(new[] { "Testexport", "Testimport" }, items.Select(i => i.Text).OrderBy(t => t));
                var tabs = Field<TabControl>(w, "tabControlModules");

                // The Tag is the plugin object itself; dynamic reaches its public Control field.
                var import = (dynamic)items.Single(i => i.Text == "Testimport").Tag;
                import.Control.SelectedFile = articles;
                Select(w, import);
                Assert.Equal("Testimport", tabs.SelectedTab.Name);
                ((Button)import.Control.Go).PerformClick();
                // The plugin import's run is recorded in this history list.
                var history = Field<BindingList<InvoiceImportHistory>>(w, "invoicesimporthist");
                Until(() => history.Count == 1);
                Assert.Equal("Ny skruv", company.Scalar("select benaemn from art where artnr = 'A1'"));

                var export = (dynamic)items.Single(i => i.Text == "Testexport").Tag;
                Select(w, export);
                // A second selection must not add a second tab for the same plugin.
                Select(w, export);
                Assert.Equal("Testexport", tabs.SelectedTab.Name);
                Assert.Equal(1, tabs.TabPages.Cast<TabPage>().Count(t => t.Name == "Testexport"));
                ((Button)export.Control.Go).PerformClick();
                // The file dialog gets the csv path, and the export's converted file is written
                // there.
                Until(() => File.Exists(csv));
                // The file is opened as a workbook despite its .csv name.
                using (var p = new ExcelPackage(new FileInfo(csv)))
                {
                    var cells = p.Workbook.Worksheets[1].Cells.Select(c => c.Text).ToArray();
                    Assert.Contains("A1", cells);
                    // The plugin's filter (customer K1, with a filter on "A1") limits the export
                    // to A1.
                    Assert.DoesNotContain("A2", cells);
                }
                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void ExampleFilesAndTheLogFolderAreHandedToTheDesktop()
        {
            new TestCompany();
            var examples = AppFilesHelper.GetExampleFilesFolder();
            // Every example a routine names ships beside the program.
            var named = Enum.GetValues(typeof(Modules)).Cast<Modules>().Select(m => m.GetType().GetField(m.ToString()).GetCustomAttribute<ModuleAttribute>())
                .Where(a => a != null && a.HasExample).SelectMany(a => a.ExampleFiles).Distinct().ToList();
            Assert.Equal(16, named.Count);
            Assert.All(named, f => Assert.True(File.Exists(Path.Combine(examples, f)), f));

            var example = Path.Combine(examples, "Artiklar.xlsx");
            using (var opener = new XdgOpen())
            using (var dialogs = new Dialogs())
            using (var w = Window())
            {
                // Choosing the example-files entry opens the examples folder itself.
                Select(w, (int)Modules.EXAMPLEFILES);
                Assert.Equal(new[] { examples }, opener.Opened(1));
                Select(w, (int)Modules.IMPORT_ARTICLES);
                Field<Button>(w, "btnOpenExample").PerformClick();
                Assert.Equal(example, opener.Opened(2)[1]);
                // The log folder is the one log4net writes to (App.config).
                Field<Button>(w, "btnShowLog").PerformClick();
                // The log folder lies under the roaming application-data folder.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BELNOLIO", "ExcelConnect", "Logs"), opener.Opened(3)[2]);
                Assert.Empty(dialogs.Messages);

                // A file that is not there is not handed on: the user is told.
                File.Move(example, example + ".borta");
                // The example is moved away and back in a finally block, so a failed click cannot
                // leave it missing.
                try
                {
                    Field<Button>(w, "btnOpenExample").PerformClick();
                }
                finally
                {
                    File.Move(example + ".borta", example);
                }
                Assert.Equal(new[] { "Kunde inte öppna fil" }, dialogs.Messages);
            }
        }

        [Fact]
        public void ExcelConnectPageSavesAndResetsSettingsAndRefusesDuplicates()
        {
            new TestCompany();
            var settings = Globals.Instance.Settings;
            using (new TempProfile())
            {
                using (var dialogs = new Dialogs())
                using (var dialog = new SettingsDialog())
                {
                    dialog.Show();
                    var page = dialog.ExcelPad;
                    // The settings page is only laid out once its tab is selected and shown.
                    dialog.Tabs.SelectedTab = (TabPage)page.Parent;
                    Application.DoEvents();
                    var inner = Field<TabControl>(page, "tabModulesInner");
                    var ok = (Button)dialog.AcceptButton;

                    // The licence takes routines out of the list; the others still open their own pages.
                    var routine = Field<ComboBox>(page, "comboRoutine");
                    // Six routines remain in the list under the test licence.
                    Assert.Equal(6, routine.Items.Count);
                    routine.SelectedItem = "Export - Kundartiklar";
                    Assert.Equal("tabCustomerArticleExport", inner.SelectedTab.Name);
                    routine.SelectedItem = "Artiklar - Import";
                    Application.DoEvents();
                    // Ticking the box writes the shared setting at once, without OK.
                    Field<CheckBox>(page, "cbImportSelectSheet").Checked = true;
                    Assert.True(settings.SelectSheetOnImport);

                    settings.RulesExistsArticle = 0;
                    // The reset button restores the rule to 3 and moves the combobox to match.
                    Call(page, "btnResetRulesDef_Click", null, EventArgs.Empty);
                    Assert.Equal(3, settings.RulesExistsArticle);
                    Assert.Equal(3, Field<ComboBox>(page, "cbRulesArticlesExists").SelectedValue);

                    var mapping = new MappingSettingItem { M1 = 0, M2 = 1, ExcelSheet = "Data", ExcelColumn = 1 };
                    // Two mappings with the same sheet and column make OK refuse: the dialog stays
                    // open and switches to the export-articles page.
                    Globals.Instance.ExportArticlesMappings.AddRange(new[] { mapping, new MappingSettingItem { M1 = 0, M2 = 2, ExcelSheet = "Data", ExcelColumn = 1 } });
                    ok.PerformClick();
                    Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal("tabExportArticles", inner.SelectedTab.Name);
                    // Moving the first mapping to column 2 removes the clash.
                    mapping.ExcelColumn = 2;

                    // Two price lists with the same Idx fail validation, and each of the two rows
                    // gets an error text.
                    Globals.Instance.PricelistSettings.AddRange(new[] { new PricelistSetting(1, "A"), new PricelistSetting(1, "B") });
                    Assert.False(page.ValidateSettings());
                    Application.DoEvents();
                    var pricelists = Field<DataGridView>(Field<UserControl>(page, "ucPricelists1"), "grid");
                    Assert.Equal(2, pricelists.Rows.Cast<DataGridViewRow>().Count(r => r.ErrorText != ""));
                    // Giving the second price list Idx 2 lets OK close the dialog with
                    // DialogResult.OK.
                    Globals.Instance.PricelistSettings[1].Idx = 2;
                    ok.PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Empty(dialogs.Messages);
                }

                // What OK saved is loaded back.
                settings.SelectSheetOnImport = false;
                Globals.Instance.ExportArticlesMappings.Clear();
                Globals.Instance.PricelistSettings.Clear();
                Globals.Instance.Load();
                Assert.True(settings.SelectSheetOnImport);
                // The first mapping was saved with its changed column, 2.
                Assert.Equal(new int?[] { 2, 1 }, Globals.Instance.ExportArticlesMappings.Select(m => m.ExcelColumn));
                Assert.Equal(new[] { 1, 2 }, Globals.Instance.PricelistSettings.Select(p => p.Idx));
            }

            // A row on the first article field, which has no levels below it, closes level three.
            using (var ac = new RegisterVACommon.Controllers.ECAdminController())
            using (var form = new Form())
            {
                ac.ConnectToAdk();
                // The first child of the mapping tree's root, and that child's first child.
                var article = RegisterVAExcelPad.Helpers.TreeMappingsHelper.ExportArticlesInstance.Tree.Root.Children.First();
                var row = new RegisterVALauncher.UserControls.UCMappingItem { DataSource = new MappingSettingItem { M1 = article.Key, M2 = article.Children.First().Key } };
                form.Controls.Add(row);
                form.Show();
                Application.DoEvents();
                // With no third level under the chosen field, the third combobox stays disabled.
                Assert.False(Field<ComboBox>(row, "val3").Enabled);
            }
            // The shared lists are emptied so that later tests start without these entries.
            Globals.Instance.ExportArticlesMappings.Clear();
            Globals.Instance.PricelistSettings.Clear();
        }
    }
}
