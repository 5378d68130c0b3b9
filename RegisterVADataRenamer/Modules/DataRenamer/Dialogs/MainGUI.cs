/*
 * Lets the user pick database columns, load a list of value translations from a file, and rewrite
 * those values in the chosen columns. The prepare and search menu items fill affectedtablecols
 * through admin.FindColumns, and FillTableTree shows the result as checked table and column nodes.
 * Loading reads RenameDataItem records through DataController into the bound list box. Executing
 * splits those records into ordered batches and passes them, with the checked column nodes, to
 * admin.ProcessTheseRenames. Execution expects translations to have been loaded first, since it
 * starts from renameitems.
 */
using RegisterVADataRenamer.Modules.DataRenamer.Controllers;
using RegisterVADataRenamer.Modules.DataRenamer.Models;
using BELNOLIO.Adk;
using BELNOLIOCommonClasses.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVADataRenamer.Modules.DataRenamer.Dialogs
{
    public partial class MainGUI : DockContent
    {
        /// <summary>
        /// Created in the constructor and disposed when the form closes; every schema lookup,
        /// column search and rename goes through it.
        /// </summary>
        DataRenamerAdminController admin;
        /// <summary>
        /// Columns gathered by the latest searches; FillTableTree rebuilds the tree from this list.
        /// The prepare items clear it first, while a free search may append to it.
        /// </summary>
        List<TableColInfoItem> affectedtablecols;
        /// <summary>
        /// Translations from the last loaded file; null until the user loads one.
        /// </summary>
        RenameDataItem[] renameitems;
        
        /// <summary>
        /// InitUI runs here and again on Load; an error here reaches whoever creates the form,
        /// while on Load it only shows in a message box.
        /// </summary>
        public MainGUI()
        {
            InitializeComponent();
            admin = new DataRenamerAdminController();
            affectedtablecols = new List<TableColInfoItem>();
            InitUI();
        }
        private void InitUI()
        {
            try
            {
                // Binds an empty array so the list box works before any file is loaded; loading a
                // file later replaces this DataSource.
                RenameItemsBS.DataSource = new RenameDataItem[] { };
                RenameItemsLB.DataSource = RenameItemsBS;
                // Both member names are looked up by string on RenameDataItem, so they must match
                // its property names.
                RenameItemsLB.DisplayMember = "TextInList";
                RenameItemsLB.ValueMember = "OriginalValue";
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only this prefixed message; the original
                // exception and its stack are kept only in the log entry.
                string msg = $"InitUI(): {ex.Message}";
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
        }
        private void MainGUI_Load(object sender, EventArgs e)
        {
            try
            {
                InitUI();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void MainGUI_Shown(object sender, EventArgs e)
        {
        }
        private void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        private void MainGUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Errors while disposing are swallowed so that closing the form is never interrupted.
            if (admin != null)
            {
                try { admin.Dispose(); } catch { }
            }
        }
        /// <summary>
        /// Rebuilds the tree from scratch: one parent per table name, in name order, with one
        /// checked child per column record under it. For example, records (orders, artnr), (orders,
        /// paketartnr) and (items, artnr) give "items" with artnr, then "orders" with artnr and
        /// paketartnr. Whether repeated records collapse depends on how TableColInfoItem defines
        /// equality.
        /// </summary>
        private void FillTableTree()
        {
            try
            {
                // EndUpdate sits in finally so the tree redraws even when building fails.
                TableColTreeView.BeginUpdate();
                TableColTreeView.Nodes.Clear();
                var res = affectedtablecols.OrderBy(x => x.TableName).GroupBy(x => x.TableName).Select(g => g).Distinct();
                foreach (var gr in res)
                {
                    var parent = TableColTreeView.Nodes.Add(gr.First().TableName);
                    // The parent is checked before it has children, so the AfterCheck handler has
                    // nothing to propagate yet; each child is therefore checked one by one below.
                    parent.Checked = true;
                    foreach (var record in gr.Distinct())
                    {
                        var no = parent.Nodes.Add(record.ColumnName);
                        // Execution reads this Tag back to learn which columns to rename.
                        no.Tag = record;
                        no.Checked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = $"FillTable(): {ex.Message}";
                LogController.Instance.ItemError(msg, ex);
                throw new Exception(msg);
            }
            finally
            {
                TableColTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Cancelling the dialog returns before the wait cursor is set; the return still passes
        /// through finally, which resets the cursor either way.
        /// </summary>
        private void findfieldsInDbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (var sfn = new SearchFieldNameDialog())
                {
                    if (sfn.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    Application.UseWaitCursor = true;
                    Application.DoEvents();

                    var fieldname = sfn.SearchFor;
                    // The dialog asks for a whole-name match, so a loose search is its inverse.
                    bool loose = !sfn.MatchWholeName;

                    var tableInfo = admin.GetTableAndColumnInfo();
                    var foundColumns = new List<TableColInfoItem>();
                    foundColumns.AddRange(admin.FindColumns(fieldname, loose, tableInfo));
                    // The prompt appears only when there are both earlier columns and new hits;
                    // otherwise the new hits are simply added to the list.
                    if (affectedtablecols.Count > 0 && foundColumns.Count > 0)
                    {
                        var answer = MessageBox.Show("Vill du ta bort befintliga fält som sökts fram?", "Ta bort befintliga fält", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (DialogResult.Yes == answer)
                        {
                            affectedtablecols.Clear();
                        }
                    }
                    affectedtablecols.AddRange(foundColumns);
                    FillTableTree();
                    SystemSounds.Asterisk.Play();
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
        /// <summary>
        /// Copies a node's checked state to its direct children. Setting a child's Checked raises
        /// this event again for that child, but column nodes have no children, so the cascade stops
        /// after one level.
        /// </summary>
        private void TableColTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = e.Node.Checked;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void loadRenameDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (OpenTranslationsDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                Application.UseWaitCursor = true;
                Application.DoEvents();

                // Replacing the binding source's DataSource refreshes the list box, which shows
                // each item's TextInList.
                renameitems = DataController.Instance.LoadRenameDataItems(OpenTranslationsDialog.FileName);
                RenameItemsBS.DataSource = renameitems;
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
        /// Values are renamed in batches because order matters. With 1→2 and 2→3, running 1→2 first
        /// turns the original 1 into 2, and 2→3 would then turn it into 3 as well.
        /// </summary>
        private void utförÖversättningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                LogController.Instance.ItemInfo("Förbereder lite saker");
                DataController.Instance.RenameDataItems = renameitems;

                // Sortera renameitems så siffror inte skrivs över av tidigare andra siffror.
                List<RenameDataItem[]> partsOfRDIs = new List<RenameDataItem[]>();
                // Each pass stores what SortToAvoidConflicts returns as one batch, then feeds
                // CircularReferences back in as the next input. The loop therefore ends only once
                // that property comes back empty.
                while (DataController.Instance.RenameDataItems.Any())
                {
                    var sortedItems = DataController.Instance.SortToAvoidConflicts(DataController.Instance.RenameDataItems);
                    partsOfRDIs.Add(sortedItems);
                    DataController.Instance.RenameDataItems = DataController.Instance.CircularReferences;
                }

                var tableandcolnames = new List<TableColInfoItem>();
                // Only checked column nodes count; a parent's own check box matters only through
                // the children it sets.
                foreach (TreeNode tnodetable in TableColTreeView.Nodes)
                {
                    foreach (TreeNode tnodecol in tnodetable.Nodes)
                    {
                        if (tnodecol.Checked)
                        {
                            // The Tag is the TableColInfoItem stored by FillTableTree.
                            tableandcolnames.Add(tnodecol.Tag as TableColInfoItem);
                        }
                    }
                }
                // The batches are passed in the order they were built, together with every checked
                // column.
                admin.ProcessTheseRenames(tableandcolnames.ToArray(), partsOfRDIs);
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
        /// Replaces the column list with every exact match for artnr and for paketartnr, searched
        /// against a single schema snapshot.
        /// </summary>
        private void prepareArtNoRenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                affectedtablecols.Clear();
                // artnr
                var fieldname = "artnr";
                // Exact name matching keeps columns that only contain the name from being
                // included.
                bool loose = false;
                var tableInfo = admin.GetTableAndColumnInfo();
                var foundColumns = new List<TableColInfoItem>();
                foundColumns.AddRange(admin.FindColumns(fieldname, loose, tableInfo));
                affectedtablecols.AddRange(foundColumns);
                // paketartnr
                fieldname = "paketartnr";
                foundColumns.AddRange(admin.FindColumns(fieldname, loose, tableInfo));
                affectedtablecols.AddRange(foundColumns);

                FillTableTree();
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
        /// Replaces the column list with every exact match for kundnr.
        /// </summary>
        private void prepareCustomerNumberRenamingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                affectedtablecols.Clear();
                // kundnr
                var fieldname = "kundnr";
                bool loose = false;
                var tableInfo = admin.GetTableAndColumnInfo();
                var foundColumns = new List<TableColInfoItem>();
                foundColumns.AddRange(admin.FindColumns(fieldname, loose, tableInfo));
                affectedtablecols.AddRange(foundColumns);
                FillTableTree();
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
        /// Replaces the column list with every exact match for levnr.
        /// </summary>
        private void prepareSupplierRenamingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();
                affectedtablecols.Clear();
                // levnr
                var fieldname = "levnr";
                bool loose = false;
                var tableInfo = admin.GetTableAndColumnInfo();
                var foundColumns = new List<TableColInfoItem>();
                foundColumns.AddRange(admin.FindColumns(fieldname, loose, tableInfo));
                affectedtablecols.AddRange(foundColumns);
                FillTableTree();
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
        /// Reads each table in full, asks DataController for every place the value occurs, and
        /// appends the returned lines to the information box.
        /// </summary>
        private void searchForValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                Application.DoEvents();

                MessageBox.Show("Här ska vi lägga till så man kan mata in ett värde.", "Inte färdigt", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                string val = "4020";
                var listOfTables = admin.GetAllTables();
                foreach (var table in listOfTables)
                {
                    LogController.Instance.ItemInfo($"Letar i {table}");
                    // Pumps messages between tables so the log and text box can repaint during a
                    // long scan.
                    Application.DoEvents();
                    var wholetable = AdminController.ExecSqlAndReturnTable($"select * from {table}", (OleDbParameter[])null);
                    var vals = DataController.Instance.FindValueinDataTable(wholetable, val, table);
                    if (vals.Any())
                    {
                        foreach (var v in vals)
                        {
                            InfoTB.Text += v + "\n";
                        }
                        Application.DoEvents();
                    }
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
    }
}
