/*
 * Runs the main window's price-list and invoice import buttons, the right-click menu shared by the
 * history grids, the Excel export of the result tree, and the customer, supplier and contact
 * exports. An import reads its path from a textbox, or asks for one when the box is empty, and can
 * let the user pick sheets. It then awaits ApplicationController, shows the result tree, keeps the
 * combined result in resTree.Tag and adds a history row. The history menu finds the grid it was
 * opened over and reads a path-like property from the selected row by reflection. It can then open
 * that file or its folder, or fill in an import tab and click its button to import the file again.
 * Each long operation disables its button and shows a wait cursor, then queues the reset through
 * BeginInvoke in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using WeifenLuo.WinFormsUI.Docking;

namespace RegisterVAExcelPad
{
    public partial class MainGUI : DockContent
    {
        /// <summary>
        /// Imports price lists from the file in tbImportPricelistsPath, either one sheet per
        /// selected sheet or a single call, and shows all results under one tree.
        /// </summary>
        private async void btnImportPricelists_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled before any await, so a second click, including one raised
                // through PerformClick from the history menu, is ignored while the import runs.
                // DoEvents lets the wait cursor and disabled state paint first.
                SuspendLayout();
                Cursor = Cursors.WaitCursor;
                btnImportPricelists.Enabled = false;
                Application.DoEvents();

                // With an empty path the user is asked for a file, and a false result from
                // SetImportPath means no import. The return still passes through the finally
                // block, which restores the cursor and button and clears the textbox.
                if (string.IsNullOrEmpty(this.tbImportPricelistsPath.Text) && !SetImportPath(E.Modules.IMPORT_SALES_PRICES, this.tbImportPricelistsPath)) return;

                List<SaveToVismaResultsModel> res = new List<SaveToVismaResultsModel>();

                // The sheet list is only used as the data source of the selection dialog.
                var ss = ApplicationController.GetExcelSheets(this.tbImportPricelistsPath.Text);
                
                if (Globals.Instance.Settings.PricelistImportSelectSheet)
                {
                    var ssf = new SelectExcelSheetDialog(true) { StartPosition = FormStartPosition.CenterScreen, DataSource = ss, Path = this.tbImportPricelistsPath.Text };
                    // If the dialog is cancelled, res stays empty, so the block below is skipped
                    // and the previous result tree stays on screen.
                    if (DialogResult.OK == ssf.ShowDialog())
                    {
                        // This dialog is read through its Sheets collection, so pressing OK with
                        // nothing selected ends the import here.
                        if (!ssf.Sheets.Any())
                        {
                            MessageBox.Show("Minst ett blad måste väljas");
                            return;
                        }
                        // Sheets are imported one after another: each import is awaited before the
                        // next starts, and results keep the order of ssf.Sheets.
                        foreach (var sheet in ssf.Sheets)
                        {
                            res.Add(await ApplicationController.ImportPricelists(this.tbImportPricelistsPath.Text,
                                sheet));
                        }
                    }
                }
                else
                {
                    // Without sheet selection the controller is called with the path only, and the
                    // choice of sheet is left to it.
                    res.Add(await ApplicationController.ImportPricelists(this.tbImportPricelistsPath.Text));
                }

                if (res.Any())
                {
                    resTree.Nodes.Clear();
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
                    // The combined model gets a header item per result, carrying the result's tree
                    // text, followed by that result's own items. For example, two sheets with 3
                    // and 5 items give 1 + 3 + 1 + 5 = 10 items.
                    SaveToVismaResultsModel items = new SaveToVismaResultsModel();

                    foreach (var resElement in res)
                    {
                        resTree.Nodes.Add(resElement.AsTree);
                        // One history row is added per sheet result, each with the same file path.
                        pricelistimportthist.Add(new PricelistImportHistory(resElement, tbImportPricelistsPath.Text));

                        items.Items.Add(new SaveToVismaResultsModelItem(resElement.AsTree.Text,
                            E.MessageType.ACTION, 
                            RegisterVACommon.E.ExcelPadRegistrys.SingleText,
                            string.Empty,
                            string.Empty));
                        items.Items.AddRange(resElement.Items);
                    }

                    // btnExportExcel reads this Tag, so the combined items, headers included, are
                    // what a later Excel export writes.
                    resTree.Tag = items;
                }
            }
            catch
            {
                // Any exception from the dialog or the import ends up here. The user sees a
                // message and the exception is not logged.
                var res = MessageBox.Show("Kunde inte importera prislistor");
                purchasepricesimporthist.Add(new ImportPurchasePricesHistory(null, tbImportPricelistsPath.Text));
            }
            finally
            {
                try
                {
                    // The reset is queued to the window's message loop. BeginInvoke throws if the
                    // window handle no longer exists, so that case is only logged. Clearing the
                    // path means the next click asks for a file again.
                    BeginInvoke(new Action(() =>
                    {
                        Cursor = Cursors.Default;
                        btnImportPricelists.Enabled = true;
                        this.tbImportPricelistsPath.Text = string.Empty;
                        ResumeLayout();
                    }));
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug("Unable to get back from import", ex);
                }
            }           
        }
        
        /// <summary>
        /// Only asks for and stores the discount agreement file path in tbImportDiscount, without
        /// importing.
        /// </summary>
        private void btnSelectImportDiscount_Click(object sender, EventArgs e) => SetImportPath(E.Modules.IMPORT_DISCOUNT_AGREEMENTS, tbImportDiscount);

        /// <summary>
        /// Imports invoices from tbImportInvoicesPath, optionally from one sheet chosen in a
        /// dialog, and shows the single result in the tree.
        /// </summary>
        private async void BtnImportInvoices_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();

                this.SuspendLayout();

                var path = string.Empty;

                // The control that raised the click is disabled, not a named button, and the same
                // sender is enabled again in the queued reset.
                if (sender is Control) (sender as Control).Enabled = false;               
                this.Cursor = Cursors.WaitCursor;

                // The path is copied to a local so that the import and the history row use the
                // value read here, even though the textbox is cleared in the finally block.
                path = this.tbImportInvoicesPath.Text;

                if (string.IsNullOrEmpty(path))
                {
                    if (!SetImportPath(E.Modules.IMPORT_INVOICES, this.tbImportInvoicesPath)) return;
                    path = this.tbImportInvoicesPath.Text;
                }

                SaveToVismaResultsModel res = null;
                var ss = ApplicationController.GetExcelSheets(path);
                if (Globals.Instance.Settings.InvoicesSelectSheetOnImport)
                {
                    // The using block disposes the dialog once the chosen sheet has been read and
                    // the import awaited.
                    using (var ssf = new SelectExcelSheetDialog()
                        { StartPosition = FormStartPosition.CenterScreen, DataSource = ss, Path = path })
                    {
                        if (DialogResult.OK == ssf.ShowDialog())
                        {
                            var sheet = ssf.Sheet;
                            // This dialog is read through its single Sheet property. An empty
                            // selection shows a message and ends the import, and the finally block
                            // still runs.
                            if (string.IsNullOrEmpty(sheet))
                            {
                                MessageBox.Show("Ett blad måste väljas");
                                return;
                            }

                            res = await ApplicationController
                                .ImportInvoices(path, sheet, true, false);
                        }
                    }
                }
                else res = await ApplicationController.ImportInvoices(path);

                // res stays null when the sheet dialog is cancelled, so the tree and history are
                // then left unchanged.
                if (res != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(res.AsTree);
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
                    invoicesimporthist.Add(new InvoiceImportHistory(res, path));
                    // The whole invoice result becomes the Tag read by btnExportExcel.
                    resTree.Tag = res;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"Kunde inte importera fakturor från fil: {ex.Message:s}");
            }
            finally
            {
                // Errors while restoring the controls are swallowed inside the queued action.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Cursor = Cursors.Default;
                        ResumeLayout();
                        this.tbImportInvoicesPath.Text = string.Empty;
                        if (sender is Control) (sender as Control).Enabled = true;
                    }
                    catch
                    {
                        // Nothing in this case just make sure app doesn't crash
                    }
                }));
            }
        }

        private void BtnImportInvoicesSelectFile_Click(object sender, EventArgs e) =>
            SetImportPath(E.Modules.IMPORT_INVOICES, this.tbImportInvoicesPath);

        /// <summary>
        /// Handling DataError, even with an empty body, stops DataGridView from showing its default
        /// error dialog when a cell value cannot be shown or parsed. The handlers below do the same
        /// for their grids.
        /// </summary>
        private void DgImportDiscountAgreement_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            
        }

        private void DgHistoryManDelOut_DataError(object sender, DataGridViewDataErrorEventArgs e) { }

        private void DgHistoryClearStock_DataError(object sender, DataGridViewDataErrorEventArgs e) { }

        private void DgExportPurchasePricesHist_DataError(object sender, DataGridViewDataErrorEventArgs e) {}

        private void DgImportPurchasePricesHist_DataError(object sender, DataGridViewDataErrorEventArgs e) {}

        private void dgExportDiscountAgreements_DataError(object sender, DataGridViewDataErrorEventArgs e) { }

        private void ImportInvoicesGrid_DataError(object sender, DataGridViewDataErrorEventArgs e) { }

        /// <summary>
        /// Writes the items of the last result tree to an .xlsx file the user picks, then offers to
        /// open it.
        /// </summary>
        private void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The Tag is set by the import handlers. It is null before any import has shown a
                // result, which gives the message below.
                var res = resTree.Tag as SaveToVismaResultsModel;
                if (res == null || res.Items == null)
                {
                    MessageBox.Show("Inget resultat att exportera");
                    return;
                }

                var dialog = new SaveFileDialog()
                {
                    Filter = ".xlsx (Excel-filer) | *.xlsx",
                    OverwritePrompt = true
                };

                if (DialogResult.OK != dialog.ShowDialog())
                {
                    return;
                }

                // Only the Items list is written, so for price lists the header items added during
                // import are exported along with each result's items.
                SaveToVismaResultsModel.ExportToExcel(dialog.FileName, res.Items);

                var open = MessageBox.Show("Vill du öppna filen?", "Öppna resultat?",
                    MessageBoxButtons.YesNo);

                if (DialogResult.Yes == open)
                {
                    // ShellExec on a file name opens it with the application registered for
                    // .xlsx.
                    ShellHelper.ShellExec(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kunde inte exportera till Excel: " + ex.Message);
            }
        }

        private void tabExportDiscountAgreements_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the folder holding the file named in the selected history row.
        /// </summary>
        private void visaFilIMappToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var path = GetPathFromSelectedRow(sender);

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                // ShellExec on a directory path opens that folder.
                ShellHelper.ShellExec(Path.GetDirectoryName(path));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kunde inte visa fil i mapp");
                LogController.Instance.ItemDebug("Kunde inte via fil i mapp", ex);
            }
        }

        /// <summary>
        /// Resolves the grid a context menu was opened over. The direct cast throws if
        /// SourceControl is some other kind of control, and a null menu gives null.
        /// </summary>
        private static DataGridView CurrentDG(ContextMenuStrip sender)
        {
            DataGridView ret = null;

            if (sender != null)
            {
                ret = (DataGridView) sender.SourceControl;
            }

            return ret;
        }

        /// <summary>
        /// Resolves the grid from a clicked menu item through its owning ContextMenuStrip. Only
        /// items placed directly on a ContextMenuStrip give a grid, and a null or differently owned
        /// item gives null.
        /// </summary>
        private static DataGridView CurrentDG(ToolStripItem sender)
        {
            DataGridView ret = null;

            if (sender is ToolStripItem tms)
            {
                if (tms.Owner is ContextMenuStrip menu)
                {
                    ret = (DataGridView)menu.SourceControl;
                }
            }

            return ret;
        }

        /// <summary>
        /// Shared by the open-file, open-folder and import-again actions to read the file path
        /// stored in the selected history row. It returns null when nothing usable is found.
        /// </summary>
        private static string GetPathFromSelectedRow(object sender)
        {
            var grid = CurrentDG(sender as ToolStripItem);
            if (grid == null)
            {
                return null;
            }

            var rcs = grid.SelectedRows;
            // Exactly one whole row must be selected. With no selection or several rows the action
            // does nothing, because SelectedRows only holds rows selected as whole rows.
            if (rcs == null || rcs.Count != 1)
            {
                return null;

            }

            var obj = rcs[0].DataBoundItem;
            // The bound object is searched by reflection for the first property whose name
            // contains "Path", checked case-sensitively, so a history type with a property such as
            // FilePath or Path works without a shared interface.
            var pth = obj.GetType().GetProperties().Where(x => x.Name.Contains("Path")).FirstOrDefault();
            if (null == pth)
            {
                return null;
            }

            // A property that returns null makes ToString throw. Each of the three callers wraps
            // this call in try/catch.
            var res = pth.GetValue(obj, null).ToString();
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }

            return res;
        }

        /// <summary>
        /// Opens the history row's file with the program registered for its type, through
        /// ShellExec.
        /// </summary>
        private void öppnaFilToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string path = GetPathFromSelectedRow(sender);

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                ShellHelper.ShellExec(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kunde inte visa fil i mapp");
                LogController.Instance.ItemDebug("Kunde inte via fil i mapp", ex);
            }
        }

        /// <summary>
        /// Imports the file of the selected history row again. It matches the grid against each
        /// module's history grids, puts the path in that module's textbox, switches to its tab and
        /// clicks its import button.
        /// </summary>
        private void importeraFilIgenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var path = GetPathFromSelectedRow(sender);

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                var grid = CurrentDG(sender as ToolStripItem);
                if (grid == null)
                {
                    return;
                }

                // Both the import and the export history grids of a module lead to the same import
                // tab, so an exported file can be imported again.
                if ((grid == this.dgImportDiscountAgreement) || (grid == this.dgExportDiscountAgreements))
                {
                    // Importera avtalsmall
                    this.tbImportDiscount.Text = path;
                    // The tab is selected before PerformClick because Button.PerformClick only
                    // raises Click when the button can be selected, which needs it to be visible
                    // and enabled. Because the path textbox is already filled, the import handler
                    // skips its file dialog.
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportDiscountAgreements);
                    this.btnImportDiscount.PerformClick();
                }
                else if (grid == this.dgHistoryManDelIn)
                {
                    this.tbManualDelInPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageManulDelIn);
                    this.btnImportManDelIn.PerformClick();
                }
                else if (grid == this.dgHistoryManDelOut)
                {
                    this.tbManualDelOutPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageManulDelOut);
                    this.btnImportManDelOut.PerformClick();
                }
                else if (grid == this.dgImportHistory || grid == this.dgExportHistory)
                {
                    this.tbImportArticlesPath.Text = path;
                    this.tabControlModules.SelectedIndex =
                        this.tabControlModules.TabPages.IndexOf(this.tabImportArticles);
                    this.btnImportArticles.PerformClick();
                }
                else if (grid == this.dgImportPricelistsHist || grid == this.dgExportPricelistHistory)
                {
                    this.tbImportPricelistsPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportPricelists);
                    this.btnImportPricelists.PerformClick();
                }
                else if (grid == this.dgImportPurchasePricesHist || grid == this.dgExportPurchasePricesHist)
                {
                    tbImportPurchasePrices.Text = path;
                    this.tabControlModules.SelectedIndex =
                        this.tabControlModules.TabPages.IndexOf(this.tabImportPurchasePrices);
                    this.btnImportPurchasePrices.PerformClick();
                }
                else if (grid == this.dgImportInvoicesHist)
                {
                    tbImportInvoicesPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportInvoices);
                    this.btnImportInvoice.PerformClick();
                }
                else if (grid == this.dgVouchers)
                {
                    this.tbImportVouchersPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportVouchers);
                    this.btnImportVouchers.PerformClick();
                }
                else if (grid == this.dbviewImportCustomersHistory)
                {
                    this.tbImportCustomersPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.TabImportCustomers);
                    this.btnImportCustomers.PerformClick();
                }
                else if (grid == this.dbviewImportSuppliersHistory)
                {
                    this.tbImportSuppliersPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportSuppliers);
                    this.btnImportSuppliers.PerformClick();
                }
                else if (grid == this.dbviewImportContactsHistory)
                {
                    this.tbImportContactsPath.Text = path;
                    this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportContacts);
                    this.btnImportContacts.PerformClick();
                }
                else
                {
                    // A grid that matches no branch only gets a message, and no import starts.
                    MessageBox.Show("Hittade inte modul");
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged. Since the import handlers start asynchronously,
                // errors inside them are handled by the handlers themselves.
                LogController.Instance.ItemDebug("Kunde inte importera fil", ex);
            }
        }

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// The export click handlers pick FTP delivery or a save dialog from a per-module setting.
        /// Each export method catches its own exceptions, so awaiting it in an async void handler
        /// does not crash the window.
        /// </summary>
        private async void btnExportCustomers_Click(object sender, EventArgs e)
        {
            if (Globals.Instance.Settings.CustomersExportFTP)
            {
                await ExportCustomersFTP();
            }
            else
            {
                await ExportCustomersToFolder();
            }
        }

        private async void btnExportSuppliers_Click(object sender, EventArgs e)
        {
            if (Globals.Instance.Settings.SuppliersExportFTP)
            {
                await ExportSupplierFTP();
            }
            else
            {
                await ExportSupplier();
            }
        }

        private async void btnExportContacts_Click(object sender, EventArgs e)
        {
            if (Globals.Instance.Settings.ContactsExportFTP)
            {
                await ExportContactFTP();
            }
            else
            {
                await ExportContact();
            }
        }

        /// <summary>
        /// Exports customers to a timestamped file in the Exports work folder, moves it to the FTP
        /// work folder and sends the queued files.
        /// </summary>
        private async Task ExportCustomersFTP()
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                this.btnExportCustomers.Enabled = false;

                // The file name is the prefix plus a 14-digit local timestamp from year down to
                // second, so it changes at most once per second.
                var path = Path.Combine(
                    AppFilesHelper.GetExportFolder(AppFilesHelper.ExportWorkFolders.Exports)
                    , "kunder_" 
                    + DateTime.Now.ToString(@"yyyyMMddHHmmss") 
                    + ".xlsx");

                try
                {
                    Application.DoEvents();

                    this.SuspendLayout();
                    this.Cursor = Cursors.WaitCursor;
                    this.btnExportCustomers.Enabled = false;

                    // A DataException from this call is reported below as there being no data to
                    // export. Any other exception gets a general failure message.
                    await ApplicationController.ExportCustomers(path);

                    // Success is recorded before the move and send. If either of those throws, the
                    // general catch adds a second, failed entry for the same path after the
                    // successful one.
                    customerexporthistory.Add(new CustomerExportHistory(true, path));
                    AppFilesHelper.MoveToFolder(path, AppFilesHelper.ExportWorkFolders.FTP);
                    LogController.Instance.ItemInfo($"Flyttade fil till skickas");

                    // SendToFTP returns a value that is logged as the number of files sent.
                    var send = RegisterVACommon.Controllers.ApplicationController.SendToFTP();
                    LogController.Instance.ItemInfo($"Skickade {send} filer till ftp");
                }
                catch (DataException ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera kunder till fil, ingen data att exportera", ex);
                    MessageBox.Show("Kunde inte klunder artiklar till fil, ingen data att exportera");
                    customerexporthistory.Add(new CustomerExportHistory(false, path));
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera kunder till fil", ex);
                    MessageBox.Show("Kunde inte exportera kunder till fil");
                    customerexporthistory.Add(new CustomerExportHistory(false, path));
                }
                finally
                {
                    // The same reset is queued both here and in the outer finally. The queued
                    // actions run in the order they were posted.
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            this.btnExportCustomers.Enabled = true;
                            ResumeLayout();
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
                // This outer finally also queues a reset, so the cursor and button come back even
                // when the work fails before the inner try.
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        this.btnExportCustomers.Enabled = true;
                    }));
                }
                catch { }
            }
        }

        /// <summary>
        /// Exports customers to a file chosen in the shared saveFileDialog, then opens it according
        /// to the CustomersOpenExcel setting.
        /// </summary>
        private async Task ExportCustomersToFolder()
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                this.btnExportCustomers.Enabled = false;                

                // The configured default customer export path is passed on before the dialog is
                // shown.
                SetExportPath(Globals.Instance.Settings.CustomersDefaultPathExport);

                var dialog = saveFileDialog.ShowDialog();

                // If the dialog is cancelled, nothing is exported and no history row is added.
                // Only the outer finally resets the controls.
                if (DialogResult.OK == dialog)
                {
                    var path = saveFileDialog.FileName;

                    try
                    {
                        Application.DoEvents();

                        this.SuspendLayout();
                        this.Cursor = Cursors.WaitCursor;
                        this.btnExportCustomers.Enabled = false;

                        await ApplicationController.ExportCustomers(path);

                        customerexporthistory.Add(new CustomerExportHistory(true, path));

                        // The integer setting is cast to the open mode. Never does nothing, Always
                        // opens the file, Prompt asks first, and a value matching no case leaves
                        // the file unopened.
                        switch ((RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.CustomersOpenExcel)
                        {
                            case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Never:
                                break;
                            case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Always:
                                ShellHelper.ShellExec(path);
                                break;
                            case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.Prompt:
                                {
                                    var res = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                                    if (DialogResult.Yes == res)
                                    {
                                        ShellHelper.ShellExec(path);
                                    }
                                }
                                break;
                        }
                    }
                    catch (DataException ex)
                    {
                        LogController.Instance.ItemError("Kunde inte exportera kunder till fil, ingen data att exportera", ex);
                        MessageBox.Show("Kunde inte klunder artiklar till fil, ingen data att exportera");
                        customerexporthistory.Add(new CustomerExportHistory(false, path));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte exportera kunder till fil", ex);
                        MessageBox.Show("Kunde inte exportera kunder till fil");
                        customerexporthistory.Add(new CustomerExportHistory(false, path));
                    }
                    finally
                    {
                        try
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                this.Cursor = Cursors.Default;
                                this.btnExportCustomers.Enabled = true;
                                ResumeLayout();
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
                // Queued on every path, including a cancelled dialog, so the cursor and button
                // always come back after the inner reset has run.
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        this.btnExportCustomers.Enabled = true;
                    }));
                }
                catch { }
            }
        } 

        /// <summary>
        /// Export Suppliers to FTP
        /// </summary>
        private async Task ExportSupplierFTP()
        {
            try
            {
                this.SuspendLayout();
                this.Cursor = Cursors.WaitCursor;
                this.btnExportSuppliers.Enabled = false;

                // Built the same way as the customer file name, with a different prefix and no
                // separator before the timestamp.
                var path = Path.Combine(
                    AppFilesHelper.GetExportFolder(AppFilesHelper.ExportWorkFolders.Exports)
                    , "leverantörer"
                    + DateTime.Now.ToString(@"yyyyMMddHHmmss")
                    + ".xlsx");

                try
                {
                    Application.DoEvents();

                    this.SuspendLayout();
                    this.Cursor = Cursors.WaitCursor;
                    this.btnExportSuppliers.Enabled = false;

                    await ApplicationController.ExportSuppliers(path);

                    // As for customers, success is recorded before the file is moved to the FTP
                    // work folder and the queued files are sent.
                    supplierexporthistory.Add(new SupplierExportHistory(true, path));
                    AppFilesHelper.MoveToFolder(path, AppFilesHelper.ExportWorkFolders.FTP);
                    LogController.Instance.ItemInfo($"Flyttade fil till skickas");

                    var send = RegisterVACommon.Controllers.ApplicationController.SendToFTP();
                    LogController.Instance.ItemInfo($"Skickade {send} filer till ftp");
                }
                catch (DataException ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera leverantörer till fil, ingen data att exportera", ex);
                    MessageBox.Show("Kunde inte leverantörer artiklar till fil, ingen data att exportera");
                    supplierexporthistory.Add(new SupplierExportHistory(false, path));
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera leverantörer till fil", ex);
                    MessageBox.Show("Kunde inte exportera leverantörer till fil");
                    supplierexporthistory.Add(new SupplierExportHistory(false, path));
                }
                finally
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.Cursor = Cursors.Default;
                            this.btnExportSuppliers.Enabled = true;
                            ResumeLayout();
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
                // Runs after the inner reset, so the button is enabled even when the path could
                // not be built.
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        this.Cursor = Cursors.Default;
                        this.btnExportSuppliers.Enabled = true;
                    }));
                }
                catch { }
            }
        }
    }
}
