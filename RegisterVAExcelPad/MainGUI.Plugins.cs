/*
 * Runs MainGUI's plugin-driven import and export screens and shows their results.
 * GetIndexForPlugin gives each plugin a tab holding its user control and wires the control's
 * accept button to PluginButton_Click. That handler reads the plugin back from the button's Tag
 * and loads its settings file. Then, by the module type attribute on its module value, it either
 * exports through ApplicationController and converts the Excel output to CSV, or converts a chosen
 * Excel file and passes it to the matching ApplicationController import. Import results fill
 * resTree, whose Tag keeps the result model, and are added to the import history. Handlers disable
 * their button and show a wait cursor first, and queue the restore through BeginInvoke in finally
 * blocks.
 */
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Exceptions;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma.Conditions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RegisterVAPluginLib;
using RegisterVACommon.Helpers;
using BELNOLIOCommonClasses.Helpers;
using LogController = BELNOLIOCommonClasses.Logging.LogController;
using BELNOLIOCommonClasses.Utils;
using System.IO;

namespace RegisterVAExcelPad
{
    public partial class MainGUI
    {

        /// <summary>
        /// Returns the tab index for a plugin, creating the tab on first use. TabPages.Add(key,
        /// text) sets the page Name to the key, so passing Title as both lets the search loop find
        /// the same page on the next call; each distinct Title therefore gets one tab. Two plugins
        /// with the same Title share the first one's tab, and the second plugin's control is never
        /// added.
        /// </summary>
        private int GetIndexForPlugin(IPlugin plg)
        {
            // Fetched on every call, but only used when a new tab is created below.
            var control = plg.GetUserControl();
            var tabIndex = -1;
            for (var i = 0; i < tabControlModules.TabPages.Count; i++)
            {
                if (tabControlModules.TabPages[i].Name == plg.Title)
                {
                    tabIndex = i;
                    break;
                }
            }
            // Preconditions for a new tab: the user control must be a UserControl and its
            // AcceptButton a Button. Otherwise the cast or the Dock assignment throws out of this
            // method.
            if (tabIndex == -1)
            {
                this.tabControlModules.TabPages.Add(plg.Title, plg.Title);
                tabIndex = this.tabControlModules.TabPages.Count - 1;
                this.tabControlModules.TabPages[tabIndex].Controls.Add(control as Control);
                (control as UserControl).Dock = DockStyle.Fill;
                var b = (Button)control.AcceptButton;
                // The Tag is how PluginButton_Click finds the plugin again, so the button must not
                // be shared between plugins.
                b.Tag = plg;
                // Removing before adding keeps exactly one PluginButton_Click subscription, so one
                // click never runs the import or export twice.
                b.Click -= PluginButton_Click;
                b.Click += PluginButton_Click;
            }
            return tabIndex;
        }

