/*
 * Event handlers for the main form's stock, manual delivery, purchase price and discount tabs,
 * plus search and expansion in the results tree. Each import, export or clear-stock handler sets a
 * wait cursor, suspends layout and disables its button, then awaits an ApplicationController call.
 * Import and clear-stock handlers replace the single root of resTree with the returned model's
 * tree, store the model in resTree.Tag, switch to the results tab and add a history entry. Export
 * handlers instead record a history entry and may open the written file. Cursor, layout and button
 * resets are queued with BeginInvoke from finally blocks, so they run after the handler returns,
 * even after an early return.
 */
using RegisterVACommon;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RegisterVAExcelPad.Attributes;
using System.Security.Cryptography;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using RegisterVACommon.Controllers;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Dialogs;
using ApplicationController = RegisterVAExcelPad.Controllers.ApplicationController;

namespace RegisterVAExcelPad
{
    public partial class MainGUI : DockContent
    {
        /// <summary>
        /// Imports a manual outgoing delivery file dated by manualDeliveryOutDateTimePicker. The
        /// inner try handles controller failures by showing a message and recording a failed
        /// history entry. The outer try handles everything before it, including the missing-path
        /// exception, by logging and showing a general message.
        /// </summary>
        private async void btnImportManDelOut_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled before DoEvents pumps pending messages, so a click
                // handled there or during the await reaches a disabled button and cannot start a
                // second import.
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnImportManDelOut.Enabled = false;
                Application.DoEvents();

                if (String.IsNullOrEmpty(tbManualDelOutPath.Text))
                {
                    // With an empty path box the user is asked for a file. When SetImportPath
                    // returns false the handler returns, and the outer finally still restores the
                    // form.
                    if (!SetImportPath(E.Modules.MANUAL_DELIVERY_OUT, tbManualDelOutPath))
                        return;
                }

                // SetImportPath may return true yet leave the box empty. The thrown exception goes
                // to the outer catch, so that case is logged but adds no history entry.
                if (String.IsNullOrEmpty(tbManualDelOutPath.Text))
                    throw new Exception("Ingen sökväg till fil satt");

