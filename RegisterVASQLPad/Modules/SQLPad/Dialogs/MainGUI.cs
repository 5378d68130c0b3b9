/*
 * A dockable SQL editor window. The user edits one or more SQL expressions and runs either the
 * selected text or the whole text against the connection held by the admin controller. The
 * returned rows appear in a grid, and edits there are written back through the adapter that came
 * with the result. Expressions live in a BindingList that is bound through ExpressionsBS; toolbar
 * buttons rebuilt from that list choose the current one, and the editor's TextChanged and the
 * source's CurrentChanged keep the text and the item in step. Edits are saved one row at a time,
 * and the bulk actions (workbook import, delete all, move a column, export) all work on the
 * DataTable behind ResultBS and push it through the same adapter, so a query must have run first.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    using RegisterVACommon;
    using RegisterVACommon.Controllers;
    using RegisterVASQLPad.Modules.SQLPad.Controllers;
    using RegisterVASQLPad.Modules.SQLPad.Helpers;
    using RegisterVASQLPad.Modules.SQLPad.Models;
    using BELNOLIO.Adk;
    using BELNOLIOCommonClasses.Logging;
    using OfficeOpenXml;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Media;
    using System.Text;
    using System.Transactions;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using BELNOLIOCommonClasses.Helpers;
    using RegisterVASQLPad.SQLPad.Controllers;
    using BELNOLIO.Adk.Models;

    public partial class MainGUI : DockContent
    {
        #region Private fields

        /// <summary>
        /// Owns the database side of the window: parsing parameters, reading the schema, the OleDb
        /// connection used for constraint commands, and switching connections. It is created in the
        /// constructor and disposed when the form closes.
        /// </summary>
        private SqlPadAdminController admin;

        /// <summary>
        /// The adapter handed back by the last query run, filled through an out parameter. Every
        /// write-back (single rows, import, delete, move) goes through it, so it must belong to the
        /// table currently behind ResultBS. It is disposed in FormClosed.
        /// </summary>
        private OleDbDataAdapter dbadapter;

        /// <summary>
        /// The row the grid cursor was last on. It is written to the database when the cursor
        /// leaves it, when another query runs and when the form closes, but only if its RowState is
        /// Modified. It is null until a query has produced at least one row.
        /// </summary>
        private DataRow lastrow;

        /// <summary>
        /// Every open expression tab, in toolbar order. ExpressionsBS is bound to this list, so
        /// CurrentExpression is whichever item sits at that source's position.
        /// </summary>
        private BindingList<SqlExprItem> sqlexpressions;

        /// <summary>
        /// The toolbar button drawn highlighted. The button click handler reads it to un-highlight
        /// the previous choice, and OpenSqlExpression reads it to relabel the tab after loading a
        /// file, so it must point at the button of CurrentExpression.
        /// </summary>
        private System.Windows.Forms.Button currentbutton;

        /// <summary>
        /// Numbering for new untitled tabs. It only ever increases, so names are not reused while
        /// the form lives: the first tab is Untitled1.sql, the next Untitled2.sql, even if the
        /// first was closed or saved under another name.
        /// </summary>
        private int exprnum;

        #endregion Private fields

        #region Public Constructors

        /// <summary>
        /// Order matters here. The controls must exist before anything is bound, and the expression
        /// list must exist before InitUI binds ExpressionsBS to it. The list stays empty until Load
        /// creates the first tab, so CurrentExpression is null before that.
        /// </summary>
        public MainGUI()
        {
            this.InitializeComponent();
            this.sqlexpressions = new BindingList<SqlExprItem>();
            this.admin = new SqlPadAdminController();
            this.InitUI();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Returns the item at ExpressionsBS's position. It is null when the list is empty or the
        /// position is -1. Both editor event handlers dereference it without a check, so they rely
        /// on Load having created a tab.
        /// </summary>
        public SqlExprItem CurrentExpression
        {
            get
            {
                return this.ExpressionsBS.Current as SqlExprItem;
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Wires the grid, the expression list and the connection list to their binding sources. A
        /// failure is only logged, and every step before the failing one stays in effect.
        /// </summary>
        private void InitUI()
        {
            try
            {
                this.ResultGridView.DoubleBuffer();
                // Handling DataError, even with an empty body, stops the grid from showing its
                // default error dialog when a cell value cannot be converted or committed.
                this.ResultGridView.DataError += this.ResultGridView_DataError;
                this.ResultGridView.DataSource = this.ResultBS;
                this.ExpressionsBS.DataSource = this.sqlexpressions;
                this.ExpressionsBS.CurrentChanged += this.ExpressionsBS_CurrentChanged;
                this.ExpressionTB.TextChanged += this.ExpressionTB_TextChanged;
                // The connection list is keyed by name. ToDictionary throws on two connections
                // with the same name, and the catch below then leaves the combo unbound while the
                // editor bindings above are already in place.
                this.ConnectionsBS.DataSource = ConnectionController.Instance.Connections.ToDictionary(w => w.Name);
                this.ConnectionCombo.DataSource = this.ConnectionsBS;
                // The combo shows each pair's Key (the connection name) and carries the pair
                // itself as its item. This is why ConnectionCombo_SelectionChangeCommitted casts
                // SelectedItem to a KeyValuePair.
                this.ConnectionCombo.DisplayMember = "Key";
                this.ConnectionCombo.ValueMember = "Value";
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Unable to load module", e);
            }
        }

        /// <summary>
        /// Copies every edit in the editor into the current expression, so the item always holds
        /// the text that saving and closing checks will see.
        /// </summary>
        private void ExpressionTB_TextChanged(object sender, EventArgs e)
        {
            this.CurrentExpression.Expression = this.ExpressionTB.Text;
        }

        /// <summary>
        /// Loads the newly current expression into the editor when the position moves. Assigning
        /// Text raises TextChanged, which writes the same text straight back to the same item.
        /// </summary>
        private void ExpressionsBS_CurrentChanged(object sender, EventArgs e)
        {
            this.ExpressionTB.Text = this.CurrentExpression.Expression;
        }

        /// <summary>
        /// Swaps the button between the system highlight colours and the normal control colours.
        /// Any exception is swallowed, so a disposed button is silently skipped.
        /// </summary>
        private void SetbuttonAsSelected(Button b, bool isSelected)
        {
            try
            {
                if (isSelected)
                {
                    b.BackColor = SystemColors.Highlight;
                    b.ForeColor = SystemColors.HighlightText;
                }
                else
                {
                    b.BackColor = SystemColors.Control;
                    b.ForeColor = SystemColors.ControlText;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the toolbar with one button per expression, labelled with its Title. It is
        /// called after a tab is added or saved, so titles that depend on the file name stay
        /// current.
        /// </summary>
        private void RefreshExpressionsVisualization()
        {
            try
            {
                this.ToolbarPanel.Controls.Clear();
                // The loop runs backwards because left-docked controls stack from the last one
                // added. With tabs A, B and C, the buttons are added as C, B, A; A is docked last
                // in the collection, lands leftmost, and the bar reads A B C.
                for (int i = this.sqlexpressions.Count - 1; i >= 0; i--)
                {
                    SqlExprItem item = this.sqlexpressions[i];
                    Button btn = new Button();
                    btn.Text = item.Title;
                    btn.Tag = item;
                    // Setting Parent adds the button to the panel's controls, which the Clear
                    // above emptied first.
                    btn.Parent = this.ToolbarPanel;
                    btn.Dock = DockStyle.Left;
                    if (this.CurrentExpression == item)
                    {
                        this.currentbutton = btn;
                    }

                    this.SetbuttonAsSelected(btn, this.CurrentExpression == item);
                    // A click moves the highlight to this button and sets ExpressionsBS.Position
                    // to the item's index. That raises CurrentChanged, and the handler loads the
                    // chosen expression into the editor. The Tag holds the item, so the index is
                    // looked up at click time and still matches if the list has changed since the
                    // buttons were built.
                    btn.Click += (btn_s, btn_e) =>
                    {
                        Button b = btn_s as Button;
                        if (b == null)
                        {
                            return;
                        }

                        SqlExprItem expr = b.Tag as SqlExprItem;
                        if (expr == null)
                        {
                            return;
                        }

                        if (this.currentbutton != null)
                        {
                            this.SetbuttonAsSelected(this.currentbutton, false);
                        }

                        this.currentbutton = b;
                        this.SetbuttonAsSelected(this.currentbutton, true);
                        this.ExpressionsBS.Position = this.sqlexpressions.IndexOf(expr);
                    };
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ResultGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Runs the editor's SQL and replaces the grid's result. Any error is shown in a message
        /// box.
        /// </summary>
        private void ExecuteTheSQLExpression()
        {
            try
            {
                // Saves a pending edit on the old result first, while lastrow and dbadapter still
                // belong to it. Later steps clear lastrow and replace the adapter.
                this.StoreLastDataRowInDb();
                string sql = this.ExpressionTB.Text;
                // A selection wins over the whole text, so only the highlighted statement runs.
                if (this.ExpressionTB.SelectionLength > 0)
                {
                    sql = this.ExpressionTB.SelectedText;
                }

                // Named parameters are pulled out, then replaced in the SQL text with OleDb's
                // positional ? markers. The parameter array is built from the extracted matches,
                // so its order has to follow the order in which the markers appear.
                var parammatches = this.admin.ExtractParamsFromSql(sql);
                sql = this.admin.ReplaceParamsWithQuestionMarks(sql);
                OleDbParameter[] parameters = this.admin.GenerateOleDbParams(parammatches);
                // The parameter dialog is shown only when the SQL contains parameters. Cancelling
                // it returns before the current result or its event wiring is touched.
                if (parameters.Any())
                {
                    ParamEditDialog dialog = new ParamEditDialog();
                    dialog.InitParams(parameters);
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }

                // The handler is detached while the data source is swapped, because rebinding
                // moves the position. With the handler attached, that move would compare new rows
                // against the stale lastrow and try to save through the wrong adapter.
                this.ResultBS.PositionChanged -= this.ResultBS_PositionChanged;
                this.lastrow = null;
                TransactionOptions options = new TransactionOptions();
                options.Timeout = new TimeSpan(1, 0, 0);
                TransactionScope t = null;
                try
                {
                    // Returns the result as a DataTable (despite the variable's name) and puts the
                    // matching adapter into dbadapter for all later write-backs.
                    var adapter = BELNOLIO.Adk.AdminController.ExecSqlAndReturnTable(sql, parameters, out this.dbadapter, this.admin.OdbcHelper);
                    // When the setting is on, a column named exactly Rev is dropped from the
                    // displayed table. IndexOf returns -1 when there is no such column, and then
                    // nothing is removed.
                    if (ModuleSettings.Settings.Exclude_Rev_Col)
                    {
                        var remRevIndex = adapter.Columns.IndexOf("Rev");
                        if (remRevIndex >= 0)
                        {
                            adapter.Columns.RemoveAt(remRevIndex);
                        }
                    }

                    this.ResultBS.DataSource = adapter;
                    // Mono's grid does not rebuild its columns when the list changes: rebound as after an import.
                    this.ResultGridView.DataSource = null;
                    this.ResultGridView.DataSource = this.ResultBS;
                    // The handler is re-attached only after the rebind, so from here on each
                    // cursor move saves the row being left.
                    this.ResultBS.PositionChanged += this.ResultBS_PositionChanged;
                    // The grid starts on the first row, so an edit there is saved on the first move.
                    this.lastrow = (this.ResultBS.Current as DataRowView)?.Row;
                    SystemSounds.Asterisk.Play();
                }
                finally
                {
                    if (t != null)
                    {
                        t.Complete();
                        t.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes lastrow to the database only when it has pending changes. Passing a one-element
        /// array makes the adapter run just that row's update. Added or deleted rows are not
        /// written here; the bulk actions write them with their own Update calls.
        /// </summary>
        private void StoreLastDataRowInDb()
        {
            if (this.lastrow != null &&
                this.lastrow.RowState == DataRowState.Modified)
            {
                this.dbadapter.Update(new DataRow[] { this.lastrow });
            }
        }

        /// <summary>
        /// Each time the grid cursor moves to a different row, the row being left is saved and the
        /// new one is remembered.
        /// </summary>
        private void ResultBS_PositionChanged(object sender, EventArgs e)
        {
            try
            {
                // Throws when there is no current row, for example on an empty result. The catch
                // below logs it.
                var item = (sender as BindingSource).Current as DataRowView;
                DataRow row = item.Row;

                if (row != this.lastrow)
                {
                    // If this save throws, control jumps to the catch before lastrow is
                    // reassigned. The unsaved row stays in lastrow, and the next cursor move tries
                    // again. The failure is only logged, not shown.
                    this.StoreLastDataRowInDb();
                }

                this.lastrow = row;
            }
            catch (Exception ex)
            {
                string msg = string.Format("ResultBS.PositionChanged(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
            }
        }

        /// <summary>
        /// Creates the first tab, so CurrentExpression is never null for the editor handlers, then
        /// fills the schema tree. The subscription to the file history is made even when these
        /// steps fail.
        /// </summary>
        private void MainGUI_Load(object sender, EventArgs e)
        {
            try
            {
                this.CreateNewExpression();
                this.UpdateUI();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            FileHistory.OnNewFile += this.FileHistory_OnNewFile;
        }

        /// <summary>
        /// Adds a saved file at the top of the history menu and keeps at most ten entries. The item
        /// shows only the file name, while its Tag keeps the full path for opening. Blank file
        /// names are ignored, and errors are swallowed.
        /// </summary>
        private void FileHistory_OnNewFile(object sender, FileHistoryEventItem e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(e.Filename))
                {
                    ToolStripMenuItem newitem = new ToolStripMenuItem() { Text = Path.GetFileName(e.Filename) };
                    this.filhistorikToolStripMenuItem.DropDownItems.Insert(0, newitem);
                    newitem.Click += this.ONFileHistoryItem_Click;
                    newitem.Tag = e.Filename;

                    // Removes every index from 10 upward. With ten entries already present, the
                    // insert makes eleven, and index 10, the oldest, is dropped.
                    for (int i = this.filhistorikToolStripMenuItem.DropDownItems.Count - 1; i >= 10; i--)
                    {
                        this.filhistorikToolStripMenuItem.DropDownItems.RemoveAt(i);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the remembered file through the shell, using the full path stored in the Tag. A
        /// missing Tag gives an empty path, and any failure is ignored without a message.
        /// </summary>
        private void ONFileHistoryItem_Click(object sender, EventArgs e)
        {
            try
            {
                string filename = (sender as ToolStripItem).Tag != null ? (sender as ToolStripItem).Tag.ToString() : string.Empty;
                BELNOLIOCommonClasses.Helpers.ShellHelper.ShellExec(filename);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes the schema tree and shows any error in a message box.
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                this.FillDbTreeWithUsefulInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void execSQLMenuItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExecuteTheSQLExpression();
        }

        /// <summary>
        /// Rebuilds the schema tree with three levels: table, then column, then one leaf of the
        /// form "type (size)". It does nothing while the company path setting is blank or points at
        /// a directory that does not exist.
        /// </summary>
        private void FillDbTreeWithUsefulInfo()
        {
            if (string.IsNullOrWhiteSpace(Globals.Instance.Settings.CompanyPath))
            {
                return;
            }

            if (Directory.Exists(Globals.Instance.Settings.CompanyPath) == false)
            {
                return;
            }

            try
            {
                using (DataTable table = this.admin.GetTableAndColumnInfo())
                {
                    // The tree is cleared only after the schema query has returned, so a failure
                    // in that query leaves the previous tree in place.
                    this.DbTreeView.Nodes.Clear();

                    TreeNode currtable = null;

                    foreach (DataRow row in table.Rows)
                    {
                        string tablename = Convert.ToString(row["TABLE_NAME"]).ToLower();
                        // Rows are expected in order, grouped by table. A new table node is
                        // started whenever the lowercased TABLE_NAME differs from the previous
                        // row's, so a table whose rows are not contiguous appears as several
                        // nodes.
                        if (currtable != null && tablename != currtable.Text)
                        {
                            currtable = null;
                        }

                        if (currtable == null)
                        {
                            currtable = this.DbTreeView.Nodes.Add(tablename);
                        }

                        string fieldname = Convert.ToString(row["COLUMN_NAME"]).ToLower();
                        TreeNode field = currtable.Nodes.Add(fieldname);
                        // DATA_TYPE holds the OleDb type code, and ToString gives the enum name. A
                        // code of 3 with FIELD_SIZE 4 shows as "Integer (4)". A code with no enum
                        // member shows as its number.
                        OleDbType datatype = (OleDbType)Convert.ToInt16(row["DATA_TYPE"]);
                        string fieldsize = Convert.ToString(row["FIELD_SIZE"]);
                        field.Nodes.Add(string.Format("{0} ({1})", datatype.ToString(), fieldsize));
                    }
                }
            }
            catch (Exception e)
            {
                string msg = string.Format("FillDbTreeWithUsefulInfo(): {0}", e.Message);
                LogController.Instance.ItemError(msg, e);
                // Logs the failure, then rethrows with the method name prefixed, so callers can
                // show the message in a box.
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Merges rows from a workbook sheet into the current result and writes the changes through
        /// dbadapter. Import rows are matched to result rows by the key columns of the import file.
        /// Matches are updated and unmatched rows are added, depending on the parameters. It
        /// returns counts and the elapsed time, and a cancelled dialog returns an empty result.
        /// </summary>
        public ImportDataResult ImportDataIntoResult(ImportDataParams importParams)
        {
            try
            {
                ImportDataResult result = new ImportDataResult();

                var start = DateTime.Now;
                // t1 marks when timing started, and t2 holds time already counted before the
                // warning dialog. The final duration is now minus t1 plus t2, so time the user
                // spends on the dialog is left out. For example, 2 s before the dialog, 30 s
                // waiting and 5 s after gives t2 = 2 s, t1 reset afterwards, and a reported 7 s.
                long t1 = start.Ticks;
                long t2 = 0;

                string[] sheets = ExcelController.GetSheets(importParams.FileName);
                // The sheet picker appears only for workbooks with more than one sheet. Otherwise
                // the sheet name stays as the caller set it.
                if (sheets.Count() > 1)
                {
                    using (SelectExcelSheetDialog dialog = new SelectExcelSheetDialog())
                    {
                        dialog.Sheets = sheets;
                        if (DialogResult.OK != dialog.ShowDialog())
                        {
                            return result;
                        }

                        importParams.SheetName = dialog.SelectedSheet;
                    }
                }

                DataTable importfile = ExcelController.LoadSheetIntoTable(
                    importParams.FileName,
                    importParams.SheetName,
                    importParams.DataStartCell,
                    true);

                result.RowsInSource = importfile.Rows.Count;

                // The target is the DataTable behind the grid. The DataView over it is used only
                // to find matching rows through RowFilter.
                var result_table = this.ResultBS.DataSource as DataTable;

                using (DataView resultview = new DataView(result_table))
                {
                    LogController.Instance.ProgressEventBegin(result_table.Rows.Count);

                    DataColumn[] searchcols = ExcelController.GetColumnsInKey(importfile);
                    // With no key columns the filter built below is empty, so every import row
                    // matches every result row. Each row then overwrites all of them, and the last
                    // import row wins. The warning defaults to No for that reason.
                    if (searchcols.Any() == false)
                    {
                        start = DateTime.Now;
                        t2 = start.Ticks - t1;
                        DialogResult answer = MessageBox.Show(
                            "Det finns ingen nyckelkolumn angiven i filen som importeras. Du anger vilken eller vilka kolumner som innehåller nyckelvärden genom att sätta en * efter namnet på kolumnen.\n\nAlla rader i resultatet kommer få samma värden som finns på den sista raden i importfilen. Vill du ändå fortsätta importen? (Rekommenderas inte)",
                            "Varning",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);

                        if (DialogResult.No == answer)
                        {
                            return result;
                        }

                        start = DateTime.Now;
                        t1 = start.Ticks;
                    }

                    // Columns the import file marks as forced-null. A blank cell in one of them
                    // clears the target value instead of being parsed.
                    var nullcoldict = ExcelController.GetForcedNullCols(importfile).ToDictionary(q => q.ColumnName);

                    try
                    {
                        this.ResultGridView.SuspendLayout();
                        // The grid is detached while rows change, so it does not redraw for every
                        // edit. The outer finally below re-attaches it even after a failure.
                        this.ResultGridView.DataSource = null;

                        string[] constraints = new string[] { };
                        TransactionOptions options = new TransactionOptions();
                        options.Timeout = new TimeSpan(1, 0, 0);
                        TransactionScope t = null;
                        try
                        {
                            // A transaction scope is opened only when edits go out per column or
                            // when foreign keys are relaxed. The scope is completed only after the
                            // final Update succeeds, and disposing it without Complete aborts its
                            // transaction.
                            if (importParams.UpdateAfterEveryColumn ||
                                importParams.RelaxForeignKeys)
                            {
                                t = new TransactionScope(TransactionScopeOption.Required, options);
                            }

                            // To relax foreign keys, constraint checking is turned off on every
                            // table and turned back on in the finally block. With the empty array,
                            // both loops do nothing.
                            if (importParams.RelaxForeignKeys)
                            {
                                constraints = this.admin.GetAllTables();
                            }

                            this.DisableConstraints(constraints);

                            LogController.Instance.ProgressEventBegin(result.RowsInSource);

                            int unsentsteps = 0;
                            foreach (DataRow row in importfile.Rows)
                            {
                                List<string> filtercols = new List<string>();

                                unsentsteps++;
                                // Progress goes out in batches of 50 rows, and DoEvents keeps the
                                // window responsive. For 120 rows, two steps of 50 are reported
                                // and the last 20 are not.
                                if (unsentsteps >= 50)
                                {
                                    LogController.Instance.ProgressEventStep(unsentsteps);
                                    unsentsteps = 0;
                                    Application.DoEvents();
                                }

                                // Builds one condition per key column. Single quotes are doubled
                                // for the filter syntax, and a blank value in a non-string result
                                // column becomes an is-null test. For keys ArtNr (string) with
                                // O'Neil and Lager (int) left blank, the filter is: [ArtNr] =
                                // 'O''Neil' and Lager is null. A key column missing from the
                                // result throws.
                                foreach (DataColumn col in searchcols)
                                {
                                    string rowval = Convert.ToString(row[col.ColumnName]);
                                    rowval = rowval.Replace("'", "''");
                                    string filter = string.Empty;
                                    if ((result_table.Columns[col.ColumnName].DataType != typeof(string)) &&
                                        string.IsNullOrWhiteSpace(rowval))
                                    {
                                        filter = col.ColumnName + " is null";
                                    }
                                    else
                                    {
                                        filter = string.Format("[{0}] = '{1}'", col.ColumnName, rowval);
                                    }

                                    filtercols.Add(filter);
                                }

                                string filterstring = string.Join(" and ", filtercols);

                                try
                                {
                                    resultview.RowFilter = filterstring;
                                    Application.DoEvents();
                                }
                                catch (Exception e)
                                {
                                    string msg = "Fel när data skulle filtreras, " + filterstring + ": " + e.Message;
                                    LogController.Instance.ItemError(msg, e);
                                    throw new Exception(msg);
                                }

                                // RowsUpdated counts result rows, not import rows. One import row
                                // matching two result rows adds 2. When a match exists but
                                // updating is off, or nothing matches and adding is off, the
                                // import row is skipped.
                                if (resultview.Count > 0 && importParams.UpdateExistingRecs)
                                {
                                    result.RowsUpdated += resultview.Count;

                                    foreach (DataRowView resultrow in resultview)
                                    {
                                        foreach (DataColumn col in importfile.Columns)
                                        {
                                            // Key columns are never written. This keeps the
                                            // matched rows inside the filtered view while it is
                                            // being enumerated.
                                            if (!searchcols.Contains(col))
                                            {
                                                try
                                                {
                                                    var rowval = row[col.ColumnName];
                                                    if (nullcoldict.ContainsKey(col.ColumnName))
                                                    {
                                                        // A value is cleared when the column is forced-null
                                                        // and the cell is blank, or when the cell holds the
                                                        // literal text NULL. Otherwise a missing value is
                                                        // written only when ImportBlanks is on; it then
                                                        // reaches SetColumnValue as an empty string.
                                                        if (string.IsNullOrWhiteSpace((rowval ?? string.Empty).ToString()))
                                                        {
                                                            var rescol = result_table.Columns[col.ColumnName];
                                                            this.SetNull(rescol, resultrow.Row, col.ColumnName);
                                                            continue;
                                                        }
                                                    }

                                                    if (rowval != null && rowval.ToString() == "NULL")
                                                    {
                                                        var rescol = result_table.Columns[col.ColumnName];
                                                        this.SetNull(rescol, resultrow.Row, col.ColumnName);
                                                        continue;
                                                    }

                                                    bool isNullOrDbNull = rowval == null || rowval.GetType() == typeof(DBNull);
                                                    if ((isNullOrDbNull == false) ||
                                                        ((isNullOrDbNull == true) && importParams.ImportBlanks))
                                                    {
                                                        string strval = Convert.ToString(rowval);
                                                        var rescol = result_table.Columns[col.ColumnName];
                                                        this.SetColumnValue(rescol, resultrow.Row, col.ColumnName, strval);
                                                        // Per-column mode sends the whole table through the
                                                        // adapter after every single cell, inside the
                                                        // transaction opened above.
                                                        if (importParams.UpdateAfterEveryColumn)
                                                        {
                                                            this.dbadapter.Update(result_table);
                                                        }
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    // Rebuilds the address of the failing cell for the
                                                    // error message. It takes the row's stored cell
                                                    // reference, moves its column by the column's index
                                                    // in the loaded table, and keeps the stored row
                                                    // number.
                                                    int colindex = importfile.Columns.IndexOf(col.ColumnName);
                                                    string cellref = Convert.ToString(row[ExcelController.CellReferenceColumnName]);
                                                    int rowindex = ExcelController.RowFromCellName(cellref);
                                                    cellref = ExcelController.CellNameFromColRow(ExcelController.ColAsInt(cellref) + colindex, rowindex);
                                                    string msg = string.Format("Fel när data i cellen {0} ({1}) behandlades: {2}", cellref, col.ColumnName, e.Message);
                                                    LogController.Instance.ItemError(msg, e);
                                                    throw new Exception(msg);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (resultview.Count == 0 && importParams.AddNewRecs)
                                {
                                    result.RowsAdded += 1;
                                    DataRow rsrow = result_table.Rows.Add();
                                    foreach (DataColumn col in importfile.Columns)
                                    {
                                        try
                                        {
                                            var rowval = row[col.ColumnName];
                                            string strval = Convert.ToString(rowval);
                                            var rescol = result_table.Columns[col.ColumnName];
                                            if (nullcoldict.ContainsKey(col.ColumnName) &&
                                                string.IsNullOrWhiteSpace(strval))
                                            {
                                                this.SetNull(rescol, rsrow, col.ColumnName);
                                                continue;
                                            }

                                            if (rowval != null && rowval.ToString() == "NULL")
                                            {
                                                this.SetNull(rescol, rsrow, col.ColumnName);
                                                continue;
                                            }

                                            this.SetColumnValue(rescol, rsrow, col.ColumnName, strval);
                                            if (importParams.UpdateAfterEveryColumn)
                                            {
                                                this.dbadapter.Update(result_table);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            int colindex = importfile.Columns.IndexOf(col.ColumnName);
                                            string cellref = Convert.ToString(row[ExcelController.CellReferenceColumnName]);
                                            int rowindex = ExcelController.RowFromCellName(cellref);
                                            cellref = ExcelController.CellNameFromColRow(ExcelController.ColAsInt(cellref) + colindex, rowindex);
                                            string msg = string.Format("Fel när data i cellen {0} ({1}) behandlades: {2}", cellref, col.ColumnName, e.Message);
                                            LogController.Instance.ItemError(msg, e);
                                            throw new Exception(msg);
                                        }
                                    }
                                }
                            }

                            // One final Update sends all remaining additions and changes, even in
                            // per-column mode.
                            this.dbadapter.Update(result_table);
                            if (t != null)
                            {
                                t.Complete();
                            }
                        }
                        finally
                        {
                            this.ReEnableConstraints(constraints);
                            if (t != null)
                            {
                                t.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        var end = DateTime.Now;
                        // Elapsed time since t1, plus the time counted before the warning dialog.
                        result.Duration = new TimeSpan(end.Ticks - t1 + t2);
                        this.ResultGridView.DataSource = this.ResultBS;
                        this.ResultGridView.ResumeLayout();
                    }

                    return result;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format("ImportdataToResult(): {0}", e.Message);
                LogController.Instance.ItemError(msg, e);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Turns constraint checking back on for each listed table, using SQL Server's ALTER TABLE
        /// syntax on the admin controller's connection. A null list is ignored.
        /// </summary>
        private void ReEnableConstraints(string[] constraintstodisable)
        {
            if (constraintstodisable == null)
            {
                return;
            }

            foreach (string table in constraintstodisable)
            {
                using (OleDbCommand cmd = new OleDbCommand(string.Format("ALTER TABLE {0} CHECK CONSTRAINT all", table), this.admin.OdbcHelper.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The counterpart of ReEnableConstraints. It turns off checking of every constraint on
        /// each listed table over the same connection. A null list is ignored.
        /// </summary>
        private void DisableConstraints(string[] constraintstodisable)
        {
            if (constraintstodisable == null)
            {
                return;
            }

            foreach (string table in constraintstodisable)
            {
                using (OleDbCommand cmd = new OleDbCommand(string.Format("ALTER TABLE {0} NOCHECK CONSTRAINT ALL", table), this.admin.OdbcHelper.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Writes DBNull. A column that does not allow nulls raises an exception, which the import
        /// turns into a cell-level error.
        /// </summary>
        private void SetNull(DataColumn col, DataRow row, string columnName)
        {
            row[col] = DBNull.Value;
        }

        /// <summary>
        /// Converts the text to the column's type and stores it. A null column means the import
        /// column has no match in the result, and nothing is written. A string that cannot be
        /// parsed becomes DBNull when it is empty and the column allows nulls. Otherwise it throws
        /// when HaltImportOnDataError is on, and if not, bool columns get false while the other
        /// typed columns keep their old value.
        /// </summary>
        private void SetColumnValue(DataColumn col, DataRow newdr, string colName, string strval)
        {
            try
            {
                if (col == null)
                {
                    return;
                }

                if (col.DataType == typeof(bool))
                {
                    bool b;
                    // bool.TryParse accepts only true or false, in any letter case. A cell holding
                    // 1 or yes fails and goes down the error path.
                    if (bool.TryParse(strval, out b))
                    {
                        newdr[colName] = b;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget boolskt värde.", strval));
                        }
                        else
                        {
                            newdr[colName] = false;
                        }
                    }
                }
                else if (col.DataType == typeof(DateTime))
                {
                    DateTime d;
                    // Parsing uses the current culture, so the same date text can be read
                    // differently on machines with different regional settings. The same holds for
                    // the numeric types below.
                    if (DateTime.TryParse(strval, out d))
                    {
                        try
                        {
                            // An exception while storing the date is ignored, and the cell keeps
                            // its previous value.
                            newdr[colName] = d;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget korrekt datum.", strval));
                        }
                    }
                }
                else if (col.DataType == typeof(int))
                {
                    int d;
                    if (int.TryParse(strval, out d))
                    {
                        newdr[colName] = d;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget korrekt heltal.", strval));
                        }
                    }
                }
                else if (col.DataType == typeof(short))
                {
                    short d;
                    if (short.TryParse(strval, out d))
                    {
                        newdr[colName] = d;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget korrekt 16-bitars heltal.", strval));
                        }
                    }
                }
                else if (col.DataType == typeof(long))
                {
                    long d;
                    if (long.TryParse(strval, out d))
                    {
                        newdr[colName] = d;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget korrekt 64-bitars heltal.", strval));
                        }
                    }
                }
                else if (col.DataType == typeof(decimal))
                {
                    decimal d;
                    if (decimal.TryParse(strval, out d))
                    {
                        newdr[colName] = d;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(strval) && col.AllowDBNull)
                        {
                            newdr[colName] = DBNull.Value;
                        }
                        else if (ModuleSettings.Settings.HaltImportOnDataError)
                        {
                            throw new Exception(string.Format("\"{0}\" är inget korrekt flyttal.", strval));
                        }
                    }
                }
                else
                {
                    // Any other column type gets the raw string, and DataRow converts it to the
                    // column type on assignment.
                    newdr[colName] = strval;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format("SetColValue({0}): {1}", colName, e.Message);
                LogController.Instance.ItemError(msg, e);
                // The bare throw rethrows the original exception after logging, so the caller's
                // message handler sees the original error.
                throw;
            }
        }

        /// <summary>
        /// Puts the cursor in the SQL editor as soon as the window is shown.
        /// </summary>
        private void MainGUI_Shown(object sender, EventArgs e)
        {
            try
            {
                this.ExpressionTB.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Imports a workbook or text file into the current result. A query must have run first,
        /// because its adapter is what writes the import back.
        /// </summary>
        private void importeraDataTillSqlresultatetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ResultBS.DataSource == null)
                {
                    MessageBox.Show("Det finns inga rader i resultatet vilket gör det lite onödigt att försöka importera data.", "Lönlöst", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The grid stays hidden until the finally block, which shows it again even when a
                // dialog is cancelled.
                this.ResultGridView.Hide();

                ImportDataParams import_params = new ImportDataParams();

                DialogResult res;
                res = this.OpenImportDataDialog.ShowDialog();

                if (res != DialogResult.OK)
                {
                    return;
                }

                import_params.FileName = this.OpenImportDataDialog.FileName;
                import_params.SheetName = string.Empty;
                // Data is read from cell A1 unless the options dialog changes it. The empty sheet
                // name is replaced when the workbook has several sheets.
                import_params.DataStartCell = "A1";

                using (LessAnnoyingForm dialog = new LessAnnoyingForm(import_params))
                {
                    var dialogres = dialog.ShowDialog();
                    if (DialogResult.OK != dialogres)
                    {
                        return;
                    }
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();
                // The query is run again before matching, so the import compares against fresh
                // database rows. If the parameter dialog is cancelled here, the method returns
                // silently and the import goes ahead against the previous result.
                this.ExecuteTheSQLExpression();
                var importresult = this.ImportDataIntoResult(import_params);

                string msg = string.Format(
                    "Importen är klar!\n\nTillagda: {0}\nUppdaterade: {1}\nPoster i filen: {2}\nTid: {3}",
                    importresult.RowsAdded.ToString(),
                    importresult.RowsUpdated.ToString(),
                    importresult.RowsInSource.ToString(),
                    importresult.Duration.ToString());

                MessageBox.Show(msg, "Detaljer om importen", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
                this.ResultGridView.Show();
            }
        }

        /// <summary>
        /// True when a result table exists and has rows. It casts directly, so any data source
        /// other than a DataTable throws.
        /// </summary>
        private bool SomeDataInResult()
        {
            return this.ResultBS.DataSource != null && ((DataTable)this.ResultBS.DataSource).Rows.Count > 0;
        }

        /// <summary>
        /// Deletes every row of the current result from the database after a yes/no question that
        /// shows the row count.
        /// </summary>
        private void raderaRadernaISqlresultatetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SomeDataInResult() == false)
                {
                    MessageBox.Show("Eftersom det inte finns några data att radera borde du fundera på varför du körde den här funktionen.", "Lönlöst", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var restable = this.ResultBS.DataSource as DataTable;

                DialogResult res;
                res = MessageBox.Show(
                    string.Format("Är du säker på att du vill radera de {0} raderna i resultatet?", restable.Rows.Count),
                    "Radera data",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (res == DialogResult.No)
                {
                    return;
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();

                // Delete only marks rows that came from the database, so they stay in the
                // collection during the loop. The adapter's Update then sends one delete per
                // marked row.
                foreach (DataRow dr in restable.Rows)
                {
                    dr.Delete();
                }

                this.dbadapter.Update(restable);
                SystemSounds.Asterisk.Play();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Copies one column into another on every result row, optionally clearing the source, then
        /// writes the whole table back.
        /// </summary>
        private void flyttaDataMellanFältToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SomeDataInResult() == false)
                {
                    MessageBox.Show(
                        "Ärligt talat så borde det vara självklart att det måste finnas data för att använda funktionen Flytta data...",
                        "Obegripligt",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    return;
                }

                var resultset = this.ResultBS.DataSource as DataTable;

                using (MoveFieldDataDialog dialog = new MoveFieldDataDialog())
                {
                    dialog.ExtractFieldsFromDataTable(resultset);
                    dialog.Icon = this.Icon;
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    Application.UseWaitCursor = true;
                    Application.DoEvents();

                    string sourcefield = dialog.SourceField;
                    string destfield = dialog.DestField;

                    foreach (DataRow row in resultset.Rows)
                    {
                        row[destfield] = row[sourcefield];
                        if (dialog.LeaveDataInSource == false)
                        {
                            // Clearing writes an empty string into string columns and DBNull into
                            // all other types.
                            row[sourcefield] = resultset.Columns[sourcefield].DataType == typeof(string) ? (object)string.Empty : DBNull.Value;
                        }
                    }

                    this.dbadapter.Update(resultset);
                }

                SystemSounds.Asterisk.Play();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Saves a pending row edit, then asks before closing if any expression is unsaved.
        /// Choosing Cancel keeps the form open. An error is shown but does not stop the form from
        /// closing.
        /// </summary>
        private void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.StoreLastDataRowInDb();
                this.ExpressionsBS.EndEdit();
                if (this.sqlexpressions.Where(w => w.Modified).Any())
                {
                    DialogResult res;
                    res = MessageBox.Show("Det finns sql-uttryck som inte sparats och om du inte sparar dem kanske du blir ledsen för att de försvinner. Är detta ok?", "Osparade sql-uttryck", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    e.Cancel = res == DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("FormClosing(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                MessageBox.Show(msg, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the result to a worksheet named Data in the chosen workbook. An existing file is
        /// opened rather than replaced, so its other sheets are kept and only the Data sheet is
        /// recreated.
        /// </summary>
        private void saveResultAsExcelSheetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ResultBS.DataSource == null)
                {
                    MessageBox.Show("Det vore bra om du först ser till att det finns något att exportera, eller hur?", "Ingen data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                DialogResult res;
                res = this.SaveResultDialog.ShowDialog();
                if (res != DialogResult.OK)
                {
                    return;
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();

                string filename = this.SaveResultDialog.FileName;

                using (ExcelPackage xlfile = new ExcelPackage(new FileInfo(filename)))
                {
                    string sheetname = "Data";
                    var sheet = xlfile.Workbook.Worksheets.Where(w => w.Name == sheetname).FirstOrDefault();
                    if (sheet != null)
                    {
                        xlfile.Workbook.Worksheets.Delete(sheet);
                    }

                    sheet = xlfile.Workbook.Worksheets.Add(sheetname);
                    // Writing starts at A1. The meaning of the last argument is defined by
                    // ExcelController.
                    ExcelController.SaveDataTableAsSheet(sheet, this.ResultBS.DataSource as DataTable, "A1", false);

                    xlfile.Save();
                }

                // Adds the path to the shared file history. The file is opened afterwards only
                // when the module setting asks for it.
                FileHistory.Add(filename);

                if (ModuleSettings.Settings.OpenExcelAfterExport)
                {
                    ShellHelper.ShellExec(this.SaveResultDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveResultAsExcelSheet(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                MessageBox.Show(msg, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Rebuilds the schema tree on request, with a wait cursor while it runs.
        /// </summary>
        private void RefreshDbTreeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                this.FillDbTreeWithUsefulInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Asks for a .sql file and loads it into a tab.
        /// </summary>
        private void openSqlExprToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.OpenSqlDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                this.OpenSqlExpression(this.OpenSqlDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds an untitled tab and makes it current. Moving the position raises CurrentChanged,
        /// which loads the new, empty text into the editor. The toolbar is then rebuilt to show the
        /// new button highlighted.
        /// </summary>
        private void CreateNewExpression()
        {
            SqlExprItem newitem = new SqlExprItem();
            this.exprnum++;
            newitem.FileName = string.Format("Untitled{0}.sql", this.exprnum);
            this.sqlexpressions.Add(newitem);
            int index = this.sqlexpressions.IndexOf(newitem);
            this.ExpressionsBS.Position = index;
            this.RefreshExpressionsVisualization();
        }

        private void OpenSqlExpression(string fileName)
        {
            // An empty current tab is reused. Otherwise the file opens in a new tab, so existing
            // text is never overwritten.
            if (!string.IsNullOrEmpty(this.CurrentExpression.Expression))
            {
                this.CreateNewExpression();
            }

            this.CurrentExpression.FileName = fileName;
            this.CurrentExpression.Expression = File.ReadAllText(this.CurrentExpression.FileName);
            // Only the current button is relabelled instead of rebuilding the whole toolbar, which
            // relies on currentbutton belonging to this tab.
            this.currentbutton.Text = this.CurrentExpression.Title;
            this.ExpressionsBS.ResetBindings(false);
            // Cleared after loading, and after the rebinding has set the editor text (which sets
            // Expression again), so a freshly opened file does not count as unsaved when the form
            // closes.
            this.CurrentExpression.Modified = false;
        }

        /// <summary>
        /// Writes the current expression to its file. It asks for a path when the file name has no
        /// existing directory or the file does not exist yet. An untitled name such as
        /// Untitled1.sql has no directory part, so the first save always shows the dialog.
        /// </summary>
        private void SaveCurrentSqlExpression()
        {
            if ((Directory.Exists(Path.GetDirectoryName(this.CurrentExpression.FileName)) == false) ||
                (File.Exists(this.CurrentExpression.FileName) == false))
            {
                if (this.SaveSqlDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                this.CurrentExpression.FileName = this.SaveSqlDialog.FileName;
            }

            this.ExpressionsBS.EndEdit();
            // The old file is deleted before the new text is written. Modified is then cleared,
            // and the toolbar is rebuilt so the tab title follows the new file name.
            if (File.Exists(this.CurrentExpression.FileName))
            {
                File.Delete(this.CurrentExpression.FileName);
            }

            File.WriteAllText(this.CurrentExpression.FileName, this.CurrentExpression.Expression);
            this.CurrentExpression.Modified = false;
            this.RefreshExpressionsVisualization();
        }

        /// <summary>
        /// Opens a new empty tab. Errors are shown in a message box.
        /// </summary>
        private void newSqlExprToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.CreateNewExpression();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the current tab. Errors, including write failures, are shown in a message box.
        /// </summary>
        private void saveSqlExprToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveCurrentSqlExpression();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Releases the controller and the last adapter when the window closes. Failures during
        /// disposal are ignored.
        /// </summary>
        private void MainGUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.admin != null)
            {
                try
                {
                    this.admin.Dispose();
                }
                catch
                {
                }
            }

            if (this.dbadapter != null)
            {
                try
                {
                    this.dbadapter.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Copies the selected tree node's text (a table name, a column name or a type line) to the
        /// clipboard. Nothing happens when no node is selected.
        /// </summary>
        private void addToExpressionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.DbTreeView.SelectedNode;
                if (node == null)
                {
                    return;
                }

                Clipboard.SetText(node.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies every column of a table as a comma-and-newline separated list of qualified,
        /// double-quoted names. For table artikel with columns artnr and namn, the text is
        /// artikel."artnr", then a newline, then artikel."namn".
        /// </summary>
        private void addAllFieldsToExprToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.DbTreeView.SelectedNode;
                // A selected column (level 1) is replaced by its table, and a table (level 0) is
                // used as it is. A type leaf has no children, so the list is empty, and the
                // clipboard call throws on the empty text; the error is shown.
                if (this.DbTreeView.SelectedNode.Level == 1)
                {
                    node = this.DbTreeView.SelectedNode.Parent;
                }

                List<string> fields = new List<string>();

                foreach (TreeNode field in node.Nodes)
                {
                    fields.Add(node.Text + "." + "\"" + field.Text + "\"");
                }

                Clipboard.SetText(string.Join(",\n", fields));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExpressionTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                (sender as TextBox).SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Switches the admin controller to the chosen connection and rebuilds the schema tree for
        /// it. A missing connection in the selected pair is reported as an error.
        /// </summary>
        private void ConnectionCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                KeyValuePair<string, DbConnectionModel> pair = (KeyValuePair<string, DbConnectionModel>)this.ConnectionCombo.SelectedItem;
                DbConnectionModel conn = pair.Value;
                if (conn == null)
                {
                    throw new Exception("Det går inte att byta anslutning eftersom det inte verkar finnas någon anslutning i listan.");
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();
                this.admin.SwitchConnection(conn);
                this.FillDbTreeWithUsefulInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel vid anslutning", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }

            // The sound plays after the finally block, so it plays even when switching failed.
            SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// Serves both text-export menu items. The sender decides the format, and anything other
        /// than the CSV item gets tab-separated output. An existing file at the chosen path is
        /// deleted before writing.
        /// </summary>
        private void saveResultAsCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ResultBS.DataSource == null)
                {
                    MessageBox.Show("Det vore bra om du först ser till att det finns något att exportera, eller hur?", "Ingen data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                DialogResult res;
                res = this.SaveCSVDialog.ShowDialog();
                if (res != DialogResult.OK)
                {
                    return;
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();

                string filename = this.SaveCSVDialog.FileName;
                FileInfo info = new FileInfo(filename);
                if (info.Exists)
                {
                    info.Delete();
                }

                var format = RegisterVASQLPad.SQLPad.Controllers.TextFormat.TabSeparated;
                if (sender == this.saveResultAsCSVToolStripMenuItem)
                {
                    format = RegisterVASQLPad.SQLPad.Controllers.TextFormat.CSV;
                }
                else if (sender == this.saveResultAsTabSeparatedToolStripMenuItem)
                {
                    format = RegisterVASQLPad.SQLPad.Controllers.TextFormat.TabSeparated;
                }

                DataController.Instance.ExportDataTableAsText(filename, this.ResultBS.DataSource as DataTable, format);
                FileHistory.Add(filename);

                if (ModuleSettings.Settings.OpenExcelAfterExport)
                {
                    ShellHelper.ShellExec(filename);
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveResultAsCSV(): {0}", ex.Message);
                LogController.Instance.ItemError(msg, ex);
                MessageBox.Show(msg, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Shows the settings the stock value report must be exported with, then passes the chosen
        /// report file to StockAdjustmentController. Cancelling either the message or the file
        /// dialog stops before anything runs.
        /// </summary>
        private void adjustStockFromRptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Text.StringBuilder sb = new StringBuilder("");
                sb.AppendLine("Det är dags att läsa ut en lagervärdeslista från Visma Administration. Det är viktigt att du kollar följande:");
                sb.AppendLine("");
                sb.AppendLine("- Skriv även artiklar med noll i beräknat lagervärde - ikryssad");
                sb.AppendLine("- Lagerplats - ej ikryssad");
                sb.AppendLine("- Pris/st - ikryssad");
                sb.AppendLine("- Frakt/st - ikryssad");
                sb.AppendLine("- Artikelbenämning - välj Artikelbenämning");
                sb.AppendLine("");
                sb.AppendLine("Under knappen Inställningar");
                sb.AppendLine("");
                sb.AppendLine("Filutskrift");
                sb.AppendLine("- Bredd, tecken - sätt till 180");
                sb.AppendLine("- TAB-separering - markerad");
                sb.AppendLine("");
                sb.AppendLine("Tryck på knappen Fil... se till att filformatet är Textfil och spara filen.");
                DialogResult res = MessageBox.Show(sb.ToString(), "Lagervärdeslista", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (DialogResult.OK != res)
                {
                    return;
                }

                res = this.OpenStockValueReportDialog.ShowDialog();
                if (res != DialogResult.OK)
                {
                    return;
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();

                StockAdjustmentController.Execute(this.OpenStockValueReportDialog.FileName);
                SystemSounds.Asterisk.Play();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        private void createVerificationCounterBookingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is chosen first, and the expected layout is confirmed afterwards:
                // headings in A1 to C1, data from A2. The question defaults to No.
                DialogResult res = this.OpenImportDataDialog.ShowDialog();
                if (res != DialogResult.OK)
                {
                    return;
                }

                System.Text.StringBuilder sb = new StringBuilder();
                sb.AppendLine("För att skapa motbokningar till verifikat så ska Excel-filen innehålla följande:");
                sb.AppendLine("");
                sb.AppendLine("A1 = Rubriken BokfAr");
                sb.AppendLine("B1 = Rubriken VerSerie");
                sb.AppendLine("C1 = Rubriken VerNr");
                sb.AppendLine("");
                sb.AppendLine("Data börjar alltså i cellen A2");
                sb.AppendLine("Samtliga rader måste innehålla värden i samtliga tre kolumner för att ändringsverifikat ska skapas korrekt.");
                sb.AppendLine("");
                sb.AppendLine("Är filen du valt strukturerad på det här sättet?");
                res = MessageBox.Show(sb.ToString(), "Bekräfta filens struktur", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                Application.UseWaitCursor = true;
                Application.DoEvents();
                VerificationController.CreateVerificationCounterBooking(this.OpenImportDataDialog.FileName);
                SystemSounds.Asterisk.Play();
                MessageBox.Show("Inläsning av Excel fil innehållande underlag för ändringsverifikationer har avslutats.", "Skapa ändringsverifikationer", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Bound to F6 in the designer, this moves keyboard focus from the editor to the result
        /// grid.
        /// </summary>
        private void focusResultGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.ResultGridView.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel - Fokusera resultatet", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Times a fixed sequence of calls and logs each duration in milliseconds: connecting,
        /// creating an inventory object, moving to the next record, saving a quantity of 4 to that
        /// record, and disposing the object. It uses its own controller, separate from this
        /// window's, and disconnects it in the finally block.
        /// </summary>
        private void performanceTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                Stopwatch sw = new Stopwatch();
                using (SqlPadAdminController admin = new SqlPadAdminController())
                {
                    try
                    {
                        sw.Start();
                        admin.ConnectToAdk();
                        sw.Stop();
                        LogController.Instance.ItemInfo(string.Format("Ansluta tog {0} millisekunder", sw.ElapsedMilliseconds));

                        sw.Restart();
                        sw.Restart();
                        using (Inventory inv = new Inventory())
                        {
                            sw.Stop();
                            LogController.Instance.ItemInfo(string.Format("Att skapa ett inventeringsobjekt tog {0} millisekunder", sw.ElapsedMilliseconds));

                            sw.Restart();
                            inv.AdkNavNext(true);
                            sw.Stop();
                            LogController.Instance.ItemInfo(string.Format("Att gå till nästa post tog {0} millisekunder", sw.ElapsedMilliseconds));

                            sw.Restart();
                            // This writes a quantity of 4 to the record reached by the navigation
                            // above, so the test changes data.
                            inv.Quantity = 4;
                            inv.UpdateRecord();
                            sw.Stop();
                            LogController.Instance.ItemInfo(string.Format("Att spara en inventeringspost tog {0} millisekunder", sw.ElapsedMilliseconds));
                            sw.Restart();
                        }

                        sw.Stop();
                        LogController.Instance.ItemInfo(string.Format("Att förstöra ett inventeringsobjekt tog {0} millisekunder", sw.ElapsedMilliseconds));

                        SystemSounds.Asterisk.Play();
                    }
                    finally
                    {
                        admin.DisconnectFromAdk();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        #endregion Private Methods
    }
}
