/*
 * Builds the routine page of the main window. On load it binds one session-only history list per
 * routine to its grid and fills the three search-register combos from enums. It then lists the
 * built-in routines, enabled where they need no licence or the licence has the routine's feature,
 * followed by the settings entry and one entry per plugin. It subscribes to settings changes until
 * the form is disposed and sets up the search conditions and price list combos. The click handlers
 * export or import articles through ApplicationController. They lock their button and show a wait
 * cursor while working, record each run in the history grid, and always restore the UI in finally.
 */
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using RegisterVAPluginLib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ApplicationController = RegisterVAExcelPad.Controllers.ApplicationController;

namespace RegisterVAExcelPad
{
    public partial class MainGUI
    {
        /// <summary>
        /// The routine chosen last in the list, as E.Modules. The example files belong to it.
        /// </summary>
        private int lastidx;

        /// <summary>
        /// The entry "Inställningar" in the list; the host program opens its settings.
        /// </summary>
        public event EventHandler OpenSettings;

        /// <summary>
        /// One list per routine and direction; each is created in MainGUI_Load and bound as the
        /// DataSource of its grid, so an Add here shows up as a new grid row.
        /// </summary>
        private BindingList<ArticleExportHistory> articleexporthist;
        private BindingList<ArticleImportHistory> articleimporthist;
        private BindingList<ExportPricelistHistory> pricelistexporthist;
        private BindingList<PricelistImportHistory> pricelistimportthist;
        private BindingList<ExportPurchasePricesHistory> purchasepricesexporthist;
        private BindingList<ImportPurchasePricesHistory> purchasepricesimporthist;
        private BindingList<ManInHistory> maninhist;
        private BindingList<ManOutHistory> manouthist;
        private BindingList<ClearStockHistory> clearstockhist;
        private BindingList<DiscountExportHistory> discountexporthist;
        private BindingList<DiscountImportHistory> discountimporthist;
        private BindingList<InvoiceImportHistory> invoicesimporthist;
        private BindingList<CustomerExportHistory> customerexporthistory;
        private BindingList<CustomerImportHistory> customerimporthistory;
        private BindingList<SupplierExportHistory> supplierexporthistory;
        private BindingList<SupplierImportHistory> supplierimporthistory;
        private BindingList<ContactExportHistory> contactexporthistory;
        private BindingList<ContactImportHistory> contactimporthistory;
        private BindingList<VouchersImportHistory> voucherimporthistory;

