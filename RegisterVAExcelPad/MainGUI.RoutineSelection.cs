/*
 * Routes user actions in the main window to the module tabs. Selecting a module in the list view
 * switches the tab control to that module's page, after a license check for most modules, and
 * pressing Enter clicks the run button of the tab that is showing. The file also fills the two
 * customer price export combo boxes from the price list model. It copies changes to the settings
 * object's default search text and search registry properties into the matching text boxes and
 * combo boxes. Settings errors are logged and rethrown, while module switching errors are logged
 * at debug level and swallowed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using BELNOLIO.Adk;
using RegisterVACommon;
using RegisterVACommon.Helpers;
using System.Diagnostics;
using log4net;
using BELNOLIOCommonClasses.Helpers;
using RegisterVAPluginLib;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVAExcelPad
{
    public partial class MainGUI : DockContent
    {
     
        
       
        /// <summary>
        /// Handles Enter by checking the selected tab index against TabPages.IndexOf for each known
        /// tab, then clicking that tab's run button. Tabs without a branch here, such as sales
        /// price import, invoices, clear stock or vouchers, do nothing on Enter. Only the first
        /// matching branch runs, so each tab page starts at most one action per key press.
        /// </summary>
        private void MainGUI_KeyDown(object sender, KeyEventArgs e)
        {
            

            // Other keys skip the whole chain and pass through untouched.
            if (e.KeyCode == Keys.Enter)
            {
                // PerformClick raises the button's own Click handler, so the export or import runs
                // with the values currently in that tab's fields, exactly as a mouse click would.
                if (tabControlModules.SelectedIndex == tabControlModules.TabPages.IndexOf(tabExportArticles))
                {
                    btnExportArticles.PerformClick();
                }
                else if (tabControlModules.SelectedIndex == this.tabControlModules.TabPages.IndexOf(tabImportArticles))
                {
                    btnImportArticles.PerformClick();
                }
                else if (tabControlModules.SelectedIndex == this.tabControlModules.TabPages.IndexOf(tabExportPricelists))
                {
                    btnExportPricelists.PerformClick();
                }
                else if (tabControlModules.SelectedIndex == this.tabControlModules.TabPages.IndexOf(tabExportPurchasePrices))
                {
                    btnExportPurchasePrices.PerformClick();
                }
                else if (tabControlModules.SelectedIndex == this.tabControlModules.TabPages.IndexOf(tabImportPurchasePrices))
                {
                    btnImportPurchasePrices.PerformClick();
                }
                else if (tabControlModules.SelectedIndex == this.tabControlModules.TabPages.IndexOf(tabPageManulDelIn))
                {
                    btnImportManDelIn.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(tabPageManulDelOut))
                {
                    btnImportManDelOut.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabImportDiscountAgreements))
                {
                    btnImportDiscount.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabExportDiscountAgreements))
                {
                    btnExportDiscount.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabExportCustomers))
                {
                    btnExportCustomers.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabExportSuppliers))
                {
                    btnExportSuppliers.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex == ((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabImportSuppliers))
                {
                    btnImportSuppliers.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex ==((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabExportContacts))
                {
                    btnExportContacts.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex ==((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabImportContacts))
                {
                    btnImportContacts.PerformClick();
                }
                else if (((System.Windows.Forms.TabControl)tabControlModules).SelectedIndex ==((System.Windows.Forms.TabControl)tabControlModules).TabPages.IndexOf(this.tabExportCustomerArticles))
                {
                    btnExportCustomerArticles.PerformClick();
                }




                // The key is left unhandled, so after a button has been clicked the Enter press
                // still reaches other key handlers and the focused control.
                e.Handled = false;
            }


        }

        /// <summary>
        /// Fills the price source and extra price list combo boxes for the customer price export.
        /// It opens an admin controller and connects it to the Adk before reading the price list
        /// model. The using block disposes the controller once both combos are bound, and also if
        /// building or binding them throws.
        /// </summary>
        private void SetupPriceListCombos()
        {
            using (var ac = new RegisterVACommon.Controllers.ECAdminController())
            {

                ac.ConnectToAdk();
               // Projects each price list in the model into a GUI view model, copying only Code
               // and Text.
               var  priceLists =
              Models.Visma.PriceListsModel.Instance.PriceLists.Select(w => new Models.Gui.PriceListViewModel()
              {
                  Code = w.Code,
                  Text = w.Text
              }).ToList();


                // A separate copy is needed so that inserting the customer entry does not also
                // show up in the extra price list combo, which binds the original list.
                var priceSources = priceLists.ToList();
                // Index 0 of the price source combo is an extra "Kund" entry that stands for the
                // customer's own price list. Example: if the model holds lists A and B, the price
                // source combo gets [Kund, A, B] and the extra price list combo gets [A, B].
                priceSources.Insert(0, new Models.Gui.PriceListViewModel() { Code = "Kund", Text = "Kundens prislista" });

                // Binds arrays made at this point, so later changes to the lists do not reach the
                // combos.
                exportCustomerPricesPriceSourceCB.DataSource = priceSources.ToArray();
                exportCustomerExtraPriceListCB.DataSource = priceLists.ToArray();

                // Items are shown by their DisplayValue property, while Code, set as ValueMember
                // on the next line, is what SelectedValue returns, for example "Kund" for the
                // first entry.
                exportCustomerPricesPriceSourceCB.DisplayMember = "DisplayValue";
                exportCustomerPricesPriceSourceCB.ValueMember = "Code";


                // Same display and value mapping as the price source combo, so both combos report
                // a price list by its Code.
                exportCustomerExtraPriceListCB.DisplayMember = "DisplayValue";
                exportCustomerExtraPriceListCB.ValueMember = "Code";
            }

        }
       


        /// <summary>
        /// Reacts to settings changes by matching the changed property name as a string and
        /// refreshing the one control tied to it. Registry properties set a combo's SelectedValue,
        /// and filter properties set a text box. The names must match the settings property names
        /// exactly, and any other name is ignored. Exceptions from the setters propagate back to
        /// whoever raised PropertyChanged.
        /// </summary>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Articles export: the default registry goes to the registry combo and the default
            // filter goes to the search text box.
            if (e.PropertyName == "ArticlesExportDefRegistry")
            {
                SetArticleCondRegistry();
            }
            else if (e.PropertyName == "ArticlesExportDefFilter")
            {
                SetArticleCondText();
            }
            else if (e.PropertyName == "PurchasePricesExportDefFilterReg")
            {
                // Purchase price export: the property names end in Reg for the registry and have
                // no suffix for the filter text.
                SetPurchasepricesCondRegistry();
            }
            else if (e.PropertyName == "PurchasePricesExportDefFilter")
            {
                SetPurchasePriceCondText();

            }
            else if (e.PropertyName == "PricelistsExportDefFilterReg")
            {
                // Price list export follows the same registry and filter pairing as the articles
                // and purchase prices.
                SetPLCondRegistry();
            }
            else if (e.PropertyName == "PricelistsExportDefFilter")
            {
                SetPLCondText();
            }




        }
        /// <summary>
        /// Copies the current default purchase price filter from the global settings into the
        /// export search box. Any failure is logged with a message about setting the search value
        /// and then rethrown, so the caller still sees it.
        /// </summary>
        private void SetPurchasePriceCondText()
        {
            try
            {
                tbExportPurchasePricesSearchCond.Text = Globals.Instance.Settings.PurchasePricesExportDefFilter;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte sätta sökvärde från inställningarna", ex);
                throw;
            }
        }
        /// <summary>
        /// Copies the default article export filter into the article search text box, logging and
        /// rethrowing on failure.
        /// </summary>
        private void SetArticleCondText()
        {
            try
            {
                tbExportArticlesSearchText.Text = Globals.Instance.Settings.ArticlesExportDefFilter;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte sätta sökvärde från inställningarna", ex);
                throw;
            }
        }

        /// <summary>
        /// Selects the default article search registry by value. SelectedValue is matched against
        /// the Code-style ValueMember of the combo's bound items, so the setting must hold an item
        /// value, not its display text.
        /// </summary>
        private void SetArticleCondRegistry()
        {
            try
            {
                this.comboBoxSearchRegistrys.SelectedValue = Globals.Instance.Settings.ArticlesExportDefRegistry;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte välja sökregister från inställningarna", ex);
                throw;
            }
        }
        /// <summary>
        /// Selects the default purchase price registry in its combo by value, logging and
        /// rethrowing on failure like the other setters.
        /// </summary>
        private void SetPurchasepricesCondRegistry()
        {
            try
            {
                this.cbExportPurchasePricesCond.SelectedValue = Globals.Instance.Settings.PurchasePricesExportDefFilterReg;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte välja sökregister från inställningarna", ex);
                throw;
            }
        }
        private void Settings_PL_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Copies the default price list export filter into the price list search text box.
        /// </summary>
        private void SetPLCondText()
        {
            try
            {
                tbExportPricelistsSearchText.Text = Globals.Instance.Settings.PricelistsExportDefFilter;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte sätta sökvärde från inställningarna", ex);
                throw;
            }
        }

        /// <summary>
        /// Selects the default price list registry in the price list registry combo by its value.
        /// </summary>
        private void SetPLCondRegistry()
        {
            try
            {
                this.comboPricelistsRegistrys.SelectedValue = Globals.Instance.Settings.PricelistsExportDefFilterReg;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte välja sökregister från inställningarna", ex);
                throw;
            }
        }
        /// <summary>
        /// Switches the module view when an item in the module list is selected. An item's Tag is
        /// either an IPlugin, which goes to the plugin's tab, or a numeric module id, which is
        /// dispatched through the switch. For most ids, outside administrator mode the license
        /// feature named by the module's ModuleAttribute must be enabled before the tab changes.
        /// Afterwards the header text and the example button come from the same attribute. The
        /// finally block always re-enables the list, clears the selection and reattaches this
        /// handler, including after early returns.
        /// </summary>
        private void lvModules_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // ItemSelectionChanged fires for deselection too, including the deselect done in the
            // finally block, and only selections are handled.
            if (!e.IsSelected)
            {
                return;
            }

            try
            {
                // Detaching the handler and disabling the list keeps the deselect in the finally
                // block, and any clicks during the switch, from starting this handler again while
                // it runs.
                lvModules.ItemSelectionChanged -= lvModules_ItemSelectionChanged;
                lvModules.Enabled = false;
                // The license is fetched once up front and shared by every license check below,
                // even for modules that do not need one.
                var license = Globals.GetExcelImExportLicense();
                ListView listView = sender as ListView;

                // Plugin items take their own path: the tab index comes from GetIndexForPlugin,
                // the header shows the plugin title and the example button is hidden. The return
                // skips the switch and the attribute lookup, and lastidx is left unchanged.
                if (listView.SelectedItems[0].Tag is IPlugin)
                {
                    IPlugin plugin = listView.SelectedItems[0].Tag as IPlugin;
                    var idx = GetIndexForPlugin(plugin);
                    this.tabControlModules.SelectedIndex = idx;
                    labelHeader.Text = plugin.Title;
                    btnOpenExample.Visible = false;
                    return;
                }
                // Other items carry a module id in Tag. If Convert.ToInt32 cannot convert it, the
                // exception is caught below and only logged. The id is stored in lastidx before
                // any license check, so it is recorded even when access is then refused.
                var m = Convert.ToInt32((sender as ListView).SelectedItems[0].Tag);
                lastidx = m;
                switch (m)
                {
                    // Articles import and export and sales price import and export switch tabs
                    // without any license check.
                    case (int)E.Modules.IMPORT_ARTICLES:
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportArticles);
                        break;

                    case (int)E.Modules.EXPORT_ARTICLES:
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportArticles);
                        break;
                    // The example files entry opens the example folder through the shell and
                    // leaves the current tab unchanged. The header and example button are still
                    // updated from its attribute after the switch.
                    case (int)E.Modules.EXAMPLEFILES:
                        ShellHelper.ShellExec(AppFilesHelper.GetExampleFilesFolder());
                        break;

                    case (int)E.Modules.EXPORT_SALES_PRICES:
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportPricelists);
                        break;
                    case (int)E.Modules.IMPORT_SALES_PRICES:
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportPricelists);
                        break;
                    // License-gated pattern: when not in administrator mode, the feature name from
                    // the module's ModuleAttribute is looked up on the license. If
                    // GetFeatureAsBool returns false, a message naming the module's description is
                    // shown and the method returns without changing the tab. The return also skips
                    // the header update, so the previous module's header stays.
                    case (int)E.Modules.IMPORT_INVOICES:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_INVOICES)?.Feature) == false)
                                {
                                    // The message text uses the Description from the same
                                    // ModuleAttribute that supplied the feature name.
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_INVOICES)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportInvoices);
                        }
                        break;
                    // Order import goes through the same license check as invoices, using its own
                    // feature.
                    case (int)E.Modules.IMPORT_ORDER:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_ORDER)?.Feature) == false)
                                {


                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_ORDER)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }

                            // Order import opens the invoice import tab.
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabImportInvoices);
                        }
                        break;

                    // Agreement import is gated by its own feature before its tab is shown.
                    case (int)E.Modules.IMPORT_AGREEMENTS:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_AGREEMENTS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_AGREEMENTS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabImportAgreements);
                        }
                        break;


                    // Settings are not a tab: the OpenSettings event is raised, only if it has
                    // subscribers, with null event args, and the current tab stays as it is.
                    case (int)E.Modules.ShowSettings:
                        OpenSettings?.Invoke(this, null);

                        break;
                    // This case has no braces but follows the same license check and early return
                    // as the braced cases.
                    case (int)E.Modules.MANUAL_DELIVERY_OUT:
                        if (Globals.Instance.AdministratorMode == false)
                        {
                            if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.MANUAL_DELIVERY_OUT)?.Feature) == false)
                            {
                                MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.MANUAL_DELIVERY_OUT)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                return;
                            }
                        }
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabPageManulDelOut);
                        break;
                    case (int)E.Modules.MANUAL_DELIVERY_IN:
                        if (Globals.Instance.AdministratorMode == false)
                        {
                            if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.MANUAL_DELIVERY_IN)?.Feature) == false)
                            {
                                MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.MANUAL_DELIVERY_IN)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                return;
                            }
                        }
                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabPageManulDelIn);
                        break;

                    // Clear stock needs its own license feature before the clear stock tab is
                    // shown.
                    case (int)E.Modules.CLEARSTOCK:

                        if (Globals.Instance.AdministratorMode == false)
                        {
                            if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.CLEARSTOCK)?.Feature) == false)
                            {
                                MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.CLEARSTOCK)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                return;
                            }
                        }

                        this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabClearStock);
                        break;

                    // Purchase price import and export each check their own feature, so a license
                    // can allow one direction without the other.
                    case (int)E.Modules.IMPORT_PURCHASE_PRICES:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_PURCHASE_PRICES)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_PURCHASE_PRICES)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabImportPurchasePrices);

                        }
                        break;
                    case (int)E.Modules.EXPORT_PURCHASE_PRICES:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_PURCHASE_PRICES)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_PURCHASE_PRICES)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(tabExportPurchasePrices);

                        }
                        break;

                    // Discount agreement import and export are licensed separately as well.
                    case (int)E.Modules.IMPORT_DISCOUNT_AGREEMENTS:
                        {
                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_DISCOUNT_AGREEMENTS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_DISCOUNT_AGREEMENTS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportDiscountAgreements);


                        }
                        break;
                    case (int)E.Modules.EXPORT_DISCOUNT_AGREEMENTS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_DISCOUNT_AGREEMENTS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_DISCOUNT_AGREEMENTS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportDiscountAgreements);

                        }
                        break;
                    // Customer, supplier, contact and customer article modules repeat the same
                    // check, each with the feature from its own enum value.
                    case (int)E.Modules.EXPORT_CUSTOMERS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CUSTOMERS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CUSTOMERS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportCustomers);

                        }
                        break;

                    case (int)E.Modules.IMPORT_CUSTOMERS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CUSTOMERS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CUSTOMERS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.TabImportCustomers);
                        }
                        break;
                    case (int)E.Modules.EXPORT_SUPPLIERS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_SUPPLIERS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_SUPPLIERS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportSuppliers);

                        }
                        break;
                    case (int)E.Modules.IMPORT_SUPPLIERS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_SUPPLIERS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_SUPPLIERS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportSuppliers);

                        }
                        break;

                    // Voucher import is gated by its own feature before the voucher tab opens.
                    case (int)E.Modules.IMPORT_VOUCHERS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_VOUCHERS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_VOUCHERS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportVouchers);
                        }
                        break;
                    case (int)E.Modules.EXPORT_CONTACTS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CONTACTS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CONTACTS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportContacts);
                        }
                        break;
                    case (int)E.Modules.IMPORT_CONTACTS:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CONTACTS)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CONTACTS)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportContacts);
                        }
                        break;
                    case (int)E.Modules.EXPORT_CUSTOMER_ARTICLES:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CUSTOMER_ARTICLES)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.EXPORT_CUSTOMER_ARTICLES)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabExportCustomerArticles);
                        }
                        break;
                    // Customer article import has its own feature, separate from customer article
                    // export.
                    case (int)E.Modules.IMPORT_CUSTOMER_ARTICLES:
                        {

                            if (Globals.Instance.AdministratorMode == false)
                            {
                                if (license.GetFeatureAsBool(AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CUSTOMER_ARTICLES)?.Feature) == false)
                                {
                                    MessageBox.Show("Du har ingen licens för \"" + AttributeHelper.GetAttribute<Attributes.ModuleAttribute>(E.Modules.IMPORT_CUSTOMER_ARTICLES)?.Description + "\". Kontakta DraraLix för att aktivera.");
                                    return;
                                }
                            }
                            this.tabControlModules.SelectedIndex = this.tabControlModules.TabPages.IndexOf(this.tabImportCustomerArticles);
                        }
                        break;
                    // An id with no case throws, and the catch below logs it at debug level only,
                    // so the user sees no message and the tab does not change.
                    default:

                        throw new NotImplementedException("Inte implementerad");

                }

                // The example button is hidden first and shown again only when the module's
                // attribute has HasExample set. An empty or missing description leaves the header
                // text as it was.
                btnOpenExample.Visible = false;
                // The attribute is looked up by casting the stored id back to the module enum, the
                // same attribute used for the license check.
                var attr = AttributeHelper.GetAttribute<Attributes.ModuleAttribute>((E.Modules)m);
                if (attr != null)
                {
                    if (!string.IsNullOrEmpty(attr.Description))
                    {
                        labelHeader.Text = attr.Description;
                    }
                    if (attr.HasExample)
                    {
                        btnOpenExample.Visible = true;

                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and not rethrown, so a failed switch leaves
                // the window in use with the previous tab.
                LogController.Instance.ItemDebug("Kunde inte byta modul", ex);
            }
            finally
            {
                // Runs on every exit path, including the license refusal returns and the plugin
                // return, so the list can never stay disabled or detached.
                lvModules.Enabled = true;
                // Clearing the selection lets the user click the same module again and get a new
                // selection event. When nothing is selected, SelectedItems[0] throws, and the
                // empty catch ignores that.
                try
                {
                    (sender as ListView).SelectedItems[0].Selected = false;
                }
                catch
                {


                }
                // Reattached only after the deselect above, so that deselect does not run this
                // handler again.
                lvModules.ItemSelectionChanged += lvModules_ItemSelectionChanged;
            }
        }
    
    }
}
