/*
 * Handles events for a settings control whose values live in the shared singleton
 * RegisterVACommon.Globals.Instance, so every change here is seen by the rest of the program.
 * Folder-browser buttons write the chosen folder into one path setting each. The mapping-mode
 * combos store the mode and show the custom mapping editor only when the mode is custom and export
 * mapping is enabled. Reset buttons write default rules and then refresh the bound controls.
 * ValidateSettings checks article mappings, then pricelist mappings, then pricelist indexes, and
 * stops at the first failure, switching the tabs to where the child control now marks the faulty
 * rows.
 */
using BELNOLIOCommonClasses.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RegisterVACommon.DataTypes;

namespace RegisterVALauncher.UserControls
{
    public partial class ExcelPadSettings:System.Windows.Forms.UserControl
    {      
        /// <summary>
        /// Only logs the binding error with its exception. The user gets no dialog from this
        /// handler.
        /// </summary>
        private void BindingSource_DataError(object sender, System.Windows.Forms.BindingManagerDataErrorEventArgs e)
        {
            LogController.Instance.ItemError("Bindningsfel uppstod i inställningar: " + e.Exception.Message, e.Exception);
        }

        /// <summary>
        /// Stores the selected pricelist mapping mode and shows the mapping editor only for mode 1
        /// while exportmappningenabled is true. For example, mode 1 with the flag false shows the
        /// license label and leaves the editor disabled. Any other mode hides the editor.
        /// </summary>
        private void comboExportPricelistsMappingsmode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SuspendLayout();
                // The combo items must be KeyValuePair<int, string>. With no selection, the
                // unboxing throws, and the catch below reports it.
                var pricelistMappingMode = ((KeyValuePair<int, string>)comboExportPricelistsMappingsmode.SelectedItem).Key;

                // The mode is saved before the license check, so a custom mode is kept even when
                // the editor stays locked.
                RegisterVACommon.Globals.Instance.Settings.ExportPricelistsMappingsMode = pricelistMappingMode;
                
                // Every path starts with the label hidden and the editor disabled. Only the fully
                // allowed custom branch undoes this.
                labelExportPricelistManualLicense.Visible = false;
                var uc = ucPricelistMappings;
                uc.Enabled = false;
                
                if (pricelistMappingMode == 1)
                {
                    //custom - Du dras környckeln till att registrera egna mappningar här
                    if (!exportmappningenabled)
                    {
                        labelExportPricelistManualLicense.Visible = true;
                        // The early return still runs the finally block, so ResumeLayout always
                        // pairs with the SuspendLayout above. The editor's Visible state is left
                        // as it was.
                        return;
                    }

                    uc.Enabled = true;
                    uc.Dock = DockStyle.Fill;
                    // The editor is bound directly to the global mapping list, so edits land in
                    // the same list that ValidateSettings checks.
                    uc.DataSource = RegisterVACommon.Globals.Instance.ExportPricelistsMappings;
                    uc.Visible = true;
                }
                else
                {
                    // The editor is also left disabled from the reset step above.
                    ucPricelistMappings.Visible = false;
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug("Kunde inte visa/dölja fältmappningar", ex);
                MessageBox.Show("Kunde inte visa/gömma panel för fältmappning");
            }
            finally {
                // Runs on normal exit, on the early return and after an exception, so layout is
                // never left suspended.
                ResumeLayout();
            }
        }