        /// <summary>
        /// Fills the routine list, binds the history (it exists only during the session) and the search
        /// fields, and follows changes in the settings.
        /// </summary>
        private void MainGUI_Load(object sender, EventArgs e)
        {
            // Each assignment creates the list, keeps it in its field and binds it in one step, so
            // the field and the grid always share the same instance.
            dgExportHistory.DataSource = articleexporthist = new BindingList<ArticleExportHistory>();
            dgImportHistory.DataSource = articleimporthist = new BindingList<ArticleImportHistory>();
            dgExportPricelistHistory.DataSource = pricelistexporthist = new BindingList<ExportPricelistHistory>();
            dgImportPricelistsHist.DataSource = pricelistimportthist = new BindingList<PricelistImportHistory>();
            dgExportPurchasePricesHist.DataSource = purchasepricesexporthist = new BindingList<ExportPurchasePricesHistory>();
            dgImportPurchasePricesHist.DataSource = purchasepricesimporthist = new BindingList<ImportPurchasePricesHistory>();
            dgHistoryManDelIn.DataSource = maninhist = new BindingList<ManInHistory>();
            dgHistoryManDelOut.DataSource = manouthist = new BindingList<ManOutHistory>();
            dgHistoryClearStock.DataSource = clearstockhist = new BindingList<ClearStockHistory>();
            dgExportDiscountAgreements.DataSource = discountexporthist = new BindingList<DiscountExportHistory>();
            dgImportDiscountAgreement.DataSource = discountimporthist = new BindingList<DiscountImportHistory>();
            dgImportInvoicesHist.DataSource = invoicesimporthist = new BindingList<InvoiceImportHistory>();
            dgExportCustomers.DataSource = customerexporthistory = new BindingList<CustomerExportHistory>();
            dbviewImportCustomersHistory.DataSource = customerimporthistory = new BindingList<CustomerImportHistory>();
            dgExportSuppliers.DataSource = supplierexporthistory = new BindingList<SupplierExportHistory>();
            dbviewImportSuppliersHistory.DataSource = supplierimporthistory = new BindingList<SupplierImportHistory>();
            dgExportContacts.DataSource = contactexporthistory = new BindingList<ContactExportHistory>();
            dbviewImportContactsHistory.DataSource = contactimporthistory = new BindingList<ContactImportHistory>();
            dgVouchers.DataSource = voucherimporthistory = new BindingList<VouchersImportHistory>();
            dgExportCustomerArticles.DataSource = customerArticleExporthistory = new BindingList<CustomerArticleExportHistory>();
            dgImportCustomerArticles.DataSource = customerArticleImporthistory = new BindingList<CustomerArticleImportHistory>();

            // Each combo lists an enum's values as key/value pairs. The Key becomes SelectedValue,
            // which the handlers cast back to the enum, and the Value is the text shown.
            comboBoxSearchRegistrys.DataSource = EnumHelper.ToKeyValuePair(typeof(E.ExcelPadArticleSearchRegistry));
            cbExportPurchasePricesCond.DataSource = EnumHelper.ToKeyValuePair(typeof(E.ExcelPadPurchasePricesSearchRegistry));
            comboPricelistsRegistrys.DataSource = EnumHelper.ToKeyValuePair(typeof(E.ExcelPadPricelistSearchRegistry));
            foreach (var cb in new[] { comboBoxSearchRegistrys, cbExportPurchasePricesCond, comboPricelistsRegistrys })
            {
                cb.ValueMember = "Key";
                cb.DisplayMember = "Value";
            }

            // The articles, the sales prices and the example files need no licence; the others are
            // shown disabled when the licence lacks the routine's feature.
            var license = Globals.GetExcelImExportLicense();
            // These five are enabled whatever the licence says; the longer list below decides
            // which routines appear at all and in what order.
            var free = new[] { E.Modules.EXPORT_ARTICLES, E.Modules.IMPORT_ARTICLES, E.Modules.EXPORT_SALES_PRICES, E.Modules.IMPORT_SALES_PRICES, E.Modules.EXAMPLEFILES };
            foreach (var m in new[] { E.Modules.EXPORT_ARTICLES, E.Modules.IMPORT_ARTICLES, E.Modules.MANUAL_DELIVERY_IN, E.Modules.MANUAL_DELIVERY_OUT, E.Modules.CLEARSTOCK,
                E.Modules.EXPORT_SALES_PRICES, E.Modules.IMPORT_SALES_PRICES, E.Modules.EXAMPLEFILES, E.Modules.EXPORT_PURCHASE_PRICES, E.Modules.IMPORT_PURCHASE_PRICES,
                E.Modules.EXPORT_DISCOUNT_AGREEMENTS, E.Modules.IMPORT_DISCOUNT_AGREEMENTS, E.Modules.IMPORT_INVOICES, E.Modules.IMPORT_ORDER, E.Modules.IMPORT_AGREEMENTS,
                E.Modules.EXPORT_CUSTOMERS, E.Modules.IMPORT_CUSTOMERS, E.Modules.EXPORT_SUPPLIERS, E.Modules.IMPORT_SUPPLIERS, E.Modules.IMPORT_VOUCHERS,
                E.Modules.EXPORT_CONTACTS, E.Modules.IMPORT_CONTACTS, E.Modules.IMPORT_CUSTOMER_ARTICLES, E.Modules.EXPORT_CUSTOMER_ARTICLES })
            {
                // The second argument is true when the module is in the free list, or when the
                // licence reports its ModuleAttribute feature as on. A module without the
                // attribute passes a null feature.
                Add(m, free.Contains(m) || license.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(m)?.Feature));
            }
            // The Tag is the ShowSettings module as an int, unlike plugin entries whose Tag is the
            // IPlugin itself; that lets the two kinds of entry be told apart by Tag.
            lvModules.Items.Add(new ListViewItem { Text = "Inställningar", Group = lvModules.Groups["Övrigt"], Tag = (int)E.Modules.ShowSettings, ImageKey = "0-32.png" });
            // Called now for plugins already loaded, and again from OnPluginsLoaded for plugins
            // that arrive later.
            AddPlugins();
            if (PluginContainer.Instance != null)
            {
                // The handler is added only when a container exists; with no container, only the
                // AddPlugins call above runs, and it adds nothing.
                PluginContainer.Instance.OnPluginsLoaded += (s, a) => AddPlugins();
            }

