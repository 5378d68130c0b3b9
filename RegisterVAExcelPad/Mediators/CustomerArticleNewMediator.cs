/*
 * Moves customer articles between Visma Administration and Excel workbooks, in both directions.
 * For export, LoadFromVisma fills CustomerArticles, and SaveToExcel builds and writes a workbook
 * model through ExcelBuilder. For import, LoadFromExcel must run first to fill ExcelModel.
 * SaveToVisma then turns its rows into CustomerArticleModel objects and checks each (article,
 * customer) key against a fresh read from Visma. It asks the user, through dialogs, what to do
 * with existing and missing keys, applies the cancel rules from the settings, validates, and saves
 * through CustomerArticleModel.Save. Every stage logs under a log category, and most failures are
 * logged and rethrown.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;

namespace RegisterVAExcelPad.Mediators
{
    public class CustomerArticleNewMediator : IMediator
    {
        /// <summary>
        /// Holds the customer articles read from Visma. LoadFromVisma fills it, and SaveToVisma
        /// overwrites it with a fresh read before comparing keys.
        /// </summary>
        public List<CustomerArticleModel> CustomerArticles;

        /// <summary>
        /// Holds the workbook model. LoadFromExcel replaces it with a newly loaded model, and
        /// SaveToExcel replaces it with a generated one. SaveToVisma reads its DataItems.
        /// </summary>
        public ExcelCustomerArticlesModel ExcelModel { get; private set; }


        /// <summary>
        /// Only drops the two references; it releases nothing else.
        /// </summary>
        public void Dispose()
        {
            CustomerArticles = null;
            ExcelModel = null;
        }

        /// <summary>
        /// Builds the export model in three steps: default columns first, then an optional sheet
        /// override, then the data rows supplied by this mediator.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            var excelBuilder = ExcelBuilder.Create<ExcelCustomerArticlesModel>();
            excelBuilder.AddColumnsFromDefault(this);

            // When the export-sheet setting is empty, the columns keep whatever sheet the builder
            // assigned them.
            if (!String.IsNullOrEmpty(Globals.Instance.Settings.CustomerArticleExportDataSheet))
            {
                excelBuilder.ExcelModel.ColumnItems.ToList().ForEach(x => x.Sheet = Globals.Instance.Settings.CustomerArticleExportDataSheet);
            }

            excelBuilder.AddDataFromMediator(this);
            return excelBuilder.ExcelModel;
        }

        public void LoadFromExcel(string path)
        {
            try
            {
                // A new model is created before loading, so a failed load leaves an empty model in
                // ExcelModel rather than the previous one.
                this.ExcelModel = new ExcelCustomerArticlesModel();
                this.ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.CustomerArticleImportDataSheet, false);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda kundartikel", ex);
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above, except that the caller names the sheet instead of taking the
        /// import sheet from the settings.
        /// </summary>
        public void LoadFromExcel(string path, string sheet)
        {
            try
            {
                this.ExcelModel = new ExcelCustomerArticlesModel();
                this.ExcelModel.LoadFromExcel(path, sheet, false);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda kundartiklar", ex);
                throw;
            }
        }

        public void LoadFromVisma()
        {
            try
            {
                LogController.Instance.CategoryOpen("Laddar data från Visma Administration");
                // Replaces the whole list with everything CustomerArticleHelper returns from
                // Visma.
                this.CustomerArticles = CustomerArticleHelper<CustomerArticleModel>.GetAll();
            }
            catch (Exception ex)
            {
                // Load failures are logged and rethrown, so no export runs on stale data.
                LogController.Instance.ItemError("Kunde inte ladda kundartikel data från Admin", ex);
                throw;
            }
        }

        /// <summary>
        /// Opens a log category and closes it in finally, so the category is closed on both success
        /// and failure. Errors are logged and then rethrown to the caller.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                // The cast holds because GenerateExcelModel creates its builder for
                // ExcelCustomerArticlesModel.
                this.ExcelModel = (ExcelCustomerArticlesModel)GenerateExcelModel();
                ExcelModel.SaveToExcel(path);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Builds and writes the workbook with the same steps as the one-argument overload.
        /// </summary>
        public void SaveToExcel(string path, ExportTemplate template)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                this.ExcelModel = (ExcelCustomerArticlesModel)GenerateExcelModel();
                ExcelModel.SaveToExcel(path);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Returns a result model. CancelBeforeImport is set when no row has a key, when the rules
        /// stop on missing keys, or when validation messages appear. An error during saving is
        /// added as a result item rather than thrown.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma()
        {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");
            // Reads Visma again at import time, so the existence check compares against current
            // data rather than an earlier export.
            this.CustomerArticles = CustomerArticleHelper<CustomerArticleModel>.GetAll();
            ECustomerArticlesModel customerArticlesModel;
            // Keys are (article number, customer number) tuples, compared element by element with
            // ordinal string equality. Two Visma rows with the same pair make ToDictionary throw,
            // and that exception reaches the caller.
            var cadict = CustomerArticles.ToDictionary(x => (x.Article_Number, Customer_Number: x.Customer_Number), x => x);
            try
            {
                var resmodel = new SaveToVismaResultsModel();
                var exsmodel = new ExistsVismaModel();

                // SaveToVisma requires an earlier LoadFromExcel that produced at least one data
                // row.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                {
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                }

                ImportActionsHelper actionshelper;
                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    LoadDataFromItems(out customerArticlesModel);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                    throw;
                }

                // Rows that failed to convert are left out of the list. If every row fails, the
                // import is cancelled with a single "Inga rader" error item.
                if (customerArticlesModel == null || customerArticlesModel.CustomerArticles == null
                    || customerArticlesModel.CustomerArticles.Count == 0)
                {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.",
                        E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.Kundartiklar, "Inga rader", null));
                    resmodel.CancelBeforeImport = true;
                    return resmodel;
                }

                try
                {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");
                    // Gives one existence item per Excel row, so the dialogs and the cancel rule
                    // below act on row-level results.
                    exsmodel.Items.AddRange(this.ValidateSideregistryExistence(customerArticlesModel, cadict));
                    resmodel.Exists = exsmodel;
                    actionshelper = new ImportActionsHelper(exsmodel);
                    // Ask runs before the cancel rule below. The rule value 1 opens a dialog for
                    // missing keys, while the value 2 leads to cancellation instead.
                    Ask(exsmodel, actionshelper);

                    LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
                    // Cancels only when at least one Excel row has a key that is missing in Visma
                    // and the not-exists rule equals 2. In that case every existence item is
                    // copied into the results as an error.
                    if (exsmodel.Items.Any(x => x.ExistenceType == E.ExistenceType.DOES_NOT_EXIST)
                        && Globals.Instance.Settings.RulesNotExistsCustomerArticle ==
                        2)
                    {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");
                        resmodel.Exists = exsmodel;
                        resmodel.CancelBeforeImport = true;
                        resmodel.Items.AddRange(exsmodel.Items.Select(x => new SaveToVismaResultsModelItem(x.Message, E.MessageType.ERROR, x.Registry, x.Key, x.ToString())).ToArray());
                        return resmodel;
                    }

                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
                    try
                    {
                        resmodel.Items.AddRange(Validate(customerArticlesModel));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", ex);
                        // When validation itself throws, the items gathered so far are returned
                        // without setting CancelBeforeImport.
                        return resmodel;
                    }

                    // Any item of type VALIDATION stops the import before anything is saved.
                    if (resmodel.HasMessageType(E.MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte validera data.", ex);
                    throw;
                }

                try
                {
                    try
                    {
                        // Errors from saving are logged and added to the result model as an error
                        // item, beside whatever items Save added before it failed.
                        ImportCustomerArticles(resmodel, customerArticlesModel, actionshelper);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Misslyckades att importera kundartikel", ex);
                        resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera kundartikel: " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.CUSTOMER_ARTICLE, string.Empty, null));
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
                    throw;
                }

                return resmodel;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Problem vid import", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Passes all converted rows in one array to CustomerArticleModel.Save, together with the
        /// actions helper that holds the user's dialog choices. The items it returns are appended
        /// to the result model.
        /// </summary>
        private void ImportCustomerArticles(SaveToVismaResultsModel resmodel, 
            ECustomerArticlesModel customerArticlesModel, 
            ImportActionsHelper actionsHelper)
        {
            try
            {
                var result = RegisterVAExcelPad.Models.Visma.CustomerArticleModel.Save(customerArticlesModel.CustomerArticles.ToArray(), actionsHelper);
                resmodel.Items.AddRange(result);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att spara kundartikel", ex);
                throw;
            }
        }

        /// <summary>
        /// Each setting is checked on its own, so with both rules set to 1 the user sees up to two
        /// dialogs: first for existing keys, then for missing ones.
        /// </summary>
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionhelper)
        {
            if (Globals.Instance.Settings.RulesExistsCustomerArticle ==
                1)
            {
                AskAndUpdateExisting(actionhelper, existsmodel, RegisterVACommon.E.ExcelPadRegistrys.Kundartiklar);
            }

            if (Globals.Instance.Settings.RulesNotExistsCustomerArticle ==
                1)
            {
                AskAndUpdateNotExisting(actionhelper, existsmodel, RegisterVACommon.E.ExcelPadRegistrys.Kundartiklar);
            }
        }

        /// <summary>
        /// Does nothing when no row has the DOES_NOT_EXIST type for this registry. Otherwise it
        /// waits for the dialog to close and applies the chosen action to all those rows together.
        /// </summary>
        private static void AskAndUpdateNotExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, RegisterVACommon.E.ExcelPadRegistrys reg)
        {
            var nonexisting = existsModel.GetExistence(E.ExistenceType.DOES_NOT_EXIST, reg);
            if (nonexisting != null && nonexisting.Count() > 0)
            {
                var dialog = new SelectNotExistsActionForm(nonexisting, reg);
                dialog.ShowDialog();

                actionhelper.Update(nonexisting, dialog.Action);
            }
        }

        /// <summary>
        /// Mirrors AskAndUpdateNotExisting for rows whose key already exists in Visma, using the
        /// exists dialog.
        /// </summary>
        private static void AskAndUpdateExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, RegisterVACommon.E.ExcelPadRegistrys reg)
        {
            var existing = existsModel.GetExistence(E.ExistenceType.EXISTS, reg);
            if (existing != null && existing.Count() > 0)
            {
                var dialog = new SelectExistsActionForm(existing, reg);
                dialog.ShowDialog();

                actionhelper.Update(existing, dialog.Action);
            }
        }

        /// <summary>
        /// Builds one CustomerArticleModel from an Excel row by reflection over the properties that
        /// carry a Visma attribute and are not read-only. It adds the model to the list only when
        /// every property was set without an exception.
        /// </summary>
        private CustomerArticleModel CreateCustomerArticlesModel(ECustomerArticlesModel customerArticlesModel, Models.Excel.ExcelItems.ExcelDataItem row)
        {
            var item = new CustomerArticleModel();
            // Records the source row number on the model, so later messages can point to the Excel
            // row.
            item.ExcelRowNo = row.RowNr;

            try
            {
                foreach (var p in ExcelPadAttributeHelper.VismaAttributesDict(typeof(CustomerArticleModel))
                    .Where(x => !x.Value.ReadOnly))
                {
                    if (p.Value != null)
                    {
                        var field = p.Value.ExcelField;
                        Type type;
                        // Nullable properties are matched on their underlying type. An int?
                        // property therefore goes through the int branch, and it keeps null when
                        // the cell gives no value.
                        if (Nullable.GetUnderlyingType(p.Key.PropertyType) != null)
                        {
                            type = Nullable.GetUnderlyingType(p.Key.PropertyType);
                        }
                        else
                        {
                            type = p.Key.PropertyType;
                        }

                        if (type == typeof(string))
                        {
                            // String cells are assigned as returned, including null or empty
                            // values.
                            p.Key.SetValue(item, row.GetValueAsString(field));
                        }
                        else if (type == typeof(int))
                        {
                            var intValue = row.GetValueAsInt(field);
                            // Value-type properties are set only when the cell parses. For
                            // example, an empty cell for an int property leaves it at 0, and a
                            // bool property stays false.
                            if (intValue.HasValue)
                            {
                                p.Key.SetValue(item, intValue.Value);
                            }

                        }
                        else if (type == typeof(int?))
                        {
                            p.Key.SetValue(item, row.GetValueAsInt(field));
                        }
                        else if (type == typeof(double))
                        {
                            var dblValue = row.GetValueAsDouble(field);
                            if (dblValue.HasValue)
                            {
                                p.Key.SetValue(item, dblValue.Value);
                            }
                        }
                        else if (type == typeof(double?))
                        {
                            p.Key.SetValue(item, row.GetValueAsDouble(field));
                        }
                        else if (type == typeof(bool))
                        {
                            var blnValue = row.GetValueAsBoolean(field);
                            if (blnValue.HasValue)
                            {
                                p.Key.SetValue(item, blnValue.Value);
                            }
                        }
                        else if (type == typeof(bool?))
                        {
                            p.Key.SetValue(item, row.GetValueAsBoolean(field));
                        }
                        else if (type == typeof(DateTime))
                        {
                            var dateValue = row.GetValueAsDateTime(field);
                            if (dateValue.HasValue)
                            {
                                p.Key.SetValue(item, dateValue.Value);
                            }
                        }
                        else if (type == typeof(DateTime?))
                        {
                            p.Key.SetValue(item, row.GetValueAsDateTime(field));
                        }
                    }
                }
                // This line is reached only when no property assignment threw. A row that fails
                // part-way is therefore logged and not added.
                customerArticlesModel.CustomerArticles.Add(item);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda kundartikelar från Excel-filen", ex);
            }
            // The model is returned even when the row failed, but in that case it was never added
            // to customerArticlesModel.
            return item;
        }

        /// <summary>
        /// Walks every data row in order and converts each one on its own. A failing row is logged
        /// at debug level with its one-based position, and the loop moves on to the next row.
        /// </summary>
        private void LoadDataFromItems(out ECustomerArticlesModel customerArticlesModel)
        {
            customerArticlesModel = new ECustomerArticlesModel();
            // Counts from 1, so the first data row is logged as row 1, whatever its RowNr in the
            // sheet.
            var rowno = 0;
            foreach (var row in this.ExcelModel.DataItems)
            {
                rowno++;
                try
                {
                    try
                    {
                        CreateCustomerArticlesModel(customerArticlesModel, row);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug(string.Format("Kunde inte ladda kundartiklel från Excel-filen för rad {0}", rowno), ex);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Classifies each converted row against the Visma dictionary. For example, if Visma holds
        /// (A1, C1) and Excel has (A1, C1) and (A2, C1), the result is one EXISTS item and one
        /// DOES_NOT_EXIST item. Duplicate Excel rows give duplicate items.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(ECustomerArticlesModel model, Dictionary<(string ArticleNumber, string CustomerNumber), CustomerArticleModel> dict)
        {
            var items = new List<ExistsVismaModelItem>();

            foreach (var item in model.CustomerArticles)
            {
                if (dict.ContainsKey((item.Article_Number, item.Customer_Number)))
                {
                    items.Add(new ExistsVismaModelItem("Kundartikel nyckel " + item.GetKey() + " finns i Visma", E.ExistenceType.EXISTS, RegisterVACommon.E.ExcelPadRegistrys.Kundartiklar, item.GetKey(), item.GetKey()));
                }
                else
                {
                    items.Add(new ExistsVismaModelItem("Kundartikel nyckel " + item.GetKey() + " existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, RegisterVACommon.E.ExcelPadRegistrys.Kundartiklar, item.GetKey(), item.GetKey()));
                }
            }

            // Copies the list into an array before returning it.
            return items.ToArray();
        }

        /// <summary>
        /// Collects validation items into a new list; an exception from ValidateData is logged and
        /// rethrown.
        /// </summary>
        private IEnumerable<SaveToVismaResultsModelItem> Validate(ECustomerArticlesModel customerArticlesModel)
        {
            var validationitems = new List<SaveToVismaResultsModelItem>();
            try
            {
                ValidateData(customerArticlesModel, validationitems);

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att validera data", ex);
                throw;
            }

            return validationitems;
        }

        private void ValidateData(ECustomerArticlesModel customerArticlesModel, List<SaveToVismaResultsModelItem> res)
        {
            // First() requires at least one article. SaveToVisma has already returned early on an
            // empty list, so the list is non-empty when this runs.
            var dict = ExcelPadAttributeHelper.VismaAttributesDict(customerArticlesModel.CustomerArticles.First().GetType());
            var props = customerArticlesModel.CustomerArticles.First().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in customerArticlesModel.CustomerArticles)
            {
                // Maps each public property to the length of its value's ToString(), with null
                // counting as 0. For example, an int 12345 measures 5.
                foreach (var prop in props.ToDictionary(x => x, x => (x.GetValue(item) ?? String.Empty).ToString().Length))
                    if (dict.TryGetValue(prop.Key, out VismaAttribute val))
                    {
                        // Only properties with no decimal places (NumDecimals null or 0) reach the
                        // MaxLength check.
                        if ((val.NumDecimals ?? 0) <= 0)
                        {
                            if (val.MaxLength != null && !val.ReadOnly && 
                                prop.Value > val.MaxLength.Value)
                                if (prop.Key.PropertyType == typeof(string))
                                {
                                }
                        }

                    }
            }
        }
    }

    /// <summary>
    /// Holds the article rows converted from Excel during one SaveToVisma call. Its list starts
    /// empty, never null.
    /// </summary>
    public class ECustomerArticlesModel
    {
        public List<CustomerArticleModel> CustomerArticles { get; set; } = new List<CustomerArticleModel>();
    }
}
