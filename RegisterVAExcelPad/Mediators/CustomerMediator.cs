/*
 * Moves customer data in both directions between Visma Administration and Excel workbooks. The
 * Excel direction reads all customers from Visma into Customers, then builds and saves a fresh
 * ExcelCustomerModel. The import direction starts with LoadFromExcel, which fills ExcelModel.
 * SaveToVisma then turns each data row into a CustomerModel through reflection over the Visma
 * attributes, checks which customer numbers already exist, and may ask the user what to do through
 * modal dialogs. It then applies the cancel rule from settings, checks text lengths, and finally
 * saves the customers. SaveToVisma depends on an earlier LoadFromExcel and throws if ExcelModel
 * has no rows.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon;
using BELNOLIOCommonClasses.Logging;

#endregion

namespace RegisterVAExcelPad.Mediators
{
    public class CustomerMediator : IMediator
    {
        /// <summary>
        /// Set by LoadFromVisma; it stays null until then and is cleared again by Dispose.
        /// </summary>
        public List<CustomerModel> Customers;
        /// <summary>
        /// Replaced on every LoadFromExcel and SaveToExcel call, so it holds the last workbook read
        /// or written; SaveToVisma reads its DataItems.
        /// </summary>
        public ExcelCustomerModel ExcelModel { get; private set; }

        /// <summary>
        /// Only drops the two references; nothing else is released.
        /// </summary>
        public void Dispose()
        {
            Customers = null;
            ExcelModel = null;
        }

        /// <summary>
        /// Starts from the default columns, optionally moves every column to the configured export
        /// sheet, and only then adds the data rows.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            ExcelBuilder builder = ExcelBuilder.Create<ExcelCustomerModel>();
            builder.AddColumnsFromDefault(this);

            // An empty or null export sheet setting leaves each column on the sheet the defaults
            // gave it. ToList is used only to reach ForEach, and the column items themselves are
            // changed in place.
            if (!string.IsNullOrEmpty(Globals.Instance.Settings.CustomerExportDataSheet))
            {
                // Hard-code sheet for customers
                builder.ExcelModel.ColumnItems.ToList().ForEach(x => x.Sheet = Globals.Instance.Settings.CustomerExportDataSheet);
            }

            builder.AddDataFromMediator(this);

            return builder.ExcelModel;

        }

        /// <summary>
        /// ExcelModel is replaced before loading, so after a failed load it holds the new, possibly
        /// partly filled model rather than the earlier one; the exception still reaches the caller.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            try
            {
                ExcelModel = new ExcelCustomerModel();
                ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.CustomerImportDataSheet, false);
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", exc);
                throw;
            }
            
        }

        /// <summary>
        /// Same steps as the other overload, but the caller picks the sheet instead of the import
        /// sheet setting.
        /// </summary>
        public void LoadFromExcel(string path, string sheet)
        {
            try
            {
                ExcelModel = new ExcelCustomerModel();
                ExcelModel.LoadFromExcel(path, sheet, false);
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", exc);
                throw;
            }
        }

        /// <summary>
        /// Load failures are logged and rethrown; Customers then keeps its earlier value (null on
        /// first use).
        /// </summary>
        public void LoadFromVisma()
        {
            try
            {
                LogController.Instance.CategoryOpen("Laddar data från Visma Administration");

                Customers = CustomerModel.GetAll();
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte ladda kunddata från Admin", exc);
                throw;
            }
        }

        public void LoadFromVisma(ICondition c)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always regenerates ExcelModel, discarding any model loaded from a file. The log category
        /// is closed in finally, so it is balanced on failure too.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");

            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = (ExcelCustomerModel) GenerateExcelModel();
                ExcelModel.SaveToExcel(path);
                
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", exc);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Runs the same steps as SaveToExcel(path) and ends in the same file.
        /// </summary>
        public void SaveToExcel(string path, ExportTemplate template)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");

            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = (ExcelCustomerModel)GenerateExcelModel();
                ExcelModel.SaveToExcel(path);

            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", exc);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Imports the loaded Excel rows into Visma as customers and reports every outcome through
        /// the returned result model. Returning early with CancelBeforeImport set means nothing was
        /// saved. The steps, in order, are: precondition check, row parsing, existence check, user
        /// choices, the cancel rule, length validation, and the save itself.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma()
        {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");
            try
            {
                var customersModel = new CustomersModel();

                var resmodel = new SaveToVismaResultsModel();
                var existsmodel = new ExistsVismaModel();

                // A missing model and an empty row list are both treated as "not loaded" and raise
                // an ArgumentNullException before anything is parsed.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                {
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                }

                // Created only after the existence check, since it is built from that result;
                // ImportCustomers is reached only after this assignment.
                ImportActionsHelper actionsHelper = null;

                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    // Per-row failures are swallowed inside LoadDataFromItems, so only errors
                    // outside the row loop reach this handler.
                    LoadDataFromItems(out customersModel);
                }
                catch (Exception exc)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", exc);
                    throw;
                }

                // Check if there are any rows with numbers in the file
                if (customersModel == null || customersModel.Customers == null || customersModel.Customers.Count == 0)
                {
                    // Rows that failed to parse are never added, so a file whose rows all failed
                    // ends here too, and Visma is never touched.
                    resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", E.MessageType.ERROR, E.ExcelPadRegistrys.CUSTOMERS, "Inga rader", null));
                    resmodel.CancelBeforeImport = true;

                    return resmodel;
                }

                try
                {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");

                    // Yields one item per distinct upper-cased customer number, marked EXISTS or
                    // DOES_NOT_EXIST.
                    existsmodel.Items.AddRange(ValidateSideregistryExistence(customersModel));

                    resmodel.Exists = existsmodel;

                    actionsHelper = new ImportActionsHelper(existsmodel);
                    
                    // Depending on settings, this may block on up to two modal dialogs, and it
                    // records the chosen actions in actionsHelper.
                    Ask(existsmodel, actionsHelper);

                    LogController.Instance.ItemInfo("Kollar efter avbrytsregler");

                    // A RulesNotExistsCustomer setting of 2 aborts the import as soon as any
                    // number is missing, whereas 1 asks instead inside Ask. When aborting, every
                    // existence item, including the EXISTS ones, is copied into the results as an
                    // ERROR.
                    if (existsmodel.Items.Any(x => x.ExistenceType == E.ExistenceType.DOES_NOT_EXIST) && Globals.Instance.Settings.RulesNotExistsCustomer == 2)
                    {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");
                        
                        resmodel.Exists = existsmodel;
                        resmodel.CancelBeforeImport = true;
                        resmodel.Items.AddRange(
                            existsmodel
                                .Items.Select(x => new SaveToVismaResultsModelItem(
                                    x.Message,
                                    E.MessageType.ERROR, 
                                    x.Registry,
                                    x.Key,
                                    x.ToString()))
                                    .ToArray());

                        return resmodel;
                    }

                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");

                    try
                    {
                        // A failure here is logged and the results collected so far are returned
                        // without throwing.
                        resmodel.Items.AddRange(Validate(customersModel));
                    }
                    catch (Exception exc)
                    {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", exc);

                        return resmodel;
                    }

                    // Only VALIDATION items stop the import here; WARNING items, such as
                    // auto-shortened fields, let it go on.
                    if (resmodel.HasMessageType(E.MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        resmodel.CancelBeforeImport = true;

                        return resmodel;
                    }
                }
                catch (Exception exc)
                {
                    LogController.Instance.ItemError("Kunde inte validera data.", exc);
                    throw;
                }

                try
                {
                    try
                    {
                        // Save failures are logged and added to resmodel as an error item, so the
                        // method still returns resmodel and the outer handler never sees them.
                        ImportCustomers(resmodel, customersModel, actionsHelper);
                    }
                    catch (Exception exc)
                    {
                        LogController.Instance.ItemError("Misslyckades att importera kunder", exc);
                        resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera kunder: " + exc.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.CUSTOMERS, string.Empty, null));
                    }
                    
                }
                catch (Exception exc)
                {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", exc);
                    throw;
                }

                return resmodel;

            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Problem vid import", exc);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Sends all parsed customers to Visma in one Save call together with the chosen actions
        /// and appends the returned messages. Any failure is logged here and rethrown to
        /// SaveToVisma, which turns it into a result item.
        /// </summary>
        private void ImportCustomers(SaveToVismaResultsModel resmodel, CustomersModel customersModel, ImportActionsHelper actionsHelper)
        {
            try
            {
                var msgitems = CustomerModel.Save(customersModel.Customers.ToArray(),  actionsHelper);
                resmodel.Items.AddRange(msgitems);
            }
            catch (Exception exc)
            {

                LogController.Instance.ItemError("Misslyckades med att spara kunder", exc);
                throw;
            }
            
        }

        

        public void SerializeToXML()
        {
            throw new NotImplementedException();
        }

        #region Private functions

        /// <summary>
        /// Each rule asks only when its setting is 1. Both dialogs can appear, with the one for
        /// existing customers shown first.
        /// </summary>
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionhelper)
        {
            if (Globals.Instance.Settings.RulesExistsCustomer == 1)
            {
                AskAndUpdateExisting(actionhelper, existsmodel, E.ExcelPadRegistrys.CUSTOMERS);
            }

            if (Globals.Instance.Settings.RulesNotExistsCustomer == 1)
            {
                AskAndUpdateNotExisting(actionhelper, existsmodel, E.ExcelPadRegistrys.CUSTOMERS);
            }
        }

        /// <summary>
        /// Shows the dialog only when at least one missing number was found for the registry. The
        /// single action chosen is applied to every item in that set.
        /// </summary>
        private static void AskAndUpdateNotExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, E.ExcelPadRegistrys reg)
        {

            var itemsThatDoesntExist = existsModel
                .GetExistence(E.ExistenceType.DOES_NOT_EXIST, reg);

            if (itemsThatDoesntExist != null)
            {
                if (itemsThatDoesntExist.Count() > 0)
                {
                    var frm = new SelectNotExistsActionForm(itemsThatDoesntExist, reg);
                    frm.ShowDialog();

                    actionhelper.Update(itemsThatDoesntExist, frm.Action);
                }
            }
        }

        /// <summary>
        /// Mirrors AskAndUpdateNotExisting for customer numbers that already exist in Visma.
        /// </summary>
        private static void AskAndUpdateExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, E.ExcelPadRegistrys reg)
        {

            var itemsThatExists = existsModel
                .GetExistence(E.ExistenceType.EXISTS, reg);
            
            if (itemsThatExists != null)
            {
                if (itemsThatExists.Count() > 0)
                {
                    var frm = new SelectExistsActionForm(itemsThatExists, reg);
                    frm.ShowDialog();

                    actionhelper.Update(itemsThatExists, frm.Action);
                }
            }
            
        }

        /// <summary>
        /// Fills a CustomerModel from one Excel row. For each writable property that has a Visma
        /// attribute, the value is read from the attribute's Excel field with a reader that matches
        /// the property type. Nullable types are unwrapped first, so an int? property goes through
        /// the int branch, and a blank cell leaves it at its default instead of setting null.
        /// Properties of any other type are left untouched. The model is added to the list only if
        /// every property was set without an exception.
        /// </summary>
        private CustomerModel CreateCustomersModel(CustomersModel customersModel, ExcelDataItem row, string id)
        {
            // ExcelRowNo keeps the source row so later messages can point back to it.
            var customermodel = new CustomerModel()
            {
                ExcelRowNo = row.RowNr
            };

            try
            {
                foreach (var prop in ExcelPadAttributeHelper.VismaAttributesDict(typeof(CustomerModel)).Where(x => !x.Value.ReadOnly))
                {
                    if (prop.Value == null)
                        continue;

                    var excelField = prop.Value.ExcelField;

                    var undertype = Nullable.GetUnderlyingType(prop.Key.PropertyType);
                    var realType = undertype ?? prop.Key.PropertyType;

                    // String properties are always assigned, even when the reader returns null.
                    if (realType== typeof(string))
                    {
                        prop.Key.SetValue(customermodel, row.GetValueAsString(excelField));
                    }   
                    else if (realType == typeof(int))
                    {
                        var valueAsInt = row.GetValueAsInt(excelField);
                        if (valueAsInt!=null)
                            prop.Key.SetValue(customermodel, valueAsInt.Value);
                    }
                    else if (realType == typeof(int?))
                    {
                        prop.Key.SetValue(customermodel, row.GetValueAsInt(excelField));
                    }
                    else if (realType == typeof(double))
                    {
                        var valueAsDouble = row.GetValueAsDouble(excelField);
                        if (valueAsDouble != null)
                            prop.Key.SetValue(customermodel, valueAsDouble.Value);
                    }
                    else if (realType == typeof(double?))
                    {
                        prop.Key.SetValue(customermodel, row.GetValueAsDouble(excelField));
                    }
                    else if (realType == typeof(bool))
                    {
                        var valueAsBool = row.GetValueAsBoolean(excelField);
                        if (valueAsBool != null)
                            prop.Key.SetValue(customermodel, valueAsBool.Value);
                    }
                    else if (realType == typeof(bool?))
                    {
                        prop.Key.SetValue(customermodel, row.GetValueAsBoolean(excelField));
                    }
                    else if (realType == typeof(DateTime))
                    {
                        var valueAsDateTime = row.GetValueAsDateTime(excelField);
                        if (valueAsDateTime != null)
                            prop.Key.SetValue(customermodel, valueAsDateTime.Value);
                    }
                    else if (realType == typeof(DateTime?))
                    {
                        prop.Key.SetValue(customermodel, row.GetValueAsDateTime(excelField));
                    }
                }

                // This line is skipped when any property assignment throws. In that case the error
                // is logged and the model is still returned, but it is not in the list and so is
                // never imported.
                customersModel.Customers.Add(customermodel);
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Kunde inte ladda avtalsdata från Excel-filen", exc);
            }
            return customermodel;
        }

        /// <summary>
        /// Parses every data row into customersModel. rownr is 1-based and is used only in the
        /// debug message, so the third row logs as row 3. A row that throws is skipped, and the
        /// loop goes on.
        /// </summary>
        private void LoadDataFromItems(out CustomersModel customersModel)
        {
            customersModel = new CustomersModel();

            int rownr = 0;
            foreach (var row in ExcelModel.DataItems)
            {
                rownr++;

                string id = row.GetValueAsString(E.ExcelFields.AGREEMENT_DOCUMENT_NO);
                try
                {
                    try
                    {
                        CreateCustomersModel(customersModel, row, id);
                    }
                    catch (Exception exc)
                    {
                        LogController.Instance.ItemDebug(
                            string.Format("Kunde inte ladda avtalsinformation från Excel-filen för rad {0}", rownr), exc);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Collects the non-blank customer numbers, upper-cased and de-duplicated, so "k1", "K1"
        /// and " " give just "K1". One Visma query returns those that exist. Each returned number
        /// becomes an EXISTS item, and every number not returned (found with Except) becomes
        /// DOES_NOT_EXIST. The query is lazy and runs again for Any, GetAll and Except.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(CustomersModel model)
        {
            var práticalReassessments = new List<ExistsVismaModelItem>();

            var unqAgreementIdentifiers =
                model.Customers
                    .Where(w => !string.IsNullOrWhiteSpace(w.Number))
                    .Select(w => (w.Number??string.Empty).ToUpper())
                    .Distinct();

            // With no usable numbers, Visma is not queried, and an empty array is returned.
            if (unqAgreementIdentifiers.Any())
            {
                var existing = CustomerModel.GetAll(unqAgreementIdentifiers);

                foreach (var item in existing)
                {
                    práticalReassessments.Add(new ExistsVismaModelItem($"Kundnr {item} finns i Visma", E.ExistenceType.EXISTS, E.ExcelPadRegistrys.CUSTOMERS, item, item));
                }

                var diff = unqAgreementIdentifiers.Except(existing);
                if (diff.Count() > 0)
                {
                    foreach (var item in diff)
                    {
                        práticalReassessments.Add(new ExistsVismaModelItem($"Kundnr {item} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.CUSTOMERS, item, item));
                    }
                }
            }

            return práticalReassessments.ToArray();
        }

        /// <summary>
        /// Collects length-check messages from ValidateData; a failure is logged and rethrown to
        /// SaveToVisma.
        /// </summary>
        private IEnumerable<SaveToVismaResultsModelItem> Validate(CustomersModel customersmodel)
        {
            var res = new List<SaveToVismaResultsModelItem>();

            try
            {
                ValidateData(customersmodel, res);
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Misslyckades med att validera data", exc);
                throw;
            }

            var hasValidationValues = res.Any(x => x.MessageType == E.MessageType.VALIDATION);

            return res;
        }

        /// <summary>
        /// Checks each customer's public properties against the Visma attribute limits. The
        /// attribute map and property list come from the first customer, so the list must be
        /// non-empty, which SaveToVisma ensures earlier. A property is checked only if it is a
        /// writable string with a MaxLength, no decimals, and text longer than that limit.
        /// ArticlesLongTextMode 1 shortens the value and adds a WARNING, 0 adds a VALIDATION item
        /// that stops the import, and any other value adds nothing.
        /// </summary>
        private void ValidateData(CustomersModel customersmodel, List<SaveToVismaResultsModelItem> res)
        {

            var dict = ExcelPadAttributeHelper.VismaAttributesDict(customersmodel.Customers.First().GetType());

            var properties =
                customersmodel.Customers.First().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var item in customersmodel.Customers)
            {
                // The length is taken from each value's ToString, and null counts as 0. For
                // example, "ABCDEFG" gives 7, which exceeds a MaxLength of 5.
                var keysWithMaxLength = properties.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length);

                foreach (var v in keysWithMaxLength)
                {
                    VismaAttribute att;

                    if (dict.TryGetValue(v.Key, out att))
                    {
                        if ((att.NumDecimals ?? 0) > 0)
                            continue;

                        if (!att.MaxLength.HasValue)
                            continue;

                        if (att.ReadOnly == true)
                            continue;

                        if (v.Value <= att.MaxLength)
                            continue;

                        if (v.Key.PropertyType != typeof (string))
                            continue;
                            
                        if (Globals.Instance.Settings.ArticlesLongTextMode == 1)
                        {
                            var textlength = att.MaxLength.Value;

                            try
                            {
                                // Substring cannot run short here, because the length was already
                                // found to exceed textlength. "ABCDEFG" with a limit of 5 becomes
                                // "ABCDE".
                                var txt = v.Key.GetValue(item,new object[]{}).ToString().Substring(0, textlength);
                                v.Key.SetValue(item, txt);
                                res.Add(new SaveToVismaResultsModelItem($"Fält {att.Name} är för långt. Kortades ner automatiskt.", E.MessageType.WARNING, E.ExcelPadRegistrys.ARTICLES, item.Number, item));
                                
                            }
                            catch (Exception exc)
                            {
                                LogController.Instance.ItemError($"Kunde inte korta ner fält {att.Name} för artikel {item.Number}", exc);
                            }
                        }
                        else if (Globals.Instance.Settings.ArticlesLongTextMode == 0)
                        {
                            res.Add(new SaveToVismaResultsModelItem($"Fält {att.Name} är för långt. Angivet {v.Value} får max vara {att.MaxLength}", E.MessageType.VALIDATION, E.ExcelPadRegistrys.ARTICLES, item.Number, item));
                        }

                    }
                }
            }

        }
        #endregion


}


}