        /// <summary>
        /// Runs one plugin's import or export. Every return and every exception leaves through the
        /// finally block, which re-enables the clicked button and restores the cursor and layout.
        /// Any exception that reaches the outer catch is shown to the user with its Message.
        /// </summary>
        private async void PluginButton_Click(Object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                SuspendLayout();
                string selectedfile = string.Empty;
                // Disabling the button prevents a second click from starting a parallel run while
                // the awaited work is in progress.
                if (sender is Control)
                {
                    (sender as Control).Enabled = false;
                }
                IPlugin plugin = null;
                // Without a Tag there is no plugin. The method then returns before any dialog, and
                // only the finally block's cleanup runs.
                if (sender is Control && (sender as Control).Tag != null)
                {
                    plugin = (sender as Control).Tag as IPlugin;

                    //Settingsfilen finns i Applicationdata under RegisterVA
                    string settingsfile = RegisterVACommon.Globals.Instance.GetCommonDataDir() + "\\plugins\\" + plugin.SettingsFilename;
                    plugin.LoadSettings(settingsfile);
                }
                if (plugin == null)
                {
                    return;
                }
                Cursor = Cursors.WaitCursor;

                // check if we are exporting or importing.
                var moduletype = AttributeHelper.GetAttribute<ModuleAttribute>((E.Modules)plugin.Module)?.ModuleType;
                if (moduletype == E.ModuleTypes.EXPORT)
                {
                    saveFileDialog.Filter = "CSV-Filer (.csv) | *.csv";
                    saveFileDialog.DefaultExt = ".csv";
                    // Cancelling the save dialog returns without exporting. The finally block
                    // still re-enables the button.
                    var dr = saveFileDialog.ShowDialog();
                    if (dr != DialogResult.OK)
                    {
                        return;
                    }
                    string dstfilename = saveFileDialog.FileName;
                    var cntrl = plugin.GetUserControl();
                    // The user control's DataSource is the model that the EXPORT_DYNAMIC case
                    // below reads by reflection.
                    var datasource = cntrl.DataSource;
                    switch (plugin.Module)
                    {
                        case (int)E.Modules.EXPORT_QUAVANEX_REP:
                            throw new NotImplementedException($"{plugin.Module} not implemented");
                        case (int)E.Modules.EXPORT_INVOICES:
                            throw new NotImplementedException($"{plugin.Module} not implemented");
                        case (int)E.Modules.EXPORT_QUAVANEX_CUST:
                            throw new NotImplementedException($"{plugin.Module} not implemented");
                        case (int)E.Modules.EXPORT_CONTACTS:
                            throw new NotImplementedException($"{plugin.Module} not implemented");
                        // Builds an Excel export for one customer, filtered by the plugin's
                        // filters, then converts it to the CSV file the user chose. Every failure
                        // inside this block is caught by its own catch, so the outer catch never
                        // sees it.
                        case (int)E.Modules.EXPORT_DYNAMIC:
                        {
                            // perform actual export
                            try
                            {
                                // CustomerNr and Filters are read by reflection. The plugin's
                                // DataSource must expose both, with Filters typed as
                                // KeyValuePair<int, string>[]. Otherwise the lookup or cast
                                // throws, and like any failure in this block it is logged and
                                // reported to the user.
                                string custnr = cntrl.DataSource.GetType().GetProperty("CustomerNr").GetValue(cntrl.DataSource, null)?.ToString();
                                var src = cntrl.DataSource;
                                var filters = (KeyValuePair<int, string>[])cntrl.DataSource.GetType().GetProperty("Filters").GetValue(cntrl.DataSource, null);
                                // Any filter pair with key 0 makes the user confirm with Yes
                                // before the export goes on. Any other answer returns without
                                // exporting.
                                if (filters.Any(x => x.Key == 0))
                                {
                                    if (DialogResult.Yes
                                        != MessageBox.Show("Verkligen exportera alla", "Kan ta väldigt lång tid",
                                            MessageBoxButtons.YesNo))
                                    {
                                        return;
                                    }
                                }
                                // Each filter pair becomes one condition item. The value is the
                                // search text and the int key is cast to the registry enum, for
                                // example the pair (3, "abc") becomes an item with text "abc" and
                                // registry value 3. The conditions are initialised before they are
                                // passed on.
                                var searchfilter = new ExportArticleSearchConditionDynamic(filters.Select(x => new ExportArticleSearchConditionDynamicItem(x.Value, (RegisterVACommon.E.ExcelPadArticleSearchRegistry)x.Key)).ToArray());
                                                        searchfilter.Init(); 

                                using (var fri = new FileResource())
                                    {
                                        // GetTempFileName creates an empty .tmp file on disk.
                                        // ChangeExtension only alters the path string, so the
                                        // .xlsx path names a different file that the export then
                                        // writes.
                                        string temporaryFilenameWithExt = System.IO.Path.GetTempFileName();
                                        temporaryFilenameWithExt = Path.ChangeExtension(temporaryFilenameWithExt, "xlsx");
                                        fri.Filename = temporaryFilenameWithExt;
                                        // The arguments are in the same positional order as the
                                        // call in BtnExportPricelists_Click. Here they are: no
                                        // test run, the customer number in the search-text
                                        // position, an empty price source, a null extra price
                                        // list, all three exclude flags false, the ninth flag
                                        // true, and the dynamic search filter.
                                        await
                                            ApplicationController.ExportPricelists(
                                                false,
                                                fri.Filename,
                                                custnr,
                                                string.Empty,
                                                null,
                                                false,
                                                false,
                                                false,
                                                true,
                                                searchfilter
                                            );


                                        LogController.Instance.ItemInfo("Konvertera Excel-fil: " + fri.Filename + " ill CSV: " + dstfilename);
                                        (plugin as ITransformer).ConvertFile(fri.Filename, dstfilename, Array.Empty<string>());
                                        // Conversion problems are collected by the transformer
                                        // instead of thrown. So its error list is checked, each
                                        // entry is logged, and the run is failed by throwing.
                                        if ((plugin as ITransformer).GetErrors().Count() > 0)
                                        {
                                            LogController.Instance.ItemError("Fel uppstod i konverteringen");
                                            foreach (var item in (plugin as ITransformer).GetErrors())
                                            {
                                                LogController.Instance.ItemError(item.Key + " - " + item.Message);
                                            }
                                            throw new Exception("Misslyckades att konvertera fil");
                                        }
                                        LogController.Instance.ItemInfo("Klar med att konvertera Excel-fil till CSV");
                                    }
                            }
                            catch (Exception ex)
                            {
                                LogController.Instance.ItemError("Unable to export QuavaNex file", ex);
                                MessageBox.Show("Kunde inte exportera, se loggen för mer information.");
                            }

                            // After a handled failure or a success the switch exits and the method
                            // returns. The destination CSV is whatever the converter wrote.
                            break;
                        }
                        default:
                            throw new Exception(string.Format("Plugin not implemented for type: {0}", plugin.Module));
                    }
                    return;
                }
                else if (moduletype == E.ModuleTypes.IMPORT)
                {
                    // A file already chosen in the plugin's user control is used directly. The
                    // open dialog is only shown when that selection is blank.
                    selectedfile = plugin.GetUserControl().SelectedFile;
                    if (string.IsNullOrWhiteSpace(selectedfile))
                    {
                        openFileDialog.Filter = "Excel-Filer (.xlsx) | *.xlsx";
                        openFileDialog.DefaultExt = ".xlsx";
                        DialogResult dr = openFileDialog.ShowDialog();
                        if (dr != DialogResult.OK)
                        {
                            return;
                        }
                        selectedfile = openFileDialog.FileName;
                        if (string.IsNullOrWhiteSpace(selectedfile))
                        {
                            MessageBox.Show("Ingen fil har angivits");
                            return;
                        }
                    }
                    // res stays null if no import case assigns it. The tree update below then does
                    // nothing.
                    SaveToVismaResultsModel res = null;
                    using (var fri = new FileResource())
                    {
                        // The converter writes its Excel output to this temporary resource's file
                        // name, and the import reads it from there.
                        fri.ChangeExtension(".xlsx");
                        //Instansera och initiera von innan transform startas
                        var settingsmodel = plugin.GetUserControl().DataSource;
                        // Init must run before ConvertFile so the transformer works with the
                        // current settings from the user control.
                        plugin.Init(settingsmodel);
                        LogController.Instance.ItemInfo("Omvandlar fil.");
                        (plugin as ITransformer).ConvertFile(selectedfile, fri.Filename, Array.Empty<string>());
                        // Same error-list check as the export path. A throw here skips the import,
                        // the settings save and the file move, and reaches the outer catch.
                        if ((plugin as ITransformer).GetErrors().Count() > 0)
                        {
                            LogController.Instance.ItemError("Fel uppstod i konverteringen");
                            foreach (var item in (plugin as ITransformer).GetErrors())
                            {
                                LogController.Instance.ItemError(item.Key + " - " + item.Message);
                            }
                            throw new Exception("Misslyckades att konvertera fil");
                        }
                        LogController.Instance.ItemInfo("Konvertering klar, startar importrutin.");
                        // The transformer names the sheet it wrote, and each import reads that
                        // sheet.
                        string sheetname = (plugin as ITransformer).DestinationSheet;

                        switch (plugin.Module)
                        {
                            case (int)E.Modules.IMPORT_INVOICES:
                                res = await ApplicationController.ImportInvoices(fri.Filename, sheetname); ; break;
                            case (int)E.Modules.IMPORT_AGREEMENTS:
                                res = await ApplicationController.ImportAgreements(fri.Filename, sheetname); ; break;
                            case (int)E.Modules.IMPORT_SUPPLIER_INVOICES:
                                try
                                {
                                    // The global zero-invoice flag is switched off only for this
                                    // supplier import. The finally block sets it back to true
                                    // whatever it held before. A failure here is logged and passed
                                    // on to the outer catch, which shows it.
                                    RegisterVACommon.Globals.Instance.Settings.ImportInvoiceIgnoreZeroInvoices = false;
                                    // The extra false argument is passed only for supplier
                                    // invoices. The other invoice import uses the two-argument
                                    // overload.
                                    res = await ApplicationController.ImportInvoices(fri.Filename, sheetname, false);
                                }catch (Exception ex)
                                {
                                    LogController.Instance.ItemError("Kunde inte importerar fakturor", ex);
                                    throw;
                                }
                                finally
                                {
                                    RegisterVACommon.Globals.Instance.Settings.ImportInvoiceIgnoreZeroInvoices = true;
                                } ; break;
                            case (int)E.Modules.IMPORT_ARTICLES:
                                res = await ApplicationController.ImportArticles(fri.Filename, sheetname); break;
                            case (int)E.Modules.IMPORT_DISCOUNT_AGREEMENTS:
                                res = await ApplicationController.ImportDiscountAgreements(fri.Filename, sheetname); break;
                            case (int)E.Modules.IMPORT_PURCHASE_PRICES:
                                res = await ApplicationController.ImportPurchasePrices(fri.Filename, sheetname); break;
                            case (int)E.Modules.IMPORT_SALES_PRICES:
                                res = await ApplicationController.ImportPricelists(fri.Filename, sheetname); break;
                            default:
                                throw new Exception(string.Format("Plugin not implemented for type: {0}", plugin.Module));
                        }

                        // need to save settings so they are not lost when when application is closed:
                        string settingsfile = RegisterVACommon.Globals.Instance.GetCommonDataDir() + "\\plugins\\" + plugin.SettingsFilename;
                        // Reached only when no exception escaped the import switch.
                        plugin.SaveSettings(settingsfile);
                        // Moves the converted temporary workbook, not the user's source file, into
                        // the application's folder. This happens after the import has read it.
                        AppFilesHelper.MoveToFolder(fri.Filename);
                    }
                    // res is null when an import returned no result. In that case the tree
                    // and history are left as they were.
                    if (res != null)
                    {
                        // Clearing first leaves the new result as the tree's only root node. The
                        // Tag keeps the model so other handlers can reach the data behind the
                        // tree.
                        this.resTree.Nodes.Clear();
                        this.resTree.Nodes.Add(res.AsTree);
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
                        // History records the user's original file name, not the converted
                        // temporary file.
                        this.invoicesimporthist.Add(new Models.History.InvoiceImportHistory(res, selectedfile));
                        this.resTree.Tag = res;
                    }
                    return;
                }
                throw new NotImplementedException("Module type not implemented");
            }
            catch (Exception err)
            {
                // Shows every failure that escapes the plugin run, export or import, with the
                // exception's Message.
                MessageBox.Show(string.Format("Kunde inte importera fakturor från fil: {0:s}", err.Message));
            }
            finally
            {
                ((Control)this).BeginInvoke((Action)delegate
                {
                    // Queued with BeginInvoke, so it runs on the UI thread after the handler has
                    // returned. Exceptions in it are swallowed so that cleanup can never raise a
                    // second error.
                    try
                    {
                        ((Control)this).Cursor = Cursors.Default;
                        ((Control)this).ResumeLayout();
                        // Re-enables the button that started the run. This matches the disabling
                        // at the start, on every exit path.
                        if (sender is Control)
                        {
                            (sender as Control).Enabled = true;
                        }

                    }
                    catch
                    {
                        // do nothing
                    }

                });
            }
        }