            Globals.Instance.Settings.PropertyChanged += Settings_PropertyChanged;
            // Globals.Instance.Settings outlives the form, so without this unsubscribe it would
            // keep calling Settings_PropertyChanged on a disposed form.
            Disposed += (s, a) => Globals.Instance.Settings.PropertyChanged -= Settings_PropertyChanged;
            // The conditions are set once here from the current settings; after this,
            // Settings_PropertyChanged handles later changes.
            SetArticleCondRegistry();
            SetArticleCondText();
            SetPurchasepricesCondRegistry();
            SetPurchasePriceCondText();
            SetPLCondRegistry();
            SetPLCondText();
            // A failure to read the price lists is only logged, so the rest of the window still
            // loads.
            try
            {
                SetupPriceListCombos();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte läsa prislistorna från Visma", ex);
            }
        }

        /// <summary>
        /// One entry per plugin; the entry carries the plugin in Tag.
        /// </summary>
        private void AddPlugins()
        {
            // Existing plugin entries are removed first, so a repeated call rebuilds the group
            // instead of adding duplicates; ToList copies the matches so removing does not disturb
            // the enumeration.
            foreach (var item in lvModules.Items.Cast<ListViewItem>().Where(x => x.Tag is IPlugin).ToList())
            {
                lvModules.Items.Remove(item);
            }
            // With no container the loop runs over an empty sequence and the group stays empty.
            foreach (var plugin in PluginContainer.Instance?.Plugins ?? Enumerable.Empty<IPlugin>())
            {
                // The plugin's Module is cast to E.Modules to read its attribute; a missing
                // attribute makes export false, so such plugins get the download (import) icon.
                var export = AttributeHelper.GetAttribute<ModuleAttribute>((E.Modules)plugin.Module)?.ModuleType == E.ModuleTypes.EXPORT;
                lvModules.Items.Add(new ListViewItem
                {
                    Text = plugin.Title,
                    Group = lvModules.Groups["Tillägg"],
                    Tag = plugin,
                    ImageKey = export ? "uploadImage1.png" : "downloadImage1.png",
                    ForeColor = Defs.COLOR_ENABLED_FORECOLOR,
                    BackColor = Defs.COLOR_ENABLED_BACKCOLOR
                });
            }
        }

        /// <summary>
        /// Prepares the save dialog for an Excel file: a setting with a file extension becomes the file
        /// name, an existing folder becomes the start folder.
        /// </summary>
        private void SetExportPath(string path)
        {
            saveFileDialog.Filter = "Excel-Filer (.xlsx) | *.xlsx";
            saveFileDialog.DefaultExt = ".xlsx";
            // Both properties are reset first, so a file name or folder from an earlier export
            // does not carry over when the new setting is empty or points elsewhere.
            saveFileDialog.FileName = null;
            saveFileDialog.InitialDirectory = null;
            // Example: "C:\Export\artiklar.xlsx" has an extension and becomes the proposed file;
            // "C:\Export", if the folder exists, becomes the start folder; an empty or unknown
            // path sets neither.
            if (Path.HasExtension(path))
            {
                saveFileDialog.FileName = path;
            }
            if (Directory.Exists(path))
            {
                saveFileDialog.InitialDirectory = path;
            }
        }