                try
                {
                    // The await resumes on the UI context, so the tree and tab changes after it
                    // run on the UI thread.
                    var model = await ApplicationController.ImportManualDeliveryOut(tbManualDelOutPath.Text,manualDeliveryOutDateTimePicker.Value);

                    // Clearing first keeps exactly one root node, which ExpandErrors and the
                    // search timer read as Nodes[0].
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(model.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);

                    manouthist.Add(new ManOutHistory(true, tbManualDelOutPath.Text));

                    // The model is kept on the tree's Tag so other code can reach the last result
                    // that was shown.
                    resTree.Tag = model;
                }
                catch
                {
                    MessageBox.Show("Kunde inte importera manuell utleverans");
                    // The exception itself is discarded; only a failed entry with the path is
                    // recorded.
                    manouthist.Add(new ManOutHistory(false, tbManualDelOutPath.Text));
                }
                finally
                {
                    try
                    {
                        // Queues the reset of cursor, button and layout to run after the handler.
                        // A failure to queue it is only logged at debug level.
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            btnImportManDelOut.Enabled = true;
                            this.ResumeLayout();
                        }));

                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug("Unable to get back from import", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte importera manuella utleveranser", ex);
                MessageBox.Show("Kunde inte importera, se loggen för mer information");
            }
            finally
            {
                // The outer finally also runs after the early return. It empties the path box, so
                // the next click asks for a file again.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        btnImportManDelOut.Enabled = true;
                        tbManualDelOutPath.Text = String.Empty;

                    }
                    catch { }
                }));
            }

        }
        /// <summary>
        /// Same flow as the outgoing delivery import, but for incoming deliveries. It uses the
        /// MANUAL_DELIVERY_IN module, manualDeliveryInDateTimePicker and the maninhist history
        /// list.
        /// </summary>
        private async void btnImportManDelIn_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnImportManDelIn.Enabled = false;
                Application.DoEvents();

                if (String.IsNullOrEmpty(tbManualDelInPath.Text))
                {
                    if (!SetImportPath(E.Modules.MANUAL_DELIVERY_IN, tbManualDelInPath))
                        return;
                }

                // A true result from SetImportPath with an empty box leads to the outer catch: the
                // error is logged and no history entry is added.
                if (String.IsNullOrEmpty(tbManualDelInPath.Text))
                    throw new Exception("Ingen sökväg till fil satt");

                try
                {
                    var model = await ApplicationController.ImportManualDeliveryIn(tbManualDelInPath.Text,manualDeliveryInDateTimePicker.Value);

                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(model.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // The success entry is recorded before the model is stored on the tree's Tag.
                    maninhist.Add(new ManInHistory(true, tbManualDelInPath.Text));
                    resTree.Tag = model;
                }
                catch
                {
                    MessageBox.Show("Kunde inte importera manuell inleverans");
                    // A controller failure records a failed entry with the path; the exception is
                    // not shown.
                    maninhist.Add(new ManInHistory(false, tbManualDelInPath.Text));
                }
                finally
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            btnImportManDelIn.Enabled = true;
                            this.ResumeLayout();
                        }));

                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug("Unable to get back from import", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte importera manuella inleveranser", ex);
                MessageBox.Show("Kunde inte importera, se loggen för mer information");
            }
            finally
            {
                // Empties the path box, so a following click prompts for a file again.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        btnImportManDelIn.Enabled = true;
                        tbManualDelInPath.Text = String.Empty;

                    }
                    catch { }
                }));
            }
        }

        /// <summary>
        /// Resets the stock as of the date in dtClearStock after a confirmation. Unlike the import
        /// handlers, a failure shows the exception's message to the user.
        /// </summary>
        private async void btnClearStock_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnClearStock.Enabled = false;
                Application.DoEvents();

                

                try
                {
                    // Button2 makes No the default, so pressing Enter does not clear the stock.
                    // Only Yes and No are offered, so every answer other than No continues.
                    switch (MessageBox.Show("Vill du nollställa lagret? Har du satt datum?", "Är du säker?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                    {
                        case DialogResult.No:
                            // Returning here still runs both finally blocks, which queue the
                            // cursor and button resets.
                            return;
                    }
                    // The date is passed as the picker's full DateTime value.
                    var model = await ApplicationController.ClearStock(dtClearStock.Value);

                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(model.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);


                    // The clear-stock history entry holds only a success flag and no path.
                    clearstockhist.Add(new ClearStockHistory(true));
                    resTree.Tag = model;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Kunde inte nollställa lagret:" + ex.Message);
                    // A failed attempt is recorded as well, so the history shows every confirmed
                    // try.
                    clearstockhist.Add(new ClearStockHistory(false));
                }
                finally
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            btnImportManDelIn.Enabled = true;
                            this.ResumeLayout();
                        }));

                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug("Unable to get back from import", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte importera manuella inleveranser", ex);
                MessageBox.Show("Kunde inte importera, se loggen för mer information");
            }
            finally
            {
                // The outer callback queues the inner one, so this reset runs on a later pass of
                // the message loop than the inner finally's reset.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.ResumeLayout();
                            this.Cursor = Cursors.Default;
                            btnClearStock.Enabled = true;
                        }));

                    }
                    catch { }
                }));
            }
        }

        /// <summary>
        /// Opens the example file for the module whose E.Modules value equals lastidx. The file
        /// name comes from that value's ModuleAttribute and is resolved against the example files
        /// folder.
        /// </summary>
        private void BtnOpenExample_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the attribute lookup or the dialog lands in the outer catch
                // with a generic message.
                var attr = AttributeHelper.GetAttribute<ModuleAttribute>((E.Modules)lastidx);
                if (!attr.HasExample)
                {
                    MessageBox.Show("Det finns ingen exempelfil för modulen");
                    return;
                }
                var file = String.Empty;
                // With two or more example files the user picks one in a dialog. Cancelling
                // returns without opening anything.
                if (attr.ExampleFiles.Length > 1)
                {
                    using (var d = new SelectExampleFilesDialog())
                    {

                        d.DataSource = attr.ExampleFiles;
                        if (DialogResult.OK != d.ShowDialog())
                            return;
                        file = d.FileName;
                    }


                }
                else
                    file = attr.ExampleFiles.FirstOrDefault();
                // This check catches both a dialog that returns no name and a module with no
                // listed files.
                if (String.IsNullOrEmpty(file))
                {
                    MessageBox.Show("Kunde inte hitta exempelfil");
                    return;
                }


                var path = Path.Combine(AppFilesHelper.GetExampleFilesFolder(), file);
                try
                {
                    // Opening is left to the shell. A failure here gets its own message, separate
                    // from the outer one.
                    ShellHelper.ShellExec(path);
                }
                catch
                {
                    MessageBox.Show("Kunde inte öppna fil");
                }
            }
            catch
            {
                MessageBox.Show("Kunde inte visa exempelfil");
            }
        }

        private void btnExpandErrors_Click(object sender, EventArgs e)
        {
            ExpandErrors();
        }

        /// <summary>
        /// Starts at the single root node that the handlers add to resTree.
        /// </summary>
        void ExpandErrors()
        {
            ExpandInteresting(resTree.Nodes[0]);
        }
        /// <summary>
        /// Expands the path to every node tagged as an error, warning or validation message. It
        /// returns true when this node or a descendant matched. A node whose Tag parses as an int
        /// is treated as a message: it is expanded if the type matches, and its children are not
        /// visited. A non-numeric Tag returns false and hides its subtree from the search. Untagged
        /// nodes recurse. Example: an untagged root, an untagged group and a leaf tagged ERROR. The
        /// leaf returns true, so the group expands the leaf and then itself, and the root does the
        /// same.
        /// </summary>
        bool ExpandInteresting(TreeNode treeNode)
        {
            if (treeNode == null)
                return false;
            if (treeNode.Tag != null)
            {
                int idx = 0;
                if (!Int32.TryParse(treeNode.Tag.ToString(), out idx))
                    return false;
                switch (idx)
                {
                    case (int)E.MessageType.ERROR:
                    case (int)E.MessageType.WARNING:
                    case (int)E.MessageType.VALIDATION:
                        treeNode.Expand();
                        return true;
                    default:
                        return false;
                }
            }
            bool result = false;
            // The loop does not stop at the first match, so every matching branch is expanded, not
            // only the first.
            foreach (TreeNode tn in treeNode.Nodes)
            {
                if (ExpandInteresting(tn))
                {
                    tn.Expand();
                    result = true;
                }

            }
            if (result)
                treeNode.Expand();
            return result;
        }

        /// <summary>
        /// Only fills the path box; the import runs on a separate button.
        /// </summary>
        private void btnSelectImportPurchasePrices_Click(object sender, EventArgs e)
        {
            SetImportPath(E.Modules.IMPORT_PURCHASE_PRICES, tbImportPurchasePrices);
        }

        /// <summary>
        /// Exports purchase prices to a file chosen in saveFileDialog. The export is filtered by
        /// the register selected in cbExportPurchasePricesCond and the search value in the text
        /// box. A register value of 0 means no register was chosen.
        /// </summary>
        private async void btnExportPurchasePrices_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnExportPurchasePrices.Enabled = false;
                var model                                   = (RegisterVACommon.E.ExcelPadPurchasePricesSearchRegistry)cbExportPurchasePricesCond.SelectedValue;
                var cond                                    = this.tbExportPurchasePricesSearchCond.Text;

                // Each warning can be cancelled. With register 0 and a search value, both this
                // prompt and the export-all prompt below are shown; with register 0 and no value,
                // only the export-all prompt appears.
                if (model != 0 && string.IsNullOrEmpty(cond) && MessageBox.Show("Du har angivit ett register men inget sökvärde", "Fortsätta?", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;
                if (model == 0 && !string.IsNullOrEmpty(cond) && MessageBox.Show("Du har angivit ett sökvärde men inget register", "Fortsätta?", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;
                if (model == 0 && MessageBox.Show("Att exportera alla inköpspriser kan ta lång tid, fortsätta?", "Fortsätta?", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;

                // The default export folder is used only if it exists; otherwise the dialog keeps
                // its own initial directory.
                if (Directory.Exists(Globals.Instance.Settings.PurchasePricesDefaultPathExport))
                {
                    saveFileDialog.InitialDirectory = Globals.Instance.Settings.PurchasePricesDefaultPathExport;
                }

                var res = saveFileDialog.ShowDialog();
                if (DialogResult.OK != res)
                    return;
                var path = saveFileDialog.FileName;
                try
                {
                    // A DataException from the export gets a message about missing data. Any other
                    // exception gets a general message. Both cases record a failed entry for the
                    // path.
                    await ApplicationController.ExportPurchasePrices(path, cond, model);

                    // The success entry is added before Excel is opened. An error from
                    // ShellExec then also adds a failure entry for the same path.
                    purchasepricesexporthist.Add(new ExportPurchasePricesHistory(true, path));

                    // The open-after-export setting is cast to the mode enum. Always opens the
                    // file, Ask asks first, and any other value leaves it closed.
                    switch ((RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.PurchasePricesExportOpenExcel)
                    {
                        case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Always:
                            ShellHelper.ShellExec(path);
                            break;
                        case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Ask:

                            var askres = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                            if (DialogResult.Yes == askres)
                            {
                                ShellHelper.ShellExec(path);
                            }
                            break;
                    }
                }
                catch (DataException ex)
                {
                    LogController.Instance.ItemError("Kunde inte ", ex);
                    MessageBox.Show("Kunde inte exportera inköpspriser till fil, ingen data");
                    purchasepricesexporthist.Add(new ExportPurchasePricesHistory(false, path));
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportar inköpspriser", ex);
                    MessageBox.Show("Kunde inte exportera inköpspriser till fil");
                    purchasepricesexporthist.Add(new ExportPurchasePricesHistory(false, path));
                }
                finally
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            btnExportPurchasePrices.Enabled = true;
                            this.ResumeLayout();
                        }));

                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug("Unable to get back from export", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte exportera", ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                // No text box is cleared here, because the path comes from the save dialog each
                // time.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        btnExportPurchasePrices.Enabled = true;
                    }
                    catch { }
                }));
            }
        }

        /// <summary>
        /// Only chooses the article import file.
        /// </summary>
        private void btnImportArticlesSelectFile_Click(object sender, EventArgs e)
        {
            SetImportPath(E.Modules.IMPORT_ARTICLES, tbImportArticlesPath);
        }

        /// <summary>
        /// Imports purchase prices. When PurchasePricesSelectSheetOnImport is set, the user chooses the sheet;
        /// otherwise the controller picks it.
        /// </summary>
        private async void btnImportPurchasePrices_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnImportPurchasePrices.Enabled = false;
                Application.DoEvents();

                // Unlike the manual delivery handlers, there is no second empty-path check. An
                // empty box left by SetImportPath reaches the controller calls below.
                if (string.IsNullOrEmpty(tbImportPurchasePrices.Text))
                {
                    if (!SetImportPath(E.Modules.IMPORT_PURCHASE_PRICES, tbImportPurchasePrices))
                        return;
                }

                SaveToVismaResultsModel result = null;

                // The sheet names are read whether or not the sheet dialog is shown.
                var sheets = ApplicationController.GetExcelSheets(tbImportPurchasePrices.Text);
                if (Globals.Instance.Settings.PurchasePricesSelectSheetOnImport)
                {

                    var selectsheetform = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheets,
                        Path = tbImportPurchasePrices.Text
                    };
                    var sheetres = selectsheetform.ShowDialog();
                    // Cancelling the sheet dialog leaves the result null, so nothing is shown and
                    // no history entry is added.
                    if (DialogResult.OK == sheetres)
                    {

                        var sheet = selectsheetform.Sheet;

                        // An OK with no sheet selected returns here. The finally still clears the
                        // path box and re-enables the button.
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }

                        result = await ApplicationController.ImportPurchasePrices(tbImportPurchasePrices.Text, sheet);

                    }
                }
                else
                {
                    result = await ApplicationController.ImportPurchasePrices(tbImportPurchasePrices.Text);

                }
                // A null result, from a cancelled dialog, skips the tree update and the history
                // entry.
                if (result != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(result.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // The history entry keeps the whole result model, which the history grid can
                    // later show again.
                    purchasepricesimporthist.Add(new ImportPurchasePricesHistory(result,tbImportPurchasePrices.Text));
                    resTree.Tag = result;
                }


            }
            catch
            {
                MessageBox.Show("Kunde inte importera inköpspriser");
                purchasepricesimporthist.Add(new ImportPurchasePricesHistory(null, tbImportPurchasePrices.Text));

            }
            finally
            {
                // This handler has a single finally. It also clears the path box, so every
                // attempt, even a cancelled one, leaves the box empty.
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.Cursor = Cursors.Default;
                        tbImportPurchasePrices.Text = string.Empty;
                        btnImportPurchasePrices.Enabled = true;
                        this.ResumeLayout();
                    }));

                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug("Unable to get back from import", ex);
                }
            }
        }

        /// <summary>
        /// Re-shows the stored import result when a button cell in the history grid is clicked. A
        /// header click gives row index -1, so the Rows indexer throws and the empty catch ignores
        /// it.
        /// </summary>
        private void dgImportPurchasePricesHist_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var cell = dgImportPurchasePricesHist.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // The bound item is cast before the cell type is checked, so a click on any cell
                // of a row needs an ImportPurchasePricesHistory item.
                var item = (ImportPurchasePricesHistory)dgImportPurchasePricesHist.Rows[e.RowIndex].DataBoundItem;
                if (cell is DataGridViewButtonCell)
                {
                    ShowResultsFor(item);
                }
            }
            catch { }
        }

        private void tabControlModules_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs once typing in tbresearch has paused, since TextChanged restarts the timer. It
        /// collapses the root, finds nodes whose text contains the search value and expands the
        /// path to each. The box is disabled during the search and re-enabled in finally. An empty
        /// tree makes Nodes[0] throw, and the exception is swallowed.
        /// </summary>
        private void Timersearch_Tick(object sender, EventArgs e)
        {
            try
            {
                tbresearch.Enabled = false;
                // Stopping the timer keeps one pause from starting repeated searches.
                this.timersearch.Stop();
                resTree.Nodes[0].Collapse();
                
                // An empty search value is contained in every string, so every node below the root
                // matches and the whole tree opens.
                var nodes = RecursiveFind(resTree.Nodes[0], tbresearch.Text);
                this.Expand(nodes);
            }
            catch { }
            finally
            {
                tbresearch.Enabled = true;

            }
        }

        /// <summary>
        /// Each match is opened along with every ancestor up to the root.
        /// </summary>
        private void Expand(TreeNode[] treeNode)
        {
            foreach (var item in treeNode)
            {
                ExpandRecursive(item);
            }
        }

        /// <summary>
        /// Expands the node and then walks up through Parent until it reaches null past the root.
        /// Expanding the match itself also shows its own children.
        /// </summary>
        private void ExpandRecursive(TreeNode item)
        {
            if (item == null)
                return;

            item.Expand();

            ExpandRecursive(item.Parent);
        }

        /// <summary>
        /// Returns the descendants whose ToString contains the search value, comparing upper-cased
        /// strings so case is ignored. The node passed in is returned only when it is a leaf that
        /// matches; a root with children is never returned itself. Example: root R has leaf A "abc"
        /// and node B with leaves "xabc" and "y". Searching "ab" adds A, skips B, then recurses
        /// into B and adds "xabc", giving [A, xabc].
        /// </summary>
        private TreeNode[] RecursiveFind(TreeNode treeNode, string searchval)
        {
            if (treeNode == null || treeNode.Nodes == null)
                return new TreeNode[0];

            if (treeNode.Nodes.Count == 0 && treeNode.ToString().ToUpper().Contains(searchval.ToUpper()))
                return new TreeNode[] { treeNode };

            List<TreeNode> treenodes = new List<TreeNode>();
            foreach (TreeNode child in treeNode.Nodes)
            {

                if (child.ToString().ToUpper().Contains(searchval.ToUpper()))
                    treenodes.Add(child);


                // Only children that have children are recursed into. A matching leaf is added
                // once, by the check above, and not again by the recursion.
                if (child.Nodes != null && child.Nodes.Count > 0)
                {
                    treenodes.AddRange(RecursiveFind(child, searchval));
                }
            }
            return treenodes.ToArray();
        }

        /// <summary>
        /// Stop then Start restarts the interval on every keystroke, so the tick fires only after
        /// the interval passes with no typing.
        /// </summary>
        private void tbresearch_TextChanged(object sender, EventArgs e)
        {
            timersearch.Stop();
            timersearch.Start();
        }

        /// <summary>
        /// Exports discount agreements to a file chosen in saveFileDialog. The dialog is prepared
        /// by SetExportPath with the price list export folder setting. Cancelling skips the export,
        /// and the outer finally restores the form.
        /// </summary>
        private async void btnExportDiscount_Click(object sender, EventArgs e)
        {

            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                btnExportArticles.Enabled = false;

                SetExportPath(RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport);


                var res = saveFileDialog.ShowDialog();
                if (DialogResult.OK == res)
                {
                    var path = saveFileDialog.FileName;
                    try
                    {
                        // DoEvents runs before btnExportDiscount is disabled, so clicks still
                        // queued here are processed while it is enabled.
                        Application.DoEvents();
                        this.SuspendLayout();
                        this.Cursor = Cursors.WaitCursor;
                        btnExportDiscount.Enabled = false;
                        // As with purchase prices, a DataException is reported as missing data and
                        // other exceptions as a general failure. Both add a failed entry for the
                        // path.
                        await ApplicationController.ExportDiscountAgreements(path);

                        // The success entry is added before any attempt to open the file. A
                        // ShellExec error then lands in the catches below and adds a failed entry
                        // for the same path.
                        discountexporthist.Add(new DiscountExportHistory(true, path));

                        // Opening follows the DiscountExportOpenExcel setting with the same modes
                        // as the purchase price export.
                        switch ((RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.DiscountExportOpenExcel)
                        {
                            case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Always:
                                ShellHelper.ShellExec(path);
                                break;
                            case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Ask:

                                var askres = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                                if (DialogResult.Yes == askres)
                                {
                                    ShellHelper.ShellExec(path);
                                }
                                break;
                        }

                    }
                    catch (DataException ex)
                    {
                        LogController.Instance.ItemError("Kunde inte exportera artiklar till fil, ingen data att exportera", ex);
                        MessageBox.Show("Kunde inte exportera artiklar till fil, ingen data att exportera");
                        discountexporthist.Add(new DiscountExportHistory(false, path));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte exportera artiklar till fil", ex);
                        MessageBox.Show("Kunde inte exportera artiklar till fil");
                        discountexporthist.Add(new DiscountExportHistory(false, path));
                    }
                    finally
                    {
                        try
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                this.Cursor = Cursors.Default;
                                btnExportDiscount.Enabled = true;
                                this.ResumeLayout();
                            }));

                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemDebug("Unable to get back from export", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte exportera", ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        btnExportArticles.Enabled = true;
                    }));
                }
                catch { }
            }
        }

        /// <summary>
        /// Imports discount agreements from the file in tbImportDiscount. It disables whichever
        /// control raised the event and re-enables that same control in finally, rather than a
        /// named button. A failure shows the exception message and adds no history entry.
        /// </summary>
        private async void btnImportDiscount_Click(object sender, EventArgs e)
        {

            try
            {

                Application.DoEvents();
                this.SuspendLayout();
                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                this.Cursor = Cursors.WaitCursor;

                if (string.IsNullOrEmpty(tbImportDiscount.Text))
                {
                    // Returning when no file is chosen still runs the finally, which re-enables
                    // the sender.
                    if (!SetImportPath(E.Modules.IMPORT_DISCOUNT_AGREEMENTS, tbImportDiscount))
                        return;
                }

                SaveToVismaResultsModel result = null;

                var sheets = ApplicationController.GetExcelSheets(tbImportDiscount.Text);
                // Uses its own setting, separate from the purchase price import's
                // PurchasePricesSelectSheetOnImport.
                if (Globals.Instance.Settings.DiscountSelectSheetOnImport)
                {

                    var selectsheetform = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheets,
                        Path = tbImportDiscount.Text
                    };
                    var sheetres = selectsheetform.ShowDialog();
                    // Cancelling the sheet dialog leaves the result null, so the tree and history
                    // are not updated.
                    if (DialogResult.OK == sheetres)
                    {

                        var sheet = selectsheetform.Sheet;

                        // An OK with no sheet selected stops here with a message.
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }

                        result = await ApplicationController.ImportDiscountAgreements(tbImportDiscount.Text,sheet);

                    }
                }
                else
                {
                    result = await ApplicationController.ImportDiscountAgreements(tbImportDiscount.Text);

                }
                if (result != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(result.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // Only successful calls, those returning a non-null result, are recorded in
                    // discountimporthist.
                    discountimporthist.Add(new DiscountImportHistory(result,tbImportDiscount.Text));
                    resTree.Tag = result;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Kunde inte importera artiklar från fil: {0:s}", ex.Message));
            }
            finally
            {

                // The single finally resets the cursor and layout, empties the path box and
                // re-enables the sender.
                this.BeginInvoke(new System.Action(() =>
                {
                    try
                    {

                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        this.ResumeLayout();
                        tbImportDiscount.Text = String.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch { }
                }));
            }
        }

        /// <summary>
        /// Only fills the price list path box, using the IMPORT_SALES_PRICES module for the file
        /// dialog.
        /// </summary>
        private void btnImportPricelistsSelectFile_Click(object sender, EventArgs e)
        {
            SetImportPath(E.Modules.IMPORT_SALES_PRICES, tbImportPricelistsPath);
        }
    }
}