        /// <summary>
        /// Expands the selected node and its direct children. Deeper levels are left as they were.
        /// With no node selected, SelectedNode is null and the resulting exception is shown in a
        /// message box.
        /// </summary>
        private void btnExpandTree_Click(object sender, EventArgs e)
        {
            try
            {
                resTree.SelectedNode.Expand();
                resTree.SelectedNode.Nodes.Cast<TreeNode>().ToList().ForEach(x => x.Expand());
            }
            catch (Exception err)
            {
                MessageBox.Show("Kunde inte expandera: " + err.Message);
            }
        }
        [Obsolete("This method has no caller")]
        private void button1_Click(object sender, EventArgs e)
        {
            this.resTree.CollapseAll();
        }
        /// <summary>
        /// A header click gives RowIndex -1, and Rows[-1] throws. The cast requires the row to be
        /// bound to an ArticleImportHistory. Both failures are swallowed by the empty catch, so
        /// such clicks do nothing.
        /// </summary>
        private void DGImportHistory_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            // check wether we are clicking on a results-cell:
            try
            {
                var cell = dgImportHistory.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var hist = (ArticleImportHistory)dgImportHistory.Rows[e.RowIndex].DataBoundItem;
                // Only button cells open the stored result. Clicks on other cells in a valid row
                // do nothing.
                if (cell is DataGridViewButtonCell)
                {
                    ShowResultsFor(hist);
                }
            }
            catch
            { }

        }

        /// <summary>
        /// Shows a stored result in the tree and keeps the model in Tag.
        /// </summary>
        private void ShowResultsFor(ArticleImportHistory theitem)
        {
            // Switches to the results tab before replacing the tree contents. A null ResultModel
            // throws to the caller before the tree is cleared.
            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
            this.resTree.Nodes.Clear();
            this.resTree.Nodes.Add(theitem.ResultModel.AsTree);
            this.resTree.Tag = theitem.ResultModel;
        }
        /// <summary>
        /// Same as above.
        /// </summary>
        private void ShowResultsFor(SupplierImportHistory theitem)
        {
            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
            this.resTree.Nodes.Clear();
            this.resTree.Nodes.Add(theitem.ResultModel.AsTree);
            this.resTree.Tag = theitem.ResultModel;
        }
        /// <summary>
        /// Same as above.
        /// </summary>
        private void ShowResultsFor(ContactImportHistory theitem)
        {
            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
            this.resTree.Nodes.Clear();
            this.resTree.Nodes.Add(theitem.ResultModel.AsTree);
            this.resTree.Tag = theitem.ResultModel;
        }
        /// <summary>
        /// Same as above.
        /// </summary>
        private void ShowResultsFor(ImportPurchasePricesHistory theitem)
        {
            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
            this.resTree.Nodes.Clear();
            this.resTree.Nodes.Add(theitem.ResultModel.AsTree);
            this.resTree.Tag = theitem.ResultModel;
        }
        /// <summary>
        /// Same as above.
        /// </summary>
        private void ShowResultsFor(CustomerImportHistory theitem)
        {
            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabPageResultsTree);
            this.resTree.Nodes.Clear();
            this.resTree.Nodes.Add(theitem.ResultModel.AsTree);
            this.resTree.Tag = theitem.ResultModel;
        }
        /// <summary>
        /// Exports price lists for the customer number in the search box to an Excel file chosen by
        /// the user. It records the outcome in pricelistexporthist and may open the file
        /// afterwards.
        /// </summary>
        private async void BtnExportPricelists_Click(object sender, EventArgs e)
        {
            try
            {
                SuspendLayout();
                Cursor = Cursors.WaitCursor;
                btnExportArticles.Enabled = false;
                // An empty customer number throws CancelException, which the matching catch below
                // logs and shows with its own message.
                if (string.IsNullOrWhiteSpace(tbExportPricelistsSearchText.Text))
                {
                    throw new CancelException("Inget kundnummer är angivet");
                }

                // The save dialog is prepared from the same setting that SetImportPath uses for
                // IMPORT_SALES_PRICES.
                SetExportPath(RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport);

                var dialogResult = saveFileDialog.ShowDialog();
                if (DialogResult.OK != dialogResult)
                {
                    // Cancelling returns through the outer finally only. SuspendLayout has then
                    // been called once and is matched by that finally's single ResumeLayout.
                    return;
                }
                string filename = saveFileDialog.FileName;

                // ToString throws if a combo box has no selected value. That exception reaches the
                // outer generic catch.
                string pricesource = exportCustomerPricesPriceSourceCB.SelectedValue.ToString();
                string extrapricelist = exportCustomerExtraPriceListCB.SelectedValue.ToString();
                // The first entry of the price source list is passed on as an empty price source,
                // not as its own value.
                if (exportCustomerPricesPriceSourceCB.SelectedIndex == 0)
                {
                    pricesource = string.Empty;
                }
                string searchtext = tbExportPricelistsSearchText.Text;

                // Failures of the export itself stop here. The user gets a message and a failed
                // history entry, and the outer catches never see them.
                try
                {
                    Application.DoEvents();
                    // Second SuspendLayout on this path. The inner and outer finally blocks each
                    // queue one ResumeLayout, so the calls stay balanced.
                    SuspendLayout();
                    Cursor = Cursors.WaitCursor;
                    // btnImportArticles is disabled only inside this try, and only the inner
                    // finally re-enables it.
                    btnImportArticles.Enabled = false;
                    await ApplicationController.ExportPricelists(exportCustomerPricesTestRunCheckBox.Checked, filename, searchtext, pricesource, extrapricelist, cbExcludeArticleWOPrice.Checked,
                        cbExcludeClosingFlag.Checked, cbExcludeInactive.Checked, false, null);
                    // A history entry marked true is added only after the awaited export completed
                    // without throwing.
                    pricelistexporthist.Add(new Models.History.ExportPricelistHistory(true, filename));

                    var openexcel = (RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes)RegisterVACommon.Globals.Instance.Settings.PricelistsExportOpenExcel;
                    // Any mode other than the two handled ones leaves the file unopened.
                    switch (openexcel)
                    {
                        case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.AlwaysOpenExcel:
                            ShellHelper.ShellExec(filename);
                            break;
                        case RegisterVACommon.E.ExcelPadOpenExcelAfterExportModes.AskIfUserWantsToOpenExcel:
                            var openExcelAnswer = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
                            if (DialogResult.Yes == openExcelAnswer)
                            {
                                ShellHelper.ShellExec(filename);
                            }
                            break;
                    }
                }
                catch
                {
                    MessageBox.Show("Kunde inte exportera artiklar till fil");
                    pricelistexporthist.Add(new Models.History.ExportPricelistHistory(false, filename));
                }
                finally
                {
                    // BeginInvoke itself can throw, for example when the form's handle no longer
                    // exists. That is logged at debug level instead of escaping into the outer
                    // catch.
                    try
                    {
                        ((Control)this).BeginInvoke((Action)(() =>
                        {
                            Cursor = Cursors.Default;
                            btnImportArticles.Enabled = true;
                            ResumeLayout();
                        }));
                    }
                    catch (Exception exception) { 
                        LogController.Instance.ItemDebug("Unable to get back from export", exception); 
                    }
                }
            }
            catch (CancelException err)
            {
                // Reached when the customer number is missing. The user sees the CancelException
                // text itself, not the generic export message.
                LogController.Instance.ItemError("Exporten avbröts." + err.Message, err);
                MessageBox.Show(err.Message);
            }
            catch (Exception err)
            {
                LogController.Instance.ItemError("Kunde inte exportera", err);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information.");
            }
            finally
            {
                ((Control)this).BeginInvoke((Action)(() =>
                {
                    try
                    {
                        ((Control)this).ResumeLayout();
                        Cursor = Cursors.Default;
                        btnExportArticles.Enabled = true;
                    }
                    catch
                    {
                    }

                }));
            }
        }
        /// <summary>
        /// Prepares openFileDialog from the default path setting of the given module, shows it, and
        /// on OK writes the chosen path into t. It returns true only when the user pressed OK.
        /// </summary>
        private bool SetImportPath(E.Modules e, TextBox t)
        {
            // Both fields are reset first so that a default from an earlier call for another
            // module cannot carry over into this one.
            openFileDialog.FileName = null;
            openFileDialog.InitialDirectory = null;
            switch (e)
            {
                case E.Modules.MANUAL_DELIVERY_IN:
                    {
                        // Each case follows the same rule. A setting with a file extension
                        // preselects that file name, and a setting naming an existing directory
                        // becomes the starting folder. A value such as "...\\data.xlsx" only sets
                        // FileName, while an existing folder path only sets InitialDirectory.
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.ManDelInDefaultImportPath))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.ManDelInDefaultImportPath;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.ManDelInDefaultImportPath))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.ManDelInDefaultImportPath;
                        }
                    }
                    break;
                case E.Modules.MANUAL_DELIVERY_OUT:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.ManDelOutDefaultImportPath))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.ManDelOutDefaultImportPath;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.ManDelOutDefaultImportPath))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.ManDelOutDefaultImportPath;
                        }
                    }
                    break;
                case E.Modules.IMPORT_ARTICLES:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath;
                        }
                    }
                    break;
                case E.Modules.IMPORT_PURCHASE_PRICES:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathImport;
                        }
                    }
                    break;

                case E.Modules.IMPORT_DISCOUNT_AGREEMENTS:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.DiscountDefaultImportPath))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.DiscountDefaultImportPath;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.DiscountDefaultImportPath))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.DiscountDefaultImportPath;
                        }
                    }
                    break;
                case E.Modules.IMPORT_SALES_PRICES:
                    {
                        // This case reads PricelistsDefaultPathExport, the setting
                        // BtnExportPricelists_Click also uses.
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport;
                        }
                    } break;
                case E.Modules.IMPORT_INVOICES:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.InvoicesDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.InvoicesDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.InvoicesDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.InvoicesDefaultPathImport;
                        }
                    }
                    break;
                case E.Modules.IMPORT_AGREEMENTS:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.AgreementsDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.AgreementsDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.AgreementsDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.AgreementsDefaultPathImport;
                        }
                    }
                    break;
                case E.Modules.IMPORT_CUSTOMERS:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathImport;
                        }
                    }
                    break;
                case E.Modules.IMPORT_SUPPLIERS:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathImport;
                        }
                    }
                    break;
                case E.Modules.IMPORT_CONTACTS:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathImport;
                        }
                    }
                    break;
                case E.Modules.IMPORT_CUSTOMER_ARTICLES:
                    {
                        if (System.IO.Path.HasExtension(RegisterVACommon.Globals.Instance.Settings.CustomerArticlesDefaultPathImport))
                        {
                            openFileDialog.FileName = RegisterVACommon.Globals.Instance.Settings.CustomerArticlesDefaultPathImport;
                        }
                        if (System.IO.Directory.Exists(RegisterVACommon.Globals.Instance.Settings.CustomerArticlesDefaultPathImport))
                        {
                            openFileDialog.InitialDirectory = RegisterVACommon.Globals.Instance.Settings.CustomerArticlesDefaultPathImport;
                        }
                    }
                    break;
                default:
                    // An unlisted module only logs a warning. The dialog is still shown, with no
                    // preset file or folder.
                    LogController.Instance.ItemWarning("SetImportPath() on non recognized enum " + e.ToString());
                    break;
            }
            var dr = openFileDialog.ShowDialog();

            if (DialogResult.OK == dr)
            {
                var f = openFileDialog.FileName;
                // The text box is left unchanged when the user cancels.
                t.Text = f;
            }

            return DialogResult.OK == dr;

        }

        private void btnSelectFileManDelIn_Click(object sender, EventArgs e)
        {
            // The returned bool is ignored, so a cancelled dialog simply leaves tbManualDelInPath
            // as it was.
            SetImportPath(E.Modules.MANUAL_DELIVERY_IN, tbManualDelInPath);
        }

        private void btnSelectFileManDelOut_Click(object sender, EventArgs e)
        {
            // Same as the inbound handler, filling tbManualDelOutPath from the outbound default
            // path.
            SetImportPath(E.Modules.MANUAL_DELIVERY_OUT, tbManualDelOutPath);
        }
    }
}
