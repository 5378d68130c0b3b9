/*
 * Runs the form's Excel exports and imports for suppliers, contacts, vouchers, agreements and
 * customers, wrapping each awaited controller call in a busy state. Each export gets a target
 * file, either from the shared save dialog or, for the FTP variant, by building one in a work
 * folder. It then awaits the controller, records a success or failure entry in a history list and
 * may hand the file to the shell. Each import takes a path from its textbox or the picker behind
 * SetImportPath, optionally lets the user choose a sheet, and awaits the controller; when results
 * come back they become the only root of resTree, are stored in resTree.Tag and a history list,
 * and the results tab is selected. Busy state is restored through actions queued with BeginInvoke
 * from finally blocks, so the restore also follows early returns and failures. History grids route
 * button-cell clicks to ShowResultsFor with the row's bound history item.
 */
using BELNOLIOCommonClasses;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.E;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ApplicationController = RegisterVAExcelPad.Controllers.ApplicationController;

namespace RegisterVAExcelPad
{
    public partial class MainGUI : DockContent
    {
        /// <summary>
        /// Layout is suspended here and again once the dialog returns OK, and each of the two
        /// finally blocks resumes it once. On the OK path two suspends meet two resumes; on cancel,
        /// one meets one. Adding or removing a SuspendLayout or ResumeLayout without its partner
        /// leaves the form's layout suspended.
        /// </summary>
        private async Task ExportSupplier()
        {
            try
            {
                this.SuspendLayout();
                Cursor = Cursors.WaitCursor;
                btnExportSuppliers.Enabled = false;


                // Runs before ShowDialog, so whatever SetExportPath applies from the supplier
                // default-path setting is in place when the dialog opens; saveFileDialog is the
                // same field ExportContact uses.
                SetExportPath(Globals.Instance.Settings.SuppliersDefaultPathExport);
                DialogResult result = saveFileDialog.ShowDialog();
                // Cancelling or closing the dialog skips the export entirely; only the outer
                // finally then restores the cursor and button.
                if (DialogResult.OK == result)
                {
                    string path = saveFileDialog.FileName;
                    try
                    {
                        // Pumps pending window messages so the closed dialog is repainted and the
                        // wait cursor shows before the export starts. The button is already
                        // disabled, so a click processed here cannot start a second export.
                        Application.DoEvents();
                        // Second suspend on this path; its matching ResumeLayout is in the inner
                        // finally.
                        this.SuspendLayout();
                        Cursor = Cursors.WaitCursor;
                        btnExportSuppliers.Enabled = false;


                        // The path is still in scope in the catches below, so a failure is
                        // recorded against the file the user chose.
                        await ApplicationController.ExportSuppliers(path);
                        // Success is recorded before the open-after-export step. If ShellExec
                        // throws, the general catch adds a failed entry as well, leaving two
                        // entries for the same path.
                        supplierexporthistory.Add(new SupplierExportHistory(true, path));
                        // The setting is cast to ExcelPadOpenExcelAfterExportModes; No, and any
                        // value that matches neither Yes nor Ask, fall to the default branch and
                        // nothing is opened.
                        switch ((ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.SuppliersOpenExcel)
                        {
                            case ExcelPadOpenExcelAfterExportModes.Yes:
                                ShellHelper.ShellExec(path);
                                break;
                            case ExcelPadOpenExcelAfterExportModes.Ask:
                                // Only a Yes answer passes the path to ShellHelper.ShellExec; No
                                // leaves the exported file unopened.
                                DialogResult result2 = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                                if (DialogResult.Yes == result2)
                                {
                                    ShellHelper.ShellExec(path);
                                }
                                break;
                            case ExcelPadOpenExcelAfterExportModes.No:
                            default:
                                break;
                        }
                    }
                    catch (System.Data.DataException dex)
                    {
                        // DataException is caught before the general handler and reported as the
                        // no-data case. Both branches log the error, show a message and add a
                        // failed history entry.
                        LogController.Instance.ItemError("Kunde inte exportera leverantörer till fil, ingen data att exportera", dex);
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
                            // The restore is queued on the UI thread rather than run inline. The
                            // outer finally queues a second restore, whose ResumeLayout pairs with
                            // the first SuspendLayout.
                            this.BeginInvoke(new Action(() =>
                            {
                                Cursor = Cursors.Default;
                                btnExportSuppliers.Enabled = true;
                                this.ResumeLayout();
                            }));
                        }
                        catch (Exception ex)
                        {
                            // Only BeginInvoke can throw here, for instance when the form's handle
                            // no longer exists. The error is logged at debug level, and the queued
                            // restore does not run.
                            LogController.Instance.ItemDebug("Unable to get back from export", ex);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Only failures before the inner try reach this catch, such as from SetExportPath
                // or ShowDialog, because the inner catches take every exception thrown after the
                // dialog returns OK.
                LogController.Instance.ItemError("Kunde inte exportera", Ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                try
                {
                    // Queued on every exit path, including a cancelled dialog; the empty catch
                    // drops a BeginInvoke failure when the handle is gone.
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        Cursor = Cursors.Default;
                        btnExportSuppliers.Enabled = true;
                    }));
                }
                catch { }
            }
        }
        /// <summary>
        /// Same flow as ExportSupplier, driven by ContactsDefaultPathExport and ContactsOpenExcel,
        /// exporting through ApplicationController.ExportContacts into contactexporthistory, with
        /// the same two-suspend, two-resume pairing on the OK path.
        /// </summary>
        private async Task ExportContact()
        {
            try
            {
                this.SuspendLayout();
                Cursor = Cursors.WaitCursor;
                btnExportContacts.Enabled = false;

                // Called right before ShowDialog so the contact settings, not those left by a
                // previous supplier export, shape the shared saveFileDialog.
                SetExportPath(Globals.Instance.Settings.ContactsDefaultPathExport);

                DialogResult result = saveFileDialog.ShowDialog();
                if (DialogResult.OK == result)
                {
                    string path = saveFileDialog.FileName;
                    try
                    {
                        Application.DoEvents();
                        this.SuspendLayout();
                        Cursor = Cursors.WaitCursor;
                        btnExportContacts.Enabled = false;

                        await ApplicationController.ExportContacts(path);
                        // As with suppliers, a failure while opening the file after this line adds
                        // a failed entry next to this success entry.
                        contactexporthistory.Add(new ContactExportHistory(true, path));
                        // Any ContactsOpenExcel value that matches neither Yes nor Ask leaves the
                        // file unopened.
                        switch ((ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.ContactsOpenExcel)
                        {
                            case ExcelPadOpenExcelAfterExportModes.Yes:
                                ShellHelper.ShellExec(path);
                                break;
                            case ExcelPadOpenExcelAfterExportModes.Ask:
                                DialogResult result2 = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                                if (DialogResult.Yes == result2)
                                {
                                    ShellHelper.ShellExec(path);
                                }
                                break;
                            case ExcelPadOpenExcelAfterExportModes.No:
                            default:
                                break;
                        }
                    }
                    catch (System.Data.DataException dex)
                    {
                        // The no-data case is told apart from other failures only by the
                        // DataException type.
                        LogController.Instance.ItemError("Kunde inte exportera kontakter till fil, ingen data att exportera", dex);
                        MessageBox.Show("Kunde inte exportera kontakter till fil, ingen data att exportera");
                        contactexporthistory.Add(new ContactExportHistory(false, path));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte exportera kontakter till fil", ex);
                        MessageBox.Show("Kunde inte exportera kontakter till fil");
                        contactexporthistory.Add(new ContactExportHistory(false, path));
                    }
                    finally
                    {
                        try
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                Cursor = Cursors.Default;
                                btnExportContacts.Enabled = true;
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
            catch (Exception Ex)
            {
                LogController.Instance.ItemError("Kunde inte exportera", Ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        Cursor = Cursors.Default;
                        btnExportContacts.Enabled = true;
                    }));
                }
                catch { }
            }
        }
        /// <summary>
        /// Exports contacts without asking for a path, then moves the file into the SKICKA work
        /// folder and triggers an FTP send. With no dialog, both SuspendLayout calls always run,
        /// and the two finally blocks supply both resumes.
        /// </summary>
        private async Task ExportContactFTP()
        {
            try
            {
                this.SuspendLayout();
                Cursor = Cursors.WaitCursor;
                btnExportContacts.Enabled = false;


                // The name is "kontakter" plus a 14-digit local timestamp (four-digit year, then
                // two-digit month, day, hour, minute and second) and ".xlsx", in the Kunder export
                // folder. Two runs within the same second build the same path.
                string path = Path.Combine(AppFilesHelper.GetExportFolder(AppFilesHelper.ExportWorkFolders.Kunder), "kontakter" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx");
                try
                {
                    Application.DoEvents();
                    this.SuspendLayout();
                    Cursor = Cursors.WaitCursor;
                    btnExportContacts.Enabled = false;


                    await ApplicationController.ExportContacts(path);
                    // Success is recorded before the move and the send. If either of them throws,
                    // the catch adds a failed entry for the same path, so contactexporthistory
                    // holds both.
                    contactexporthistory.Add(new ContactExportHistory(true, path));

                    // Reached only when ExportContacts completed without throwing, so a failed
                    // export is never moved to SKICKA.
                    AppFilesHelper.MoveToFolder(path, AppFilesHelper.ExportWorkFolders.SKICKA);
                    LogController.Instance.ItemInfo("Flyttade fil till skickas");
                    // Fully qualified because the ApplicationController alias in this file points
                    // to RegisterVAExcelPad.Controllers, while SendToFTP is called on the
                    // RegisterVACommon controller. Its result is logged as the number of files
                    // sent.
                    var numfiles = RegisterVACommon.Controllers.ApplicationController.SendToFTP();
                    LogController.Instance.ItemInfo(string.Format("Skickade {0} filer till ftp", numfiles));

                }
                catch (System.Data.DataException dex)
                {
                    // Also covers a DataException thrown by the move or the send, not only by the
                    // export.
                    LogController.Instance.ItemError("Kunde inte exportera kontakter till fil, ingen data att exportera", dex);
                    MessageBox.Show("Kunde inte exportera kontakter till fil, ingen data att exportera");
                    contactexporthistory.Add(new ContactExportHistory(false, path));
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera kontakter till fil", ex);
                    MessageBox.Show("Kunde inte exportera kontakter till fil");
                    contactexporthistory.Add(new ContactExportHistory(false, path));
                }
                finally
                {
                    try
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            Cursor = Cursors.Default;
                            btnExportContacts.Enabled = true;
                            this.ResumeLayout();
                        }));
                    }
                    catch (Exception ex)
                    {
                        // As in the other exports, only BeginInvoke can throw here, and then the
                        // restore does not run.
                        LogController.Instance.ItemDebug("Unable to get back from export", ex);
                    }
                }

            }
            catch (Exception Ex)
            {
                // Reaches only the code before the inner try, here the path building and the calls
                // to AppFilesHelper.GetExportFolder.
                LogController.Instance.ItemError("Kunde inte exportera", Ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                try
                {
                    // Queued even when the inner finally has queued one; this one supplies the
                    // ResumeLayout for the first suspend.
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ResumeLayout();
                        Cursor = Cursors.Default;
                        btnExportContacts.Enabled = true;
                    }));
                }
                catch { }
            }
        }
        #region Imports
        #region Vouchers

        /// <summary>
        /// Shows the sheet dialog for vouchers when VouchersSelectSheetOnImport is set. Without it,
        /// or when it is cancelled, the default sheet is imported, whereas confirming with no sheet
        /// aborts.
        /// </summary>
        private async void btnImportVouchers_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                this.SuspendLayout();


                var path = string.Empty;

                // Only a Control sender is disabled; the queued restore applies the same type
                // check before re-enabling it.
                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                Cursor = Cursors.WaitCursor;

                // A path already in tbImportVouchersPath is used as is, including one set through
                // btnSelectVouchers_Click; only an empty box leads to SetImportPath.
                path = tbImportVouchersPath.Text;
                if (string.IsNullOrEmpty(path))
                {
                    // A false result from SetImportPath ends the import. The return still runs the
                    // finally, which restores the cursor, layout and button.
                    if (!SetImportPath(E.Modules.IMPORT_VOUCHERS, tbImportVouchersPath))
                    {
                        return;
                    }
                    // The path is read back from the textbox that was handed to SetImportPath.
                    path = tbImportVouchersPath.Text;
                }
                SaveToVismaResultsModel resultsTemp = null;

                // Sheet names are read before the setting is checked. The workbook is therefore
                // opened even when no dialog will be shown, and an unreadable file fails here,
                // before any import.
                var sheetsTemp = ApplicationController.GetExcelSheets(path);


                // The awaits and result handling sit inside the using block, so the dialog is
                // disposed only after the import and the tree update finish.
                using (var dialog = new SelectExcelSheetDialog
                {
                    StartPosition = FormStartPosition.CenterScreen,
                    DataSource = sheetsTemp,
                    Path = path
                })
                {
                    if (Globals.Instance.Settings.VouchersSelectSheetOnImport && System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                    {
                        var sheet = dialog.Sheet;
                        // An OK result with no sheet selected ends the handler; the finally still
                        // runs.
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }
                        resultsTemp = await ApplicationController.ImportVouchers(path, sheet);
                    }
                    else
                    {
                        resultsTemp = await ApplicationController.ImportVouchers(path);
                    }

                    // A null result leaves the previous tree, the selected tab and the history
                    // untouched.
                    if (resultsTemp != null)
                    {
                        // The tree shows one run at a time: old nodes are cleared before the root
                        // from AsTree is added.
                        resTree.Nodes.Clear();
                        resTree.Nodes.Add(resultsTemp.AsTree);
                        tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                        voucherimporthistory.Add(new VouchersImportHistory(resultsTemp, path));
                        // The same results object is stored in the history entry and in
                        // resTree.Tag, so code reading the Tag sees the latest import.
                        resTree.Tag = resultsTemp;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Covers failures from reading sheets, the dialog or the import. Only the
                // exception message is shown; nothing is logged and no history entry is added.
                MessageBox.Show(string.Format("Kunde inte importera verifikat från fil: {0:s}", Ex.Message));
            }
            finally
            {
                // The restore runs after the handler has returned. Clearing tbImportVouchersPath
                // means the next import goes through SetImportPath again unless a file is chosen
                // first with btnSelectVouchers_Click.
                this.BeginInvoke(new Action(() =>
                {
                    // Any error while restoring is swallowed, so the queued action does not throw
                    // on the UI thread.
                    try
                    {
                        this.Cursor = Cursors.Default;
                        this.ResumeLayout();
                        tbImportVouchersPath.Text = string.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch
                    {

                    }
                }));
            }
        }

        private void btnSelectVouchers_Click(object sender, EventArgs e)
        {
            // The bool from SetImportPath is ignored because btnImportVouchers_Click checks the
            // textbox itself.
            SetImportPath(E.Modules.IMPORT_VOUCHERS, tbImportVouchersPath);
        }
        #endregion
        #region Agreements
        /// <summary>
        /// Busy state and path handling match the voucher import. The sheet dialog is built only
        /// when AgreementsSelectSheetOnImport is on, and cancelling it imports nothing: resultsTemp
        /// stays null and the results block is skipped.
        /// </summary>
        private async void BtnImportAgreements_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                this.SuspendLayout();
                var path = string.Empty;

                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                Cursor = Cursors.WaitCursor;

                path = tbImportAgreementsPath.Text;
                if (string.IsNullOrEmpty(path))
                {
                    if (!SetImportPath(E.Modules.IMPORT_AGREEMENTS, tbImportAgreementsPath))
                    {
                        return;
                    }
                    path = tbImportAgreementsPath.Text;
                }
                SaveToVismaResultsModel resultsTemp = null;

                // Read even when the dialog will not be shown, so an unreadable workbook fails
                // here in either mode.
                var sheetsTemp = ApplicationController.GetExcelSheets(path);

                if (Globals.Instance.Settings.AgreementsSelectSheetOnImport)
                {
                    using (var dialog = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheetsTemp,
                        Path = path
                    })
                    {
                        // Only OK continues to the import; Cancel falls through with resultsTemp
                        // still null.
                        if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                        {
                            var sheet = dialog.Sheet;
                            if (string.IsNullOrEmpty(sheet))
                            {
                                MessageBox.Show("Ett blad måste väljas");
                                return;
                            }
                            resultsTemp = await ApplicationController.ImportAgreements(path, sheet);
                        }
                    }
                }
                else
                {
                    // With the setting off, no dialog is built and the default-sheet overload is
                    // used.
                    resultsTemp = await ApplicationController.ImportAgreements(path);
                }
                // A cancelled dialog or a null result from the controller leaves the current
                // results view as it was.
                if (resultsTemp != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(resultsTemp.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    invoicesimporthist.Add(new InvoiceImportHistory(resultsTemp, path));
                    resTree.Tag = resultsTemp;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("Kunde inte importera avtal från fil: {0:s}", Ex.Message));
            }
            finally
            {
                // tbImportAgreementsPath is cleared on every exit, including a cancelled sheet
                // dialog.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Cursor = Cursors.Default;
                        this.ResumeLayout();
                        tbImportAgreementsPath.Text = string.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch
                    {

                    }
                }));
            }
        }

        private void BtnImportAgreementsSelectFile_Click(object sender, EventArgs e)
        {
            // Only pre-fills tbImportAgreementsPath for the next BtnImportAgreements_Click.
            SetImportPath(E.Modules.IMPORT_AGREEMENTS, tbImportAgreementsPath);
        }


        #endregion
        #region Customers
        /// <summary>
        /// The path is not held in a local. Each use reads tbImportCustomersPath.Text, which stays
        /// filled until the queued restore clears it.
        /// </summary>
        private async void btnImportCustomers_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                this.SuspendLayout();

                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                Cursor = Cursors.WaitCursor;

                // The && short-circuits, so SetImportPath is called only for an empty textbox, and
                // its false result ends the import.
                if (string.IsNullOrEmpty(tbImportCustomersPath.Text) && !SetImportPath(E.Modules.IMPORT_CUSTOMERS, tbImportCustomersPath))
                {
                    return;
                }
                SaveToVismaResultsModel resultsTemp = null;

                string[] sheetsTemp = ApplicationController.GetExcelSheets(tbImportCustomersPath.Text);

                if (Globals.Instance.Settings.ImportCustomersSelectSheet)
                {
                    SelectExcelSheetDialog dialog = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheetsTemp,
                        Path = tbImportCustomersPath.Text
                    };
                    // Anything but OK leaves resultsTemp null, so nothing is imported or shown.
                    if (DialogResult.OK == dialog.ShowDialog())
                    {
                        var sheet = dialog.Sheet;
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }
                        // Called with the sheet chosen in the dialog, which must not be empty.
                        resultsTemp = await ApplicationController.ImportCustomers(tbImportCustomersPath.Text, sheet);
                    }
                }
                else
                {
                    // With sheet selection off, null is passed as the sheet argument.
                    resultsTemp = await ApplicationController.ImportCustomers(tbImportCustomersPath.Text, null);
                }

                if (resultsTemp != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(resultsTemp.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // The history path comes from the textbox, which still holds the imported
                    // file's path here.
                    customerimporthistory.Add(new CustomerImportHistory(resultsTemp, tbImportCustomersPath.Text));

                    resTree.Tag = resultsTemp;

                }
            }
            catch (Exception Ex)
            {
                // Only the exception message is shown; nothing is logged or recorded in the
                // history.
                MessageBox.Show(String.Format("Kunde inte importera artiklar från fil: {0:s}", Ex.Message));
            }
            finally
            {
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Cursor = Cursors.Default;
                        this.ResumeLayout();
                        // Cleared on success, failure and early return alike.
                        tbImportCustomersPath.Text = string.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch
                    {

                    }
                }));
            }
        }

        private void btImportCustomersChooseFile_Click(object sender, EventArgs e)
        {
            // Only pre-fills tbImportCustomersPath; btnImportCustomers_Click then skips the
            // picker.
            SetImportPath(E.Modules.IMPORT_CUSTOMERS, tbImportCustomersPath);
        }

        /// <summary>
        /// Header clicks arrive with RowIndex or ColumnIndex -1, so Rows[-1] or Cells[-1] throws,
        /// and the catch only logs it. The DataBoundItem cast runs before the button check, so it
        /// must succeed for any clicked data row, even a non-button cell.
        /// </summary>
        private void dbviewImportCustomersHistory_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            try
            {

                var cell = dbviewImportCustomersHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var row = (CustomerImportHistory)dbviewImportCustomersHistory.Rows[e.RowIndex].DataBoundItem;

                if (cell is DataGridViewButtonCell)
                {

                    ShowResultsFor(row);


                }

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
        }

        /// <summary>
        /// Has the same body as dbviewImportCustomersHistory_CellClick, so a change to one belongs
        /// in the other as well.
        /// </summary>
        private void dbviewImportCustomersHistory_CellClick_1(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                var cell = dbviewImportCustomersHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var row = (CustomerImportHistory)dbviewImportCustomersHistory.Rows[e.RowIndex].DataBoundItem;

                if (cell is DataGridViewButtonCell)
                {
                    ShowResultsFor(row);
                }

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
        }


        #endregion
        #region Suppliers
        /// <summary>
        /// Mirrors the customer import with tbImportSuppliersPath, ImportSuppliersSelectSheet and
        /// ApplicationController.ImportSuppliers, recording SupplierImportHistory; cancelling the
        /// sheet dialog imports nothing.
        /// </summary>
        private async void btnImportSuppliers_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                this.SuspendLayout();

                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                Cursor = Cursors.WaitCursor;

                // The picker opens only for an empty textbox; a false result from SetImportPath
                // ends the import.
                if (string.IsNullOrEmpty(tbImportSuppliersPath.Text) && !SetImportPath(E.Modules.IMPORT_SUPPLIERS, tbImportSuppliersPath))
                {
                    return;
                }
                SaveToVismaResultsModel resultsTemp = null;

                string[] sheetsTemp = ApplicationController.GetExcelSheets(tbImportSuppliersPath.Text);

                if (Globals.Instance.Settings.ImportSuppliersSelectSheet)
                {
                    SelectExcelSheetDialog dialog = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheetsTemp,
                        Path = tbImportSuppliersPath.Text
                    };
                    // Anything but OK leaves resultsTemp null, so the results block is skipped.
                    if (DialogResult.OK == dialog.ShowDialog())
                    {
                        var sheet = dialog.Sheet;
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }
                        resultsTemp = await ApplicationController.ImportSuppliers(tbImportSuppliersPath.Text, sheet);
                    }
                }
                else
                {
                    // null is passed as the sheet when ImportSuppliersSelectSheet is off.
                    resultsTemp = await ApplicationController.ImportSuppliers(tbImportSuppliersPath.Text, null);
                }

                if (resultsTemp != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(resultsTemp.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // The history path is read from the textbox, which is cleared only by the
                    // queued restore.
                    supplierimporthistory.Add(new SupplierImportHistory(resultsTemp, tbImportSuppliersPath.Text));

                    resTree.Tag = resultsTemp;

                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(String.Format("Kunde inte importera artiklar från fil: {0:s}", Ex.Message));
            }
            finally
            {
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Cursor = Cursors.Default;
                        this.ResumeLayout();
                        // Clearing the box makes the next supplier import ask for a file again.
                        tbImportSuppliersPath.Text = string.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch
                    {

                    }
                }));
            }
        }
        #endregion
        #region Contacts
        /// <summary>
        /// Mirrors the customer import with tbImportContactsPath, ImportContactsSelectSheet and
        /// ApplicationController.ImportContacts, recording ContactImportHistory.
        /// </summary>
        private async void btnImportContacts_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                this.SuspendLayout();

                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                Cursor = Cursors.WaitCursor;

                // SetImportPath is called only when the textbox is empty; its false result ends
                // the import and the finally restores the UI.
                if (string.IsNullOrEmpty(tbImportContactsPath.Text) && !SetImportPath(E.Modules.IMPORT_CONTACTS, tbImportContactsPath))
                {
                    return;
                }
                SaveToVismaResultsModel resultsTemp = null;

                string[] sheetsTemp = ApplicationController.GetExcelSheets(tbImportContactsPath.Text);

                if (Globals.Instance.Settings.ImportContactsSelectSheet)
                {
                    SelectExcelSheetDialog dialog = new SelectExcelSheetDialog
                    {
                        StartPosition = FormStartPosition.CenterScreen,
                        DataSource = sheetsTemp,
                        Path = tbImportContactsPath.Text
                    };
                    // Cancelling leaves resultsTemp null, so no contacts are imported.
                    if (DialogResult.OK == dialog.ShowDialog())
                    {
                        var sheet = dialog.Sheet;
                        if (string.IsNullOrEmpty(sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }
                        resultsTemp = await ApplicationController.ImportContacts(tbImportContactsPath.Text, sheet);
                    }
                }
                else
                {
                    // null is passed as the sheet when ImportContactsSelectSheet is off.
                    resultsTemp = await ApplicationController.ImportContacts(tbImportContactsPath.Text, null);
                }

                if (resultsTemp != null)
                {
                    resTree.Nodes.Clear();
                    resTree.Nodes.Add(resultsTemp.AsTree);
                    tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
                    // History stores the results object with the textbox path, and the same object
                    // goes into resTree.Tag.
                    contactimporthistory.Add(new ContactImportHistory(resultsTemp, tbImportContactsPath.Text));

                    resTree.Tag = resultsTemp;

                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("Kunde inte importera kontakter från fil: {0:s}", Ex.Message));
            }
            finally
            {
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        this.Cursor = Cursors.Default;
                        this.ResumeLayout();
                        // The path is cleared on every exit, so a repeat import starts from the
                        // picker.
                        tbImportContactsPath.Text = string.Empty;
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }
                    }
                    catch
                    {

                    }
                }));
            }
        }
        private void btImportContactsChooseFile_Click(object sender, EventArgs e)
        {
            // Only pre-fills tbImportContactsPath for btnImportContacts_Click.
            SetImportPath(E.Modules.IMPORT_CONTACTS, tbImportContactsPath);
        }

        /// <summary>
        /// Header clicks (index -1) throw on the indexer and are only logged. The cast to
        /// ContactImportHistory runs before the button check.
        /// </summary>
        private void dbviewImportContactsHistory_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            try
            {

                var cell = dbviewImportContactsHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var row = (ContactImportHistory)dbviewImportContactsHistory.Rows[e.RowIndex].DataBoundItem;

                if (cell is DataGridViewButtonCell)
                {

                    ShowResultsFor(row);


                }

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
        }

        private void btImportSuppliersChooseFile_Click(object sender, EventArgs e)
        {
            // Only pre-fills tbImportSuppliersPath for btnImportSuppliers_Click.
            SetImportPath(E.Modules.IMPORT_SUPPLIERS, tbImportSuppliersPath);
        }

        /// <summary>
        /// Header clicks (index -1) throw on the indexer and are only logged. The cast to
        /// SupplierImportHistory runs before the button check.
        /// </summary>
        private void dbviewImportSuppliersHistory_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            try
            {

                var cell = dbviewImportSuppliersHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var row = (SupplierImportHistory)dbviewImportSuppliersHistory.Rows[e.RowIndex].DataBoundItem;

                if (cell is DataGridViewButtonCell)
                {

                    ShowResultsFor(row);


                }

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
        }

        /// <summary>
        /// Has the same body as dbviewImportSuppliersHistory_CellClick, so a change to one belongs
        /// in the other as well.
        /// </summary>
        private void dbviewImportSuppliersHistory_CellClick_1(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                var cell = dbviewImportSuppliersHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var row = (SupplierImportHistory)dbviewImportSuppliersHistory.Rows[e.RowIndex].DataBoundItem;

                if (cell is DataGridViewButtonCell)
                {
                    ShowResultsFor(row);
                }

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
        }

        #endregion
        #endregion

        private void button1_Click_1(object sender, EventArgs e)
        {

        }
    }
}