        /// <summary>
        /// Reports a failed binding by naming the bound property and the error text.
        /// </summary>
        private void ExcelPadSettings_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            if(e.Exception != null)
            {
                MessageBox.Show("Bindningsfel för: " + e.Binding.PropertyName + "-" + e.ErrorText);
            }
        }

        /// <summary>
        /// This pattern repeats for every path button. One shared folderbrowser dialog is used, and
        /// only an OK result writes the setting, so Cancel leaves the stored path unchanged.
        /// </summary>
        private void btnDefaultImportArticles_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath = folderbrowser.SelectedPath;
            }
        }

        private void btnDefaultExportArticles_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.ArticlesDefaultImportPath = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Works like the pricelist handler but for article mappings. It also shows a wait cursor,
        /// which the finally block restores even after the early return.
        /// </summary>
        private void comboExportArticlesMappingsmode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SuspendLayout();
                Cursor = Cursors.WaitCursor;
                var articleMapping = ((KeyValuePair<int, string>)comboExportArticlesMappingsmode.SelectedItem).Key;
                
                RegisterVACommon.Globals.Instance.Settings.ExportArticlesMappingMode = articleMapping;
                labelExportArticleManualLicense.Visible = false;
                var uc = ucArticlesMappings;
                uc.Enabled = false;
                if (articleMapping == 1)
                {
                    //custom - Du dras környckeln till att registrera egna mappningar här
                    if (!exportmappningenabled)
                    {
                        labelExportArticleManualLicense.Visible = true;
                        return;
                    }

                    uc.Enabled = true;
                    uc.Dock = DockStyle.Fill;
                    uc.DataSource = RegisterVACommon.Globals.Instance.ExportArticlesMappings;
                    uc.Visible = true;
                }
                else
                {
                    ucArticlesMappings.Visible = false;
                }                
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug("Kunde inte visa/dölja fältmappningar", ex);
                MessageBox.Show("Kunde inte visa/gömma panel för fältmappning");
            }
            finally {
                Cursor = Cursors.Default;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Writes the default article rules into the settings object. Any failure is shown with its
        /// message and nothing is rethrown.
        /// </summary>
        private void btnResetRulesDef_Click(object sender, EventArgs e)
        {
            try
            {
                RegisterVACommon.Globals.Instance.Settings.SetDefaultRulesArticles();

                // SetDefaultRulesArticles changes the settings object directly, so the bound
                // controls re-read the values.
                ReadBoundValues(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kunde inte återställa: " + ex.Message);
            }
        }

        private void btnDefaultExportPricelists_click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();
            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.PricelistsDefaultPathExport = folderbrowser.SelectedPath;
            }
        }   

        #region Validering av fliken

        /// <summary>
        /// Returns false at the first failing check, in a fixed order. Checks after a failure do
        /// not run, so their child controls keep whatever error marks they showed before.
        /// </summary>
        public bool ValidateSettings()
        {
            if (!this.ValidateMappings(RegisterVACommon.Globals.Instance.ExportArticlesMappings.ToArray(), ucArticlesMappings))
            {
                // Brings the user to the tab page where the article mapping editor now shows the
                // marked rows.
                tabModulesInner.SelectedIndex = tabModulesInner.TabPages.IndexOf(tabExportArticles);
                tabControlExportArticles.SelectedIndex = tabControlExportArticles.TabPages.IndexOf(tabExportArticlesMappings);
                
                return false;
            }
            if (!this.ValidateMappings(RegisterVACommon.Globals.Instance.ExportPricelistsMappings.ToArray(), ucPricelistMappings))
            {
                tabModulesInner.SelectedIndex = tabModulesInner.TabPages.IndexOf(tabExportPricelists);
                tabControlExportPricelists.SelectedIndex = tabControlExportPricelists.TabPages.IndexOf(tabExportPricelistsMappings);
                
                return false;
            }
            if (!this.ValidatePricelists(RegisterVACommon.Globals.Instance.PricelistSettings))
            {
                // Pricelist index errors are shown on the pricelists page inside the articles tab,
                // not on the pricelist export tab.
                tabModulesInner.SelectedIndex = tabModulesInner.TabPages.IndexOf(tabExportArticles);                
                tabControlExportArticles.SelectedIndex = tabControlExportArticles.TabPages.IndexOf(tabExportArticlesPricelists);
                
                return false;
            }
            return true;
        }

        /// <summary>
        /// Groups the global pricelist settings by Idx and treats any Idx used more than once as an
        /// error. For example, Idx values 1, 2, 2, 3 give the duplicate set {2} and a result of
        /// false.
        /// </summary>
        private bool ValidatePricelists(List<RegisterVACommon.DataTypes.PricelistSetting> pricelistSettings)
        {
            try
            {
                // Clears old marks first, so only the current duplicates stay flagged.
                this.ucPricelists1.ResetErrors();

                //Get duplicates

                var duplicates = RegisterVACommon.Globals.Instance.PricelistSettings
                    .GroupBy(x => x.Idx)
                    .Where(x => x.Count() > 1)
                    .Select(x => x.Key);

                // duplicates is a deferred query. AddErrors and the Count below each enumerate it
                // again over the current list.
                this.ucPricelists1.AddErrors(duplicates);

                return duplicates.Count() == 0;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte validera prislistor", ex);
                // The error is logged and then rethrown, so ValidateSettings and its caller see
                // the exception instead of a false result.
                throw;
            }
        }

        /// <summary>
        /// Collects error messages per mapping Guid from two sources: the item's own Validate()
        /// string, where a non-empty value means an error, and a shared ExcelSheet/ExcelColumn
        /// pair. For example, mappings A and B on Sheet1/column C plus a valid C on Sheet1/column D
        /// give A and B one duplicate message each, and the result is false.
        /// </summary>
        private bool ValidateMappings(MappingSettingItem[] mappings, UCMappings uc)
        {
            try
            {
                uc.ResetErrors();
                #region Validering av mappningarna
                var dict = new Dictionary<Guid, List<String>>();
                // ToDictionary throws if two mappings share a Guid. That exception is logged and
                // rethrown below.
                var mappingErrors = mappings.ToDictionary(x => x.Guid, x => x.Validate());

                // Every member of a duplicated sheet/column group is marked, not only the later
                // ones, so all clashing rows show the message.
                var duplicates = new HashSet<Guid>(
                            mappings.GroupBy(x => new { x.ExcelSheet, x.ExcelColumn })
                                .Where(x => x.Count() > 1)
                                .SelectMany(
                                    x =>
                                        x.Select(
                                            y => y.Guid)));

                foreach (var item in mappingErrors)
                {
                    // A null or empty result from Validate() means the mapping passed its own
                    // checks.
                    if (!String.IsNullOrEmpty(item.Value))
                    {
                        if (!dict.ContainsKey(item.Key))
                        {
                            dict.Add(item.Key, new List<string>());
                        }
                        dict[item.Key].Add(item.Value);
                    }
                }

                foreach (var item in duplicates)
                {
                    // A Guid can already hold a Validate message from the loop above, so the
                    // duplicate message is appended to that list.
                    if (!dict.ContainsKey(item))
                    {
                        dict.Add(item, new List<string>());
                    }
                    dict[item].Add("Det finns duplicerade mappningar för kolumn/blad");
                }

                uc.AddErrors(dict);

                #endregion

                // Valid only when no Guid collected any message. An empty mapping array therefore
                // returns true.
                return dict.Keys.Count == 0;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte validera mappningar", ex);
                throw;
            }
        }

        private void tabImportArticlesPricelists_Click(object sender, EventArgs e)
        {

        }
        #endregion


        private void btnDefaultExportPurchasePrices_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathExport = folderbrowser.SelectedPath;
            }
        }

        private void btnDefaultImportPurchasePrices_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.PurchasePricesDefaultPathImport = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Writes the default purchase price rules and then refreshes the bound controls. A failure
        /// is shown in a message box.
        /// </summary>
        private void btnResetDefault_Click(object sender, EventArgs e)
        {
            try
            {

                RegisterVACommon.Globals.Instance.Settings.SetDefaultRulesPurchasePrices();

                // The controls re-read the settings so they show the defaults just written.
                ReadBoundValues(this);
                
            }
            catch (Exception ex)
            {
                
                MessageBox.Show("Kunde inte återställa: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores the chosen folder in ArticlesExportDefaultPath, following the same OK-only
        /// pattern.
        /// </summary>
        private void btnDefaultExportArticles_Click_1(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.ArticlesExportDefaultPath = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Sets the default export folder for discounts.
        /// </summary>
        private void btnExportDSelectPath_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.DiscountDefaultPathExport = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Sets the default import folder for discounts.
        /// </summary>
        private void btnImportDSelectPath_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.DiscountDefaultImportPath = folderbrowser.SelectedPath;
            }
        }

        private void btnImportInvoiceSelectPath_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Sets the default export folder for customers. The two handlers below do the same for
        /// suppliers and contacts.
        /// </summary>
        private void btnDefaultExportCustomers_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathExport = folderbrowser.SelectedPath;
            }
        }

        private void btnDefaultExportSuppliers_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathExport = folderbrowser.SelectedPath;
            }
        }

        private void btnDefaultExportContacts_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathExport = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// The sender is passed on so the toggle reads the combo that raised the event.
        /// </summary>
        private void cbImportArticlesKey_SelectedIndexChanged(object sender, EventArgs e)
        {
            ToggleImportArticleKeyFields(sender);
        }

        /// <summary>
        /// Enables the custom key column and SQL field only when the selected key equals
        /// E.ExcelPadImportArticlesKey.Custom, and disables them for any other key.
        /// </summary>
        private void ToggleImportArticleKeyFields(object sender)
        {
            try
            {
                // SelectedValue must unbox to int. If it is null, for example before binding has
                // filled the combo, the exception goes to the empty catch and the fields keep
                // their current state.
                var key = (int)((ComboBox)sender).SelectedValue;

                if (key != (int)E.ExcelPadImportArticlesKey.Custom)
                {
                    cbImportArticlesCustomFieldExcelCol.Enabled = false;
                    tbImportArticlesCustomFieldSQL.Enabled = false;
                }
                else
                {
                    cbImportArticlesCustomFieldExcelCol.Enabled = true;
                    tbImportArticlesCustomFieldSQL.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-applies the toggle each time the tab is entered, so the fields match the current key
        /// even if the selection never changed while the tab was shown.
        /// </summary>
        private void tabControlImportArticles_Enter(object sender, EventArgs e)
        {
            ToggleImportArticleKeyFields(cbImportArticlesKey);
        }

        /// <summary>
        /// The panel's enabled state follows the checkbox. Disabling first and then enabling only
        /// when checked gives the same result as assigning Checked.
        /// </summary>
        private void cbImportVouchersMappings_CheckedChanged(object sender, EventArgs e)
        {
            pVoucherMappings.Enabled = false;
            // The sender is cast with as, so a sender that is not a CheckBox would give a
            // NullReferenceException here.
            if ((sender as CheckBox).Checked)
            {
                pVoucherMappings.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the default import folder for agreements.
        /// </summary>
        private void btnImportAgreementSelectPath_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.AgreementsDefaultPathImport = folderbrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Sets the default import folder for customers. The two handlers below do the same for
        /// suppliers and contacts.
        /// </summary>
        private void btChooseStandardFilePathImportCustomer_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.CustomersDefaultPathImport = folderbrowser.SelectedPath;
            }
        }

        private void btChooseStandardFilePathImportSupplier_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.SuppliersDefaultPathImport = folderbrowser.SelectedPath;
            }
        }

        private void btChooseStandardFilePathImportContact_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = folderbrowser.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                RegisterVACommon.Globals.Instance.Settings.ContactsDefaultPathImport = folderbrowser.SelectedPath;
            }
        }


        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base class
        /// release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components can be null when no container was created, hence the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
