/*
 * Binds the settings page for Excel import and export to one shared settings object when the
 * control loads. A licence check runs first and its failure is only logged. The method then builds
 * key and text arrays from the rule and mapping-mode enums, and removes routines from the routine
 * combo for licence features that are off, unless administrator mode is on. Each section is bound
 * in its own try block, and a failure in one shows a message box but does not stop the blocks
 * after it. Nearly every binding writes each change straight back to the settings. Many combo and
 * checkbox bindings report completion to one shared handler.
 */
using BelnolioAdkLib;
using BELNOLIOCommonClasses;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVALauncher.UserControls;
using RegisterVAPluginLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    public partial class ExcelPadSettings : UserControl
    {
        /// <summary>
        /// Does all of the page's setup in one pass: the licence check, the shared rule arrays,
        /// filtering of the routine list, then one try block per settings section. Each section
        /// block catches its own exception and shows the exception text in a message box, so one
        /// faulty binding costs only the rest of that section. The blocks run in order, and later
        /// ones read the rule arrays filled by the first, so the first block has to stay first.
        /// </summary>
        private void ExcelPadSettings_Load(object sender, EventArgs e)
        {
            // A failing licence check is only logged. Load goes on and binds every setting, so the
            // page still opens.
            try
            {
                // The result of CheckLicense is not kept here. The routine filtering further down
                // asks Globals for the licence again, and no variable used below depends on this
                // call succeeding.
                this.CheckLicense();
            }
            catch (Exception ex)
            {
                // Only this failure is written to the log. Every binding block below reports its
                // failure in a message box and writes nothing to the log.
                LogController.Instance.ItemError("Kunde inte validera license", ex);
            }
            // The rule lists start as empty arrays. If building them throws in the first block,
            // the later blocks bind empty combos instead of failing on null.
            KeyValuePair<int, string>[] notExistsRules = new KeyValuePair<int, string>[0];
            KeyValuePair<int, string>[] existsRules = new KeyValuePair<int, string>[0];
            // Many combos on several pages read these three arrays. mappingModes feeds the article
            // and price list mapping-mode combos, and existsRules and notExistsRules feed every
            // if-exists and if-not-exists combo from articles through customer articles. Each use
            // takes a ToArray copy, so none of these originals is bound to a control.
            KeyValuePair<int, string>[] mappingModes = new KeyValuePair<int, string>[0];
            // The DataError handler is attached before DataSource is assigned, so errors raised
            // during the first bind are routed to it and not thrown out of Load.
            this.bindingSource.DataError += new BindingManagerDataErrorEventHandler(this.BindingSource_DataError);
            // Each section has its own try block, so a binding that fails in one routine's
            // settings does not stop the following routines from being bound.
            try
            {
                // Every binding below targets this one settings object. With OnPropertyChanged,
                // each edit is written to the settings immediately, not on leaving the control.
                this.bindingSource.DataSource = (object)Globals.Instance.Settings;
                // ToKeyValuePair yields one int key and display text pair per enum member. Combos
                // bound to these arrays store the Key in the setting and show the Value. These
                // calls come after the DataSource assignment, so if that assignment throws, all
                // three arrays stay empty for the rest of Load.
                mappingModes = EnumHelper.ToKeyValuePair(typeof(ExcelPadMappingsmode));
                notExistsRules = EnumHelper.ToKeyValuePair(typeof(ExcelPadIfNotExistsRules));
                existsRules = EnumHelper.ToKeyValuePair(typeof(ExcelPadIfExistsRules));
                // The licence is fetched once, and every feature check below reads from it. Each
                // feature name comes from the ModuleAttribute on a Modules member. The
                // null-conditional passes null as the name when a member carries no such
                // attribute.
                var belnolioLicence = Globals.GetExcelImExportLicense();
                // collection gathers the positions in comboRoutine.Items whose feature the licence
                // lacks. It is only filled here. Nothing is removed until the administrator check
                // after the last feature.
                var collection = new List<int>();
                // The numbers added to collection are positions in comboRoutine.Items as laid out
                // in the designer. Reordering or inserting routines in the designer changes which
                // routine each licence feature hides.
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.ArticleGroup)?.Feature))
                {
                    // The article group feature governs two routines, at positions 6 and 7, and
                    // both are added when the feature is off.
                    collection.Add(6);
                    collection.Add(7);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Units)?.Feature))
                {
                    // The units feature governs positions 4 and 5. Positions are added in feature
                    // order and are not sorted. The order does not matter, because removal works
                    // on the item objects and not on indexes.
                    collection.Add(4);
                    collection.Add(5);
                }
                belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.ArticleCountry)?.Feature);
                belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Accounts)?.Feature);
                belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.PriceLists)?.Feature);
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.CustomerArticles)?.Feature))
                {
                    // The customer articles feature governs the routine at position 8.
                    collection.Add(8);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.ArticleSuppliers)?.Feature))
                {
                    // The article suppliers feature governs the routine at position 11.
                    collection.Add(11);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Customers)?.Feature))
                {
                    // The customers feature governs the routine at position 9.
                    collection.Add(9);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Customers)?.Feature))
                {
                    collection.Add(10);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Suppliers)?.Feature))
                {
                    collection.Add(11);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Contacts)?.Feature))
                {
                    // The contacts feature governs the routine at position 13.
                    collection.Add(13);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Agreements)?.Feature))
                {
                    // The agreements feature governs the routine at position 14.
                    collection.Add(14);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Invoices)?.Feature))
                {
                    collection.Add(13);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.InvoiceRows)?.Feature))
                {
                    collection.Add(14);
                }
                if (!belnolioLicence.GetFeatureAsBool(AttributeHelper.GetAttribute<ModuleAttribute>(Modules.Vouchers)?.Feature))
                {
                    // The vouchers feature governs the routine at position 12. This is the last
                    // feature check, so collection is complete when the administrator test below
                    // runs.
                    collection.Add(12);
                }
                // In administrator mode no routine is removed, whatever the licence says. The
                // licence still only affects the routine list, not which settings get bound below.
                if (!Globals.Instance.AdministratorMode)
                {
                    // Indexes are turned into item objects and collected with ToList before any
                    // Remove runs. Removing by index inside the loop would shift later items down,
                    // and the wrong routines would disappear.
                    collection.Select<int, object>((int x) => this.comboRoutine.Items[x]).ToList().ForEach(delegate (object x)
                    {
                        // Items are removed by reference, not by position. Example: if only the
                        // units and vouchers features are missing, collection holds 4, 5 and 12.
                        // The three items at those positions are captured first and then removed,
                        // and the item that was at position 6 ends up at 4. An index listed twice
                        // captures the same item twice, and the second Remove finds nothing left
                        // to remove. An index past the end of the designer list throws inside
                        // Items[x] while ToList runs, before any item is removed.
                        this.comboRoutine.Items.Remove(x);
                    });
                }
            }
            catch (Exception ex2)
            {
                // Any failure in this block, from the DataSource assignment to the routine
                // removal, ends here with the exception text in a message box. Load then still
                // runs the article bindings in the next block.
                MessageBox.Show("Kunde inte binda artikelinställningar: " + ex2.Message);
            }
            // The whole article page is bound in this one block: paths and sheets, the
            // delete-price modes, export options, the routine selection, every article rule combo
            // and the custom field mapping. The first exception here skips all article bindings
            // after it, but the bindings added before it stay in place.
            try
            {
                // Each Binding names the control property, the settings object, the setting to
                // read and write, whether formatting applies, when to write back, and what to show
                // for a null setting. Text boxes on this page show an empty string when their
                // setting is null.
                this.tbDefaultImportPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticlesDefaultImportPath", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The setting is looked up by its name string when the binding is added. A name
                // with no matching property on the settings object throws at that point, which
                // ends this block and skips every article binding after it.
                this.tbDefaultExportPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticlesExportDefaultPath", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbArticleExportDataSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticleExportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // Checked bindings in this block turn formatting off and show false for a null
                // setting. The assignment after the last article binding shows that this setting
                // is a bool, so no conversion is needed.
                this.cbImportSelectSheet.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "SelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // DataBindings[0] is the binding added just before, because this checkbox has no
                // other binding. Every later BindingComplete hookup uses the same index and the
                // same order. A control's first and only binding is added immediately before the
                // handler is attached, so adding another binding first would hook the wrong one.
                this.cbImportSelectSheet.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // ReadOnly follows the same flag as the checkbox. When the sheet is chosen at
                // import time, the default sheet name cannot be edited.
                this.tbImportSheet.DataBindings.Add(new Binding("ReadOnly", this.bindingSource.DataSource, "SelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // This text box carries two bindings to two settings: Text gets the sheet name and
                // ReadOnly gets the select-sheet flag.
                this.tbImportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticleImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The enum type is assigned as the group's DataSource before Selected is bound, so
                // the group already has its options when the bound value arrives.
                this.gbImportQtys.DataSource = (object)typeof(DeletePriceItemsModes);
                ((Control)this.gbImportQtys).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DeletePriceItemsMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // The purchase price delete mode has its own enum and its own setting, separate
                // from the price item delete mode bound just above.
                this.gbImportPurchaseQtys.DataSource = (object)typeof(DeletePurchasePriceItemsModes);
                ((Control)this.gbImportPurchaseQtys).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DeletePurchasePriceItemsMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // The handler is detached while DataSource, ValueMember and DisplayMember are set,
                // because each of those can raise SelectedIndexChanged with a half-configured
                // combo.
                this.comboExportArticlesMappingsmode.SelectedIndexChanged -= new System.EventHandler(this.comboExportArticlesMappingsmode_SelectedIndexChanged);
                // If mappingModes is still empty because the first block failed, this combo ends
                // up with no items.
                this.comboExportArticlesMappingsmode.DataSource = mappingModes.ToArray();
                // With ValueMember set to Key, SelectedValue gives the int key of the chosen pair.
                // With DisplayMember set to Value, the combo shows its text. Every key and text
                // combo on this control uses this same pair of settings.
                this.comboExportArticlesMappingsmode.ValueMember = "Key";
                this.comboExportArticlesMappingsmode.DisplayMember = "Value";
                // The handler is reattached before SelectedValue is assigned. The saved mapping
                // mode therefore goes through the handler whenever it selects a different item
                // than the first.
                this.comboExportArticlesMappingsmode.SelectedIndexChanged += new System.EventHandler(this.comboExportArticlesMappingsmode_SelectedIndexChanged);
                // The mapping mode is assigned once from the settings and is not bound. No binding
                // writes this combo's later choices back; only its SelectedIndexChanged handler
                // sees them.
                this.comboExportArticlesMappingsmode.SelectedValue = Globals.Instance.Settings.ExportArticlesMappingMode;
                // This checkbox shows as ticked when ArticleExportInactive is null. The other
                // checkboxes in this block show false for a null setting.
                this.cbArticlesExportInactive.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ArticleExportInactive", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)true));
                // Every export page binds this same open-after-export enum, each to its own
                // setting, so the choice is kept separately for each page.
                this.rbExportArticlesOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportArticlesOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ExportArticlesOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.rbExportArticlesLanguages.DataSource = (object)typeof(ExcelPadLanguagesEnabledModes);
                ((Control)this.rbExportArticlesLanguages).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ExportArticleLanguagesAsInt", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // This runs after routines may have been removed from comboRoutine. Index 0 is
                // never in the removal list, so the first routine stays. If the list were empty
                // this would throw, and the rest of the article bindings in this block would be
                // skipped.
                this.comboRoutine.SelectedIndex = 0;
                // Each combo gets its own ToArray copy. Controls bound to the same list instance
                // share one CurrencyManager in a BindingContext, so choosing in one combo would
                // move the selection in all the others.
                this.cbRulesArtGroupsExists.DataSource = existsRules.ToArray();
                // The rule combos below all follow one pattern. Each takes a copy of a rule array,
                // uses Key as its value and Value as its text, binds SelectedValue to one setting
                // with -1 for null, and then attaches the shared completion handler.
                this.cbRulesArtGroupsExists.ValueMember = "Key";
                this.cbRulesArtGroupsExists.DisplayMember = "Value";
                // -1 is the null value. A null from the settings is shown as -1, which matches no
                // rule key, so no rule appears selected.
                this.cbRulesArtGroupsExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsArticleGroup", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                // The rule combos and several checkboxes on different pages share one completion
                // handler, so it receives BindingComplete from many bindings. Its event arguments
                // carry the binding that completed.
                this.cbRulesArtGroupsExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesArticlesExists.DataSource = existsRules.ToArray();
                this.cbRulesArticlesExists.ValueMember = "Key";
                this.cbRulesArticlesExists.DisplayMember = "Value";
                // Each rule combo writes its own setting. The article, group, country and other
                // rules are chosen independently, even though their lists come from the same
                // array.
                this.cbRulesArticlesExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsArticle", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesArticlesExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesCountryExists.DataSource = existsRules.ToArray();
                this.cbRulesCountryExists.ValueMember = "Key";
                this.cbRulesCountryExists.DisplayMember = "Value";
                this.cbRulesCountryExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsCountry", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesCountryExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesKontExists.DataSource = existsRules.ToArray();
                this.cbRulesKontExists.ValueMember = "Key";
                this.cbRulesKontExists.DisplayMember = "Value";
                this.cbRulesKontExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsAccount", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesKontExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesPricelistsExists.DataSource = existsRules.ToArray();
                this.cbRulesPricelistsExists.ValueMember = "Key";
                this.cbRulesPricelistsExists.DisplayMember = "Value";
                this.cbRulesPricelistsExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsPricelist", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesPricelistsExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesUnitsExists.DataSource = existsRules.ToArray();
                this.cbRulesUnitsExists.ValueMember = "Key";
                this.cbRulesUnitsExists.DisplayMember = "Value";
                this.cbRulesUnitsExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsUnit", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesUnitsExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // Suppliers only offer the if-exists rules with keys 2 and 3. Keys are not
                // renumbered, so the saved setting keeps the same enum value as the full list.
                this.cbRulesSuppliersExists.DataSource = existsRules.ToArray().Where((KeyValuePair<int, string> x) => x.Key == 2 || x.Key == 3).ToArray();
                // Example: if the rules are keyed 0 to 3, this combo lists only the rules keyed 2
                // and 3. A stored value of 1 matches neither, so no entry shows as selected. If
                // existsRules is empty, the filter leaves this combo empty too.
                this.cbRulesSuppliersExists.ValueMember = "Key";
                this.cbRulesSuppliersExists.DisplayMember = "Value";
                this.cbRulesSuppliersExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsSupplier", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesSuppliersExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesPurchasePricesExists.DataSource = existsRules.ToArray();
                this.cbRulesPurchasePricesExists.ValueMember = "Key";
                this.cbRulesPurchasePricesExists.DisplayMember = "Value";
                this.cbRulesPurchasePricesExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsPurchasePrice", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesPurchasePricesExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesArticleNamesExists.DataSource = existsRules.ToArray();
                this.cbRulesArticleNamesExists.ValueMember = "Key";
                this.cbRulesArticleNamesExists.DisplayMember = "Value";
                this.cbRulesArticleNamesExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsArticleNames", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesArticleNamesExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // The if-not-exists combos take their entries from notExistsRules, which is built
                // from a different enum. A key such as 2 can therefore stand for a different rule
                // here than in the if-exists combos.
                this.cbRulesArtGroupsNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesArtGroupsNotExists.ValueMember = "Key";
                this.cbRulesArtGroupsNotExists.DisplayMember = "Value";
                this.cbRulesArtGroupsNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsArticleGroup", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesArtGroupsNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesArticlesNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesArticlesNotExists.ValueMember = "Key";
                this.cbRulesArticlesNotExists.DisplayMember = "Value";
                this.cbRulesArticlesNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsArticle", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesArticlesNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesCountryNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesCountryNotExists.ValueMember = "Key";
                this.cbRulesCountryNotExists.DisplayMember = "Value";
                this.cbRulesCountryNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsCountry", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesCountryNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesKontNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesKontNotExists.ValueMember = "Key";
                this.cbRulesKontNotExists.DisplayMember = "Value";
                this.cbRulesKontNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsAccount", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesKontNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesPricelistsNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesPricelistsNotExists.ValueMember = "Key";
                this.cbRulesPricelistsNotExists.DisplayMember = "Value";
                this.cbRulesPricelistsNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsPricelist", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesPricelistsNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesUnitsNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesUnitsNotExists.ValueMember = "Key";
                this.cbRulesUnitsNotExists.DisplayMember = "Value";
                this.cbRulesUnitsNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsUnit", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesUnitsNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // This filter also keeps keys 2 and 3, but here they are ExcelPadIfNotExistsRules
                // values. They need not name the same rules as the 2 and 3 kept for the if-exists
                // supplier combo.
                this.cbRulesSuppliersNotExists.DataSource = notExistsRules.ToArray().Where((KeyValuePair<int, string> x) => x.Key == 2 || x.Key == 3).ToArray();
                this.cbRulesSuppliersNotExists.ValueMember = "Key";
                this.cbRulesSuppliersNotExists.DisplayMember = "Value";
                this.cbRulesSuppliersNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsSupplier", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesSuppliersNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesPurchasePricesNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesPurchasePricesNotExists.ValueMember = "Key";
                this.cbRulesPurchasePricesNotExists.DisplayMember = "Value";
                this.cbRulesPurchasePricesNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsPurchasePrice", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesPurchasePricesNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbRulesArticleNamesNotExists.DataSource = notExistsRules.ToArray();
                this.cbRulesArticleNamesNotExists.ValueMember = "Key";
                this.cbRulesArticleNamesNotExists.DisplayMember = "Value";
                this.cbRulesArticleNamesNotExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsArticleNames", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbRulesArticleNamesNotExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // Three groups bind the long text enum: this one, purchase prices and discount
                // agreements. Each is bound to its own setting, so the mode is kept separately for
                // each page.
                this.rgLongTexts.DataSource = (object)typeof(ExcelPadLongTexts);
                ((Control)this.rgLongTexts).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ArticlesLongTextMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // The search registry list is built straight from the enum. Its keys are the
                // enum's int values and are stored as ArticlesExportDefRegistry.
                this.cbExportArticlesDefRegistry.DataSource = (object)EnumHelper.ToKeyValuePair(typeof(ExcelPadArticleSearchRegistry));
                this.cbExportArticlesDefRegistry.DisplayMember = "Value";
                this.cbExportArticlesDefRegistry.ValueMember = "Key";
                this.cbExportArticlesDefRegistry.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "ArticlesExportDefRegistry", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.tbExportArticlesDefFilter.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticlesExportDefFilter", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The fetch mode and the search strategy below are two separate enum settings,
                // each with its own radio group.
                this.rgSQLAPI.DataSource = (object)typeof(ArticlesFetchModes);
                ((Control)this.rgSQLAPI).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ArticlesFetchMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.rgSearchStrategy.DataSource = (object)typeof(ArticleSearchStrategies);
                ((Control)this.rgSearchStrategy).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ArticlesSearchStrategy", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.cbArticlesExportTranslateBarcodeTypes.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ArticlesExportTranslateBarcodetypes", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportArticlesKey.DataSource = (object)EnumHelper.ToKeyValuePair(typeof(ExcelPadImportArticlesKey));
                this.cbImportArticlesKey.ValueMember = "Key";
                this.cbImportArticlesKey.DisplayMember = "Value";
                // This binding gives no null value, so a null ArticlesImportKey is not mapped to
                // -1 the way the rule combos map their null settings.
                this.cbImportArticlesKey.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "ArticlesImportKey", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.cbImportArticlesKey.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // Column choices come from the ExcelFields values for ARTICLE. The int cast of
                // each field is the key stored in the setting, and the Excel column name is what
                // is shown.
                this.cbImportArticlesCustomFieldExcelCol.DataSource = EnumsHelper.GetExcelFields("ARTICLE").Select((ExcelFields x) => new KeyValuePair<int, string>((int)x, ExcelEnumHelper.GetExcelFieldNameAttributeExcelName(x))).ToArray();
                // Example: a field whose enum value is 5 is listed under its Excel column name and
                // stores 5 when chosen. If GetExcelFields returns no fields for ARTICLE, the combo
                // has no entries.
                this.cbImportArticlesCustomFieldExcelCol.ValueMember = "Key";
                this.cbImportArticlesCustomFieldExcelCol.DisplayMember = "Value";
                // Unlike the others, this binding targets the BindingSource itself, with null as
                // the null value.
                this.cbImportArticlesCustomFieldExcelCol.DataBindings.Add(new Binding("SelectedValue", this.bindingSource, "ArticlesImportCustomFieldFile", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, null));
                this.cbImportArticlesCustomFieldExcelCol.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.tbImportArticlesCustomFieldSQL.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ArticlesImportCustomFieldVisma", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // Checked is set once more from the settings after all bindings exist, so the
                // checkbox reflects the stored value even if the binding has not pushed it yet.
                this.cbImportSelectSheet.Checked = Globals.Instance.Settings.SelectSheetOnImport;
            }
            catch (Exception ex3)
            {
                // The article page's failure ends here. Whatever was bound before the exception
                // keeps working, and the price list export bindings in the next block still run.
                MessageBox.Show("Kunde inte binda artikelinställningar: " + ex3.Message);
            }
            // Price list export covers the default filter register and filter text, the path, the
            // sheet, the inactive flag, the mapping mode and the open-after-export mode.
            try
            {
                // Price lists use their own search registry enum, so this combo's keys are
                // independent of the article registry combo's keys.
                this.cbPricelistsExportDefFilterReg.DataSource = (object)EnumHelper.ToKeyValuePair(typeof(ExcelPadPricelistSearchRegistry));
                this.cbPricelistsExportDefFilterReg.DisplayMember = "Value";
                this.cbPricelistsExportDefFilterReg.ValueMember = "Key";
                // An empty string is passed here as the null value for an int-keyed SelectedValue.
                this.cbPricelistsExportDefFilterReg.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "PricelistsExportDefFilterReg", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPricelistsExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PricelistsDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPricelistsExportDefFilter.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PricelistsExportDefFilter", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPricelistsExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PricelistsExportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // Inactive price list articles show as unticked when the setting is null, unlike
                // the article export checkbox, which shows as ticked.
                this.cbPricelistsExportInactiveArticles.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "PricelistExportInactive", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // This follows the same detach, fill, reattach and assign sequence as the article
                // mapping combo. The combo gets its own copy of mappingModes and reads
                // ExportPricelistsMappingsMode.
                this.comboExportPricelistsMappingsmode.SelectedIndexChanged -= new System.EventHandler(this.comboExportPricelistsMappingsmode_SelectedIndexChanged);
                this.comboExportPricelistsMappingsmode.DataSource = mappingModes.ToArray();
                this.comboExportPricelistsMappingsmode.ValueMember = "Key";
                this.comboExportPricelistsMappingsmode.DisplayMember = "Value";
                this.comboExportPricelistsMappingsmode.SelectedIndexChanged += new System.EventHandler(this.comboExportPricelistsMappingsmode_SelectedIndexChanged);
                // Like the article mapping combo, this one is assigned and not bound, so nothing
                // here writes its later choices back to the settings.
                this.comboExportPricelistsMappingsmode.SelectedValue = Globals.Instance.Settings.ExportPricelistsMappingsMode;
                this.rbExportPricelistsOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportPricelistsOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "PricelistsExportOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
            }
            catch (Exception ex4)
            {
                // A failure in price list export leaves the price list import block below
                // unaffected, because that block has its own try.
                MessageBox.Show("Kunde inte binda prislist-inställningar: " + ex4.Message);
            }
            // Price list import is bound in a block of its own, so its sheet, flag and import mode
            // still bind when the export block has failed.
            try
            {
                // The Text and ReadOnly bindings on this box read two different settings: the
                // sheet name and the select-sheet flag.
                this.tbImportPricelistsDefaultSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PricelistImportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The default sheet box becomes read-only whenever the sheet is picked at import,
                // the same as for articles.
                this.tbImportPricelistsDefaultSheet.DataBindings.Add(new Binding("ReadOnly", this.bindingSource.DataSource, "PricelistImportSelectSheet", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportPricelistsSelectSheet.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "PricelistImportSelectSheet", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // DeletePriceItemsMode is also bound to gbImportQtys. Both controls edit one
                // setting, so a change on one page shows up on the other.
                this.rgPricelistImportImportMode.DataSource = (object)typeof(DeletePriceItemsModes);
                ((Control)this.rgPricelistImportImportMode).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DeletePriceItemsMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
            }
            catch (Exception ex5)
            {
                MessageBox.Show("Kunde inte binda prislist-inställningar: " + ex5.Message);
            }
            // Purchase prices bind the open-after-export mode, the export path, filter and sheet,
            // the import path and sheet, the select-sheet flag, the filter register and the long
            // text mode.
            try
            {
                this.rbExportPurchasePricesOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportPurchasePricesOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "PurchasePricesExportOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.tbPurchasePricesExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PurchasePricesDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPurchasePricesExportDefFilter.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PurchasePricesExportDefFilter", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPurchasePricesExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PurchasePricesExportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPurchasePricesImportDefPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PurchasePricesDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbPurchasePricesImportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "PurchasePricesImportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // ReadOnly and the checkbox below share PurchasePricesSelectSheetOnImport, so
                // ticking it locks the default sheet name.
                this.tbPurchasePricesImportSheet.DataBindings.Add(new Binding("ReadOnly", this.bindingSource.DataSource, "PurchasePricesSelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // Purchase prices use their own search registry enum. Like the price list
                // register, this combo shows an empty string for a null setting, not -1.
                this.cbPurchasePricesExportDefFilterReg.DataSource = (object)EnumHelper.ToKeyValuePair(typeof(ExcelPadPurchasePricesSearchRegistry));
                this.cbPurchasePricesExportDefFilterReg.DisplayMember = "Value";
                this.cbPurchasePricesExportDefFilterReg.ValueMember = "Key";
                this.cbPurchasePricesExportDefFilterReg.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "PurchasePricesExportDefFilterReg", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbImportPurchasePricesSelectSheetOnImport.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "PurchasePricesSelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // The long text mode for purchase prices is its own setting, separate from the
                // article long text mode, although the group uses the same enum.
                this.rgPurchasePricesLongTexts.DataSource = (object)typeof(ExcelPadLongTexts);
                ((Control)this.rgPurchasePricesLongTexts).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "PurchasePricesLongTextMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
            }
            catch (Exception ex6)
            {
                // A failure here does not stop the discount agreement bindings that follow.
                MessageBox.Show("Kunde inte binda inställningar för inköpspriser: " + ex6.Message);
            }
            // Discount agreements bind the export and import paths and sheets, the select-sheet
            // flag, the two match rules, the row update mode and the long text mode.
            try
            {
                this.rgExportDOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rgExportDOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DiscountExportOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.tbExportDDefPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "DiscountDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbExportDDefSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "DiscountExportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbImportDDefPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "DiscountDefaultImportPath", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbImportDefSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "DiscountImportSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The discount import sheet follows the same rule: it is locked while
                // DiscountSelectSheetOnImport is set.
                this.tbImportDefSheet.DataBindings.Add(new Binding("ReadOnly", this.bindingSource.DataSource, "DiscountSelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportDSelectSheetOnImport.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "DiscountSelectSheetOnImport", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // Discount rules use the full if-exists list, with -1 for a null setting and the
                // shared completion handler, the same as the article rules.
                this.cbDiscountExists.DataSource = existsRules.ToArray();
                this.cbDiscountExists.ValueMember = "Key";
                this.cbDiscountExists.DisplayMember = "Value";
                this.cbDiscountExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsDiscount", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbDiscountExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbNotDiscountExists.DataSource = notExistsRules.ToArray();
                this.cbNotDiscountExists.ValueMember = "Key";
                this.cbNotDiscountExists.DisplayMember = "Value";
                this.cbNotDiscountExists.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsDiscount", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbNotDiscountExists.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // The row update mode uses ExcelPadDiscountRowModes, an enum that no other group
                // on this control binds.
                this.rgImportRowDMode.DataSource = (object)typeof(ExcelPadDiscountRowModes);
                ((Control)this.rgImportRowDMode).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DiscountUpdateMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.rgDiscountLongTexts.DataSource = (object)typeof(ExcelPadLongTexts);
                ((Control)this.rgDiscountLongTexts).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "DiscountAgreementLongTextMode", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
            }
            catch (Exception ex7)
            {
                MessageBox.Show("Kunde inte binda inställningar för rabattavtal: " + ex7.Message);
            }
            // Invoices have no match rules. Their settings are the sheet and the path, the
            // select-sheet flag and three import options.
            try
            {
                // The invoice sheet name is stored in InvoicesDefaultPathImportDataSheet, while
                // the path box bound two steps below uses InvoicesDefaultPathImport.
                this.tbImportInvoiceSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "InvoicesDefaultPathImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // Unlike the select-sheet checkboxes on the article and price list pages, this one
                // turns formatting on.
                this.cbImportInvoicesSelectSheet.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "InvoicesSelectSheetOnImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportInvoicesSelectSheet.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // The invoice sheet box is read-only while InvoicesSelectSheetOnImport is true.
                // This binding uses formatting, unlike the other ReadOnly bindings.
                this.tbImportInvoiceSheet.DataBindings.Add(new Binding("ReadOnly", this.bindingSource.DataSource, "InvoicesSelectSheetOnImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // This binding uses the default update mode, so the path is written back on
                // validation and not on each keystroke.
                this.tbImportInvoicesDefaultPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "InvoicesDefaultPathImport", formattingEnabled: true));
                // Ignoring zero invoices, switching to credit on negative amounts and rounding are
                // three separate flags. Each shows as unticked when null and reports to the shared
                // completion handler.
                this.cbImportInvoicesIgnoreZeroInvoices.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportInvoiceIgnoreZeroInvoices", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportInvoicesIgnoreZeroInvoices.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbImportInvoiceChangeToCreditForNegativeInvoices.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportInvoicesChangeToCreditOnNegative", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportInvoiceChangeToCreditForNegativeInvoices.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbImportInvoiceRoundMax.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportInvoicesRoundToMaxDecimals", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportInvoiceRoundMax.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex8)
            {
                // Load then goes on to the customer bindings.
                MessageBox.Show("Kunde inte binda inställningar för rabattavtal: " + ex8.Message);
            }
            try
            {
                // Customers, suppliers and contacts are bound in the same order: export path and
                // sheet, open-after-export mode, FTP flag, import path, select-sheet flag, import
                // sheet, then the two match rules.
                this.tbCustomersExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomersDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbCustomersExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerExportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.rbExportCustomersOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportCustomersOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "CustomersOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // Checked gets an empty string as its null value, so a null setting cannot convert
                // to a bool here.
                this.cbCustomersExportFTP.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "CustomersExportFTP", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardFilePathImportCustomer.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomersDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // No binding on this control makes the customer sheet box read-only from this
                // flag. Only the article, price list, purchase price, discount and invoice sheet
                // boxes have such a ReadOnly binding.
                this.ckbChooseSheetImportCustomer.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportCustomersSelectSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardSheetImportCustomer.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbIfCustomerExist.DataSource = existsRules.ToArray();
                this.cbIfCustomerExist.ValueMember = "Key";
                this.cbIfCustomerExist.DisplayMember = "Value";
                // Customer rules use the full if-exists and if-not-exists lists. Nothing filters
                // them the way the supplier combos on the article page are filtered.
                this.cbIfCustomerExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsCustomer", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfCustomerExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbIfCustomerDoesntExist.DataSource = notExistsRules.ToArray();
                this.cbIfCustomerDoesntExist.ValueMember = "Key";
                this.cbIfCustomerDoesntExist.DisplayMember = "Value";
                this.cbIfCustomerDoesntExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsCustomer", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfCustomerDoesntExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex9)
            {
                // Load then goes on to the supplier bindings.
                MessageBox.Show("Kunde inte binda prislist-inställningar: " + ex9.Message);
            }
            try
            {
                // Supplier settings follow the customer block step for step, each bound to the
                // matching supplier setting.
                this.tbSuppliersExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "SuppliersDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbSuppliersExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "SupplierExportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.rbExportSuppliersOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportSuppliersOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "SuppliersOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // The supplier FTP checkbox, like the customer one, gets an empty string as its
                // null value.
                this.cbSuppliersExportFTP.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "SuppliersExportFTP", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardFilePathImportSupplier.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "SuppliersDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // As with customers, no ReadOnly binding ties the supplier import sheet box to
                // this flag.
                this.ckbChooseSheetImportSupplier.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportSuppliersSelectSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardSheetImportSupplier.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "SupplierImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbIfSupplierExist.DataSource = existsRules.ToArray();
                this.cbIfSupplierExist.ValueMember = "Key";
                this.cbIfSupplierExist.DisplayMember = "Value";
                // This combo writes the same RulesExistsSupplier setting as
                // cbRulesSuppliersExists, but offers the full rule list. A value picked here that
                // is not 2 or 3 has no matching item in the other combo.
                this.cbIfSupplierExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsSupplier", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfSupplierExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbIfSupplierDoesntExist.DataSource = notExistsRules.ToArray();
                this.cbIfSupplierDoesntExist.ValueMember = "Key";
                this.cbIfSupplierDoesntExist.DisplayMember = "Value";
                // RulesNotExistsSupplier is shared with cbRulesSuppliersNotExists in the same way,
                // and that combo lists only keys 2 and 3.
                this.cbIfSupplierDoesntExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsSupplier", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfSupplierDoesntExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex10)
            {
                // Load then goes on to the contact bindings.
                MessageBox.Show("Kunde inte binda prislist-inställningar: " + ex10.Message);
            }
            try
            {
                // Contacts repeat the customer pattern: export settings first, then import
                // settings and the two match rules.
                this.tbContactsExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ContactsDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbContactsExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ContactExportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.rbExportContactsOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportContactsOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "ContactsOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                this.cbContactsExportFTP.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ContactsExportFTP", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardFilePathImportContact.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ContactsDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.ckbChooseSheetImportContact.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportContactsSelectSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardSheetImportContact.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "ContactImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbIfContactExist.DataSource = existsRules.ToArray();
                this.cbIfContactExist.ValueMember = "Key";
                this.cbIfContactExist.DisplayMember = "Value";
                // Contact rules take full copies of both rule arrays and report to the shared
                // completion handler.
                this.cbIfContactExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsContact", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfContactExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbIfContactDoesntExist.DataSource = notExistsRules.ToArray();
                this.cbIfContactDoesntExist.ValueMember = "Key";
                this.cbIfContactDoesntExist.DisplayMember = "Value";
                this.cbIfContactDoesntExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsContact", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfContactDoesntExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex11)
            {
                MessageBox.Show("Kunde inte binda prislist-inställningar: " + ex11.Message);
            }
            try
            {
                // The voucher block binds the path, the sheet and the select-sheet flag first,
                // then rebuilds the mappings panel and sets its enabled state.
                this.tbImportVouchersDefaultPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "VouchersImportDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbImportVouchersSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "VouchersImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbImportVouchersSelectSheet.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "VouchersSelectSheetOnImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                this.cbImportVouchersSelectSheet.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                // The panel is cleared before a new mappings control is added, so running Load
                // again does not stack a second control.
                this.pVoucherMappings.Controls.Clear();
                // The mappings control is created with no arguments and gets no setting from this
                // method; it is only placed in the panel.
                UCVoucherMappings uCVoucherMappings = new UCVoucherMappings();
                this.pVoucherMappings.Controls.Add(uCVoucherMappings);
                // VouchersMapping drives this checkbox, and the next statement copies the
                // checkbox's value to the panel's Enabled.
                this.cbImportVouchersMappings.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "VouchersMapping", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // The panel is enabled from the checkbox value at this moment only. The binding
                // above has to exist first for the stored value to be used.
                this.pVoucherMappings.Enabled = this.cbImportVouchersMappings.Checked;
                // The thousands separator is plain text and shows an empty string when the setting
                // is null.
                this.tbVoucherThousandsSeparator.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "VoucherThousandsSeparator", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
            }
            catch (Exception ex12)
            {
                // Load then goes on to the agreement bindings.
                MessageBox.Show("Kunde inte binda verifikat-inställningar: " + ex12.Message);
            }
            try
            {
                // Agreements keep only a default path, a sheet and the select-sheet flag. They
                // have no match rules.
                this.tbImportAgreementsDefaultPath.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "AgreementsDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbImportAgreementsSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "AgreementsImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.cbImportAgreementsSelectSheet.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "AgreementsSelectSheetOnImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)false));
                // The agreement select-sheet checkbox reports to the shared completion handler
                // like the other select-sheet checkboxes. No ReadOnly binding ties the agreement
                // sheet box to it.
                this.cbImportAgreementsSelectSheet.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex13)
            {
                MessageBox.Show("Kunde inte binda avtal-inställningar: " + ex13.Message);
            }
            try
            {
                // Customer article export and import are bound in separate blocks, so an export
                // binding error still lets the import rules bind.
                this.tbCustomerArticlesExportDefaultPathExport.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerArticlesDefaultPathExport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbCustomerArticlesExportSheet.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerArticleExportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.rbExportCustomerArticlesOpenExcel.DataSource = (object)typeof(ExcelPadOpenExcelAfterExportModes);
                ((Control)this.rbExportCustomerArticlesOpenExcel).DataBindings.Add(new Binding("Selected", this.bindingSource.DataSource, "CustomerArticlesOpenExcel", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged));
                // The customer article FTP checkbox shows an empty string for a null setting, like
                // the other FTP checkboxes.
                this.cbCustomerArticlesExportFTP.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "CustomerArticlesExportFTP", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
            }
            catch (Exception ex14)
            {
                MessageBox.Show("Kunde inte binda kundartiklar-inställningar: " + ex14.Message);
            }
            try
            {
                // Customer article import binds the path, the select-sheet flag and the sheet,
                // then the two match rules.
                this.tbStandardFilePathImportCustomerArticle.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerArticlesDefaultPathImport", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.ckbChooseSheetImportCustomerArticle.DataBindings.Add(new Binding("Checked", this.bindingSource.DataSource, "ImportCustomerArticlesSelectSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                this.tbStandardSheetImportCustomerArticle.DataBindings.Add(new Binding("Text", this.bindingSource.DataSource, "CustomerArticleImportDataSheet", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, string.Empty));
                // Customer article rules use the full exists and not-exists lists, like customers
                // and contacts.
                this.cbIfCustomerArticleExist.DataSource = existsRules.ToArray();
                this.cbIfCustomerArticleExist.ValueMember = "Key";
                this.cbIfCustomerArticleExist.DisplayMember = "Value";
                // Both customer article rule combos take full copies of the rule arrays and report
                // to the shared completion handler.
                this.cbIfCustomerArticleExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesExistsCustomerArticle", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfCustomerArticleExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
                this.cbIfCustomerArticleDoesntExist.DataSource = notExistsRules.ToArray();
                this.cbIfCustomerArticleDoesntExist.ValueMember = "Key";
                this.cbIfCustomerArticleDoesntExist.DisplayMember = "Value";
                this.cbIfCustomerArticleDoesntExist.DataBindings.Add(new Binding("SelectedValue", this.bindingSource.DataSource, "RulesNotExistsCustomerArticle", formattingEnabled: true, DataSourceUpdateMode.OnPropertyChanged, (object)(-1)));
                this.cbIfCustomerArticleDoesntExist.DataBindings[0].BindingComplete += ExcelPadSettings_BindingComplete;
            }
            catch (Exception ex15)
            {
                // This is the last block. Load returns after it with every binding that succeeded
                // left in place.
                MessageBox.Show("Kunde inte binda kundartiklar-inställningar: " + ex15.Message);
            }
        }
    }
}