        /// <summary>
        /// Exports the articles in the chosen search register that match the search text.
        /// </summary>
        private async void btnExportArticles_Click(object sender, EventArgs e)
        {
            // The outer try covers everything before and around the export, including the dialog;
            // the inner try handles failures of the export itself and records them in the history.
            try
            {
                Cursor = Cursors.WaitCursor;
                btnExportArticles.Enabled = false;
                SetExportPath(Globals.Instance.Settings.ArticlesExportDefaultPath);
                if (DialogResult.OK != saveFileDialog.ShowDialog())
                {
                    // Cancelling still passes through finally, which restores the cursor and the
                    // button.
                    return;
                }
                var path = saveFileDialog.FileName;
                try
                {
                    // The register is the combo's SelectedValue cast to the enum, and the search
                    // text narrows the articles within that register.
                    await ApplicationController.ExportArticles(path, (E.ExcelPadArticleSearchRegistry)comboBoxSearchRegistrys.SelectedValue, tbExportArticlesSearchText.Text);
                    // A history row is added only after the export has finished; the file is
                    // opened only after this.
                    articleexporthist.Add(new ArticleExportHistory(true, path));
                    // The setting is stored as a number and cast to the mode; Always opens the
                    // file and Ask asks first, while any other value opens nothing.
                    switch ((E.ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.ExportArticlesOpenExcel)
                    {
                        case E.ExcelPadOpenExcelAfterExportModes.Always:
                            ShellHelper.ShellExec(path);
                            break;
                        case E.ExcelPadOpenExcelAfterExportModes.Ask:
                            if (DialogResult.Yes == MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo))
                            {
                                ShellHelper.ShellExec(path);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte exportera artiklar", ex);
                    MessageBox.Show("Kunde inte exportera artiklar till fil: " + ex.Message);
                    // The failed attempt is recorded with the chosen path, so the history shows
                    // both successful and failed exports.
                    articleexporthist.Add(new ArticleExportHistory(false, path));
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte exportera", ex);
                MessageBox.Show("Kunde inte exportera, se loggen för mer information");
            }
            finally
            {
                Cursor = Cursors.Default;
                btnExportArticles.Enabled = true;
            }
        }

        /// <summary>
        /// Imports the articles in the file; with SelectSheetOnImport the user picks the sheet.
        /// </summary>
        private async void btnImportArticles_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                btnImportArticles.Enabled = false;
                // With an empty path box the user is asked for a file; if SetImportPath returns
                // false, the import stops. A path already in the box is used as it is.
                if (string.IsNullOrEmpty(tbImportArticlesPath.Text) && !SetImportPath(E.Modules.IMPORT_ARTICLES, tbImportArticlesPath))
                {
                    return;
                }

                SaveToVismaResultsModel result = null;
                // The sheet names are read from the file before the setting is checked, and they
                // fill the sheet dialog when one is shown.
                var sheets = ApplicationController.GetExcelSheets(tbImportArticlesPath.Text);
                if (Globals.Instance.Settings.SelectSheetOnImport)
                {
                    // The dialog is disposed when the using block ends, after the import that
                    // needs its chosen Sheet has run.
                    using (var dialog = new SelectExcelSheetDialog { StartPosition = FormStartPosition.CenterScreen, DataSource = sheets, Path = tbImportArticlesPath.Text })
                    {
                        if (DialogResult.OK != dialog.ShowDialog())
                        {
                            return;
                        }
                        if (string.IsNullOrEmpty(dialog.Sheet))
                        {
                            MessageBox.Show("Ett blad måste väljas");
                            return;
                        }
                        result = await ApplicationController.ImportArticles(tbImportArticlesPath.Text, dialog.Sheet);
                    }
                }
                else
                {
                    // Without sheet selection, only the path is passed and ApplicationController
                    // chooses the sheet.
                    result = await ApplicationController.ImportArticles(tbImportArticlesPath.Text);
                }

                // A history row is added only when the import returns; on an exception, only the
                // message box is shown and no row is added.
                var hist = new ArticleImportHistory(result, tbImportArticlesPath.Text);
                articleimporthist.Add(hist);
                // The results of this run are shown straight away from the same history entry that
                // was added to the grid.
                ShowResultsFor(hist);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Kunde inte importera artiklar från fil: {0:s}", ex.Message));
            }
            finally
            {
                Cursor = Cursors.Default;
                // The path box is cleared after every attempt, success or failure, so the next
                // click asks for a file again unless one is typed in.
                tbImportArticlesPath.Text = string.Empty;
                btnImportArticles.Enabled = true;
            }
        }
    }
}
