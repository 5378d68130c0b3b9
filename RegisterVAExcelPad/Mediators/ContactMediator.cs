/*
 * Moves contact records between an Excel workbook and the register reached through ContactHelper
 * and ContactModel, in both directions. For export, LoadFromVisma fills Contacts, and SaveToExcel
 * then builds an ExcelContactModel through GenerateExcelModel and writes it to disk. For import,
 * LoadFromExcel must first set ExcelModel. SaveToVisma then turns its rows into ContactModel
 * objects, checks which ids already exist, shows choice dialogs when the settings ask for them,
 * applies the abort rule, checks field lengths and saves through ContactModel.Save. ExcelModel and
 * Contacts are the state shared between these calls, and Dispose clears both.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Results;
using BelnolioAdkLib.Helpers;

using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Visma;


namespace RegisterVAExcelPad.Mediators
{
    /// <summary>
    /// One instance holds the state for both directions, so the load call must be made on the same
    /// instance as the matching save call.
    /// </summary>
    public class ContactMediator : IMediator
    {
        /// <summary>
        /// Set by LoadFromVisma. GenerateExcelModel passes this mediator to AddColumnsFromDefault
        /// and AddDataFromMediator. It is null until loaded and again after Dispose.
        /// </summary>
        public List<ContactModel> Contacts;
        /// <summary>
        /// Set by either LoadFromExcel overload before an import, and replaced by the generated
        /// model on every SaveToExcel. SaveToVisma needs it to hold at least one data row.
        /// </summary>
        public ExcelContactModel ExcelModel { get; private set; }

        /// <summary>
        /// Drops both loaded sets. A later SaveToVisma on this instance fails its ExcelModel guard
        /// until LoadFromExcel runs again.
        /// </summary>
        public void Dispose()
        {
            Contacts = null;
            ExcelModel = null;
        }

        /// <summary>
        /// Both builder calls receive this mediator, so the columns and the rows come from the same
        /// source. If the export-sheet setting is non-empty, every column's sheet is rewritten
        /// before the data is added.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            var builder = ExcelBuilder.Create<ExcelContactModel>();

            builder.AddColumnsFromDefault(this);

            // With a null or empty setting, the columns keep whatever sheet AddColumnsFromDefault
            // gave them.
            if (!string.IsNullOrEmpty(Globals.Instance.Settings.ContactExportDataSheet))
            {
                // ToList only copies the sequence so that ForEach is available. The column items
                // themselves are shared, so setting Sheet changes the builder's model.
                builder.ExcelModel.ColumnItems.ToList().ForEach(x => x.Sheet = Globals.Instance.Settings.ContactExportDataSheet);
            }

            builder.AddDataFromMediator(this);

            return builder.ExcelModel;
        }

        /// <summary>
        /// Reads the sheet named by the ContactImportDataSheet setting. ExcelModel is replaced
        /// before loading, so a failed load leaves a new model in place, not the previous one.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            try
            {
                ExcelModel = new ExcelContactModel();
                ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.ContactImportDataSheet, false);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", ex);
                throw;
            }
        }

        /// <summary>
        /// Same steps as the settings-based overload, except that the caller names the sheet.
        /// </summary>
        public void LoadFromExcel(string path, string sheet)
        {
            try
            {
                ExcelModel = new ExcelContactModel();
                ExcelModel.LoadFromExcel(path, sheet, false);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces Contacts with every contact returned by ContactHelper.GetAll.
        /// </summary>
        public void LoadFromVisma()
        {
            try
            {
                LogController.Instance.CategoryOpen("Laddar data från Visma Administration");
                // On failure the error is logged and rethrown, so no export runs on stale data.
                Contacts = BelnolioAdkLib.Helpers.ContactHelper<ContactModel>.GetAll();

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda kontaktdata från Admin", ex);
                throw;
            }
        }

        public void LoadFromVisma(ICondition c)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Regenerates the Excel model from Contacts and writes it to path. Afterwards ExcelModel
        /// holds the exported model, not a loaded one. The finally block closes the log category
        /// whether the write succeeds or fails.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = GenerateExcelModel() as ExcelContactModel;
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

        public void SaveToExcel(string path, ExportTemplate template)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = GenerateExcelModel() as ExcelContactModel;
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
        /// Runs the import in stages: guard, rows to models, existence check, dialogs, abort rule,
        /// length check, save. When it stops before saving it returns resModel with
        /// CancelBeforeImport set. Every early return still passes through the finally block that
        /// closes the log category.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma()
        {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

            try
            {
                ContactsModel contactsModel;
                var resModel = new SaveToVismaResultsModel();
                var existsModel = new ExistsVismaModel();

                // LoadFromExcel must have run and produced at least one row. Otherwise the outer
                // catch logs and rethrows this exception.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");

                ImportActionsHelper actionsHelper;

                // Load data from Excel
                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    LoadDataFromItems(out contactsModel);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                    throw;
                }

                // Rows that fail to parse are skipped rather than thrown. A file in which no row
                // parsed therefore ends here as one ERROR item instead of an exception.
                if (contactsModel == null 
                    || contactsModel.Contacts == null 
                    || contactsModel.Contacts.Count == 0)
                {
                    resModel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT, "Inga rader", null));
                    resModel.CancelBeforeImport = true;
                    return resModel;
                }


                // Check which contacts exist in Visma and validate the data
                try
                {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");
                    // Existence is computed once, so the dialogs, the abort rule and
                    // resModel.Exists all see the same list.
                    existsModel.Items.AddRange(ValidateSideregistryExistence(contactsModel));
                    resModel.Exists = existsModel;


                    // actionsHelper starts from existsModel and is updated by Ask with the user's
                    // choices. ImportContacts later passes it to ContactModel.Save.
                    actionsHelper = new ImportActionsHelper(existsModel);
                    Ask(existsModel, actionsHelper);

                    // Abort if contacts are missing and the rule says so
                    LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
                    // Aborts only when at least one id is missing and the not-exists rule is
                    // ABORT. If that rule is ASK, the dialog has already run and the import goes
                    // on.
                    if (existsModel.Items.Any(x => x.ExistenceType == E.ExistenceType.DOES_NOT_EXIST) && Globals.Instance.Settings.RulesNotExistsContact == (int)E.Rules.ABORT)
                    {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");

                        resModel.Exists = existsModel;
                        resModel.CancelBeforeImport = true;
                        // Every existence item, including EXISTS ones, is copied into the result
                        // as an ERROR item, so the caller sees the full picture.
                        resModel.Items.AddRange(existsModel.Items.Select(x => new SaveToVismaResultsModelItem(x.Message, E.MessageType.ERROR, x.Registry, x.Key, x.ToString())).ToArray());

                        return resModel;
                    }

                    // Validate data
                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
                    // An exception here is logged both in Validate and here. The method then
                    // returns resModel without setting CancelBeforeImport.
                    try
                    {
                        resModel.Items.AddRange(Validate(contactsModel));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", ex);
                        return resModel;
                    }

                    // Only ERROR-mode length violations are VALIDATION items. WARNING items from
                    // SHORTEN mode do not stop the import.
                    if (resModel.HasMessageType(E.MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        resModel.CancelBeforeImport = true;
                        return resModel;
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte validera data.", ex);
                    throw;
                }

                // Import data to Visma
                try
                {
                    try
                    {
                        // A failed save is logged here and not rethrown, so the caller still gets
                        // resModel with the messages gathered before the import and an error item.
                        ImportContacts(resModel, contactsModel, actionsHelper);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Misslyckades att importera kontakter", ex);
                        resModel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera kontakter", E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT, string.Empty, ex.Message));
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
                    throw;
                }


                return resModel;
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
        /// Saves all parsed contacts in one call, with actionsHelper carrying the action chosen for
        /// each key, and appends the per-item results that Save returns. An exception is logged and
        /// rethrown to SaveToVisma, which turns it into an error item.
        /// </summary>
        void ImportContacts(SaveToVismaResultsModel resmodel, ContactsModel contactsModel, ImportActionsHelper actionsHelper)
        {
            try
            {
                var returnedItems = ContactModel.Save(contactsModel.Contacts.ToArray<ContactModel>(), actionsHelper);
                resmodel.Items.AddRange(returnedItems);

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att spara kontakter", ex);
                throw;
            }
        }

        public void SerializeToXML()
        {
            throw new NotImplementedException();
        }
        

        /// <summary>
        /// Opens a dialog only for a rule set to ASK. The dialog for existing contacts runs before
        /// the one for missing contacts, and both update the same actionhelper.
        /// </summary>
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionhelper)
        {
            if (Globals.Instance.Settings.RulesExistsContact == (int)E.Rules.ASK)
            {
                AskAndUpdateExisting(actionhelper, existsmodel, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT);
            }

            if (Globals.Instance.Settings.RulesNotExistsContact == (int)E.Rules.ASK)
            {
                AskAndUpdateNotExisting(actionhelper, existsmodel, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT);
            }
        }
        /// <summary>
        /// Gathers the DOES_NOT_EXIST entries for reg. If there is at least one, a modal
        /// SelectNotExistsActionForm opens and the single action chosen there is applied to all of
        /// them. With none, no dialog opens and actionhelper stays unchanged.
        /// </summary>
        private static void AskAndUpdateNotExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, RegisterVACommon.E.ExcelPadRegistrys reg)
        {
            var notExists = existsModel.GetExistence(E.ExistenceType.DOES_NOT_EXIST, reg);

            if (notExists != null && notExists.Count() > 0)
            {
                var ask = new SelectNotExistsActionForm(notExists, reg);
                // ShowDialog blocks until the form closes. ask.Action is then read however the
                // form was closed.
                ask.ShowDialog();

                actionhelper.Update(notExists, ask.Action);
            }
        }
        /// <summary>
        /// Same flow as AskAndUpdateNotExisting, but for the EXISTS entries and
        /// SelectExistsActionForm.
        /// </summary>
        private static void AskAndUpdateExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, RegisterVACommon.E.ExcelPadRegistrys reg)
        {
            var exists = existsModel.GetExistence(E.ExistenceType.EXISTS, reg);

            if (exists != null && exists.Count() > 0)
            {
                var ask = new SelectExistsActionForm(exists, reg);
                ask.ShowDialog();

                actionhelper.Update(exists, ask.Action);
            }
        }

        /// <summary>
        /// Builds one ContactModel from a row by reflection. Every writable property that has a
        /// Visma attribute is read from the column given by its ExcelField and converted according
        /// to the property type. The item is added to contactsModel only if every property was set
        /// without an exception. On failure the error is logged and the partly filled item is
        /// returned but not added.
        /// </summary>
        ContactModel CreateContactsModel(ContactsModel contactsModel, ExcelDataItem row, string id)
        {
            var item = new ContactModel()
            {
                ExcelRowNo = row.RowNr
            };


            try
            {
                foreach (var prop in ExcelPadAttributeHelper.VismaAttributesDict(typeof(ContactModel)).Where(x => !x.Value.ReadOnly))
                {
                    if (prop.Value != null)
                    {
                        var excelfield = prop.Value.ExcelField;
                        // t strips Nullable, so an int? property goes through the int branch. An
                        // empty cell there leaves the property at its current value; for example,
                        // a DateTime? stays null.
                        var t = Nullable.GetUnderlyingType(prop.Key.PropertyType) ?? prop.Key.PropertyType;

                        // String properties are always assigned whatever GetValueAsString returns.
                        // Properties of any type not listed below, such as decimal, are left
                        // untouched.
                        if (t == typeof(string))
                            prop.Key.SetValue(item, row.GetValueAsString(excelfield));
                        else if (t == typeof(int))
                        {
                            var value = row.GetValueAsInt(excelfield);
                            if (value.HasValue)
                                prop.Key.SetValue(item, value.Value);
                        }
                        else if (t == typeof(int?))
                            prop.Key.SetValue(item, row.GetValueAsInt(excelfield));
                        else if (t == typeof(double))
                        {
                            var value = row.GetValueAsDouble(excelfield);
                            if (value.HasValue)
                                prop.Key.SetValue(item, value.Value);
                        }
                        else if (t == typeof(double?))
                            prop.Key.SetValue(item, row.GetValueAsDouble(excelfield));
                        else if (t == typeof(bool))
                        {
                            var value = row.GetValueAsBoolean(excelfield);
                            if (value.HasValue)
                                prop.Key.SetValue(item, value.Value);
                        }
                        else if (t == typeof(bool?))
                            prop.Key.SetValue(item, row.GetValueAsBoolean(excelfield));
                        else if (t == typeof(DateTime))
                        {
                            var value = row.GetValueAsDateTime(excelfield);
                            if (value.HasValue)
                                prop.Key.SetValue(item, value.Value);
                        }
                        else if (t == typeof(DateTime?))
                            prop.Key.SetValue(item, row.GetValueAsDateTime(excelfield));

                    }                  
                }

                contactsModel.Contacts.Add(item);

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda avtalsdata från Excel-filen", ex);
            }

            return item;

        }

        /// <summary>
        /// Builds a new ContactsModel from the rows of ExcelModel in row order. i counts rows from
        /// 1 and is used only in the debug message. A row that throws is logged and skipped, so the
        /// rows after it still load.
        /// </summary>
        void LoadDataFromItems(out ContactsModel contactsModel)
        {
            contactsModel = new ContactsModel();

            int i = 0;
            foreach (var row in ExcelModel.DataItems)
            {
                i++;
                var id = row.GetValueAsString(E.ExcelFields.AGREEMENT_DOCUMENT_NO);
                try
                {
                    try
                    {
                        CreateContactsModel(contactsModel, row, id);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug($"Kunde inte ladda avtalsinformation från Excel-filen för rad {i}", ex);
                    }
                }
                catch
                {
                }
            }

        }


        /// <summary>
        /// Trims the list to non-blank ids, upper-cases them and removes duplicates, then asks
        /// ContactModel.GetAll which ones exist. It returns one EXISTS item for each id returned
        /// and one DOES_NOT_EXIST item for each requested id that was not returned. Example: ids
        /// "a1", "A1" and "b2" become {"A1","B2"}; if GetAll returns ["A1"], the result is A1
        /// EXISTS and B2 DOES_NOT_EXIST. Contacts with blank ids get no item.
        /// </summary>
        IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(ContactsModel model)
        {
            var exs = new List<ExistsVismaModelItem>();

            var ids = model.Contacts.Where(w => !string.IsNullOrWhiteSpace(w.Id)).Select(w => (w.Id ?? string.Empty).ToUpper()).Distinct();

            if (ids.Any())
            {
               var existingContacts = ContactModel.GetAll(ids);

                foreach (var exist in existingContacts)
                {
                    exs.Add(new ExistsVismaModelItem($"Kontaktnr {exist} finns i Visma", E.ExistenceType.EXISTS, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT, exist, exist));
                }

                // Except uses ordinal string equality. An id counts as existing only if GetAll
                // returns it in exactly the upper-cased form requested.
                var notexists = ids.Except(existingContacts);
                if (notexists.Count() > 0)
                {
                    foreach (var notexist in notexists)
                    {
                        exs.Add(new ExistsVismaModelItem($"Kontaktnr {notexist} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, RegisterVACommon.E.ExcelPadRegistrys.VISMA_CONTACT, notexist, notexist));
                    }
                }
            }

            return exs.ToArray();
        }

        /// <summary>
        /// Collects ValidateData's messages into a new list. Failures are logged and rethrown to
        /// SaveToVisma.
        /// </summary>
        IEnumerable<SaveToVismaResultsModelItem> Validate(ContactsModel contactsmodel)
        {
            List<SaveToVismaResultsModelItem> res = new List<SaveToVismaResultsModelItem>();

            try
            {
                ValidateData(contactsmodel, res);
            }
            catch(Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att validera data", ex);
                throw;
            }


            return res;
        }

        /// <summary>
        /// Compares the text length of each contact's public property values with the attribute's
        /// MaxLength. Attributes and properties are read from the first contact's runtime type and
        /// applied to every contact. First throws on an empty list; SaveToVisma has already
        /// returned in that case.
        /// </summary>
        void ValidateData(ContactsModel contactsmodel, List<SaveToVismaResultsModelItem> res)
        {
            var attributes = ExcelPadAttributeHelper.VismaAttributesDict(contactsmodel.Contacts.First().GetType());

            var props = contactsmodel.Contacts.First().GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);


            foreach (var item in contactsmodel.Contacts)
            {
                // Maps each property to the length of its value's ToString text, with null
                // counting as 0. The map is built before any shortening for the current contact,
                // so the lengths are the values as loaded.
                foreach (var dataItem in props.Select(x => x).ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length))
                {

                    if (attributes.TryGetValue(dataItem.Key, out VismaAttribute attribute))
                    {
                        var decimals = attribute.NumDecimals;
                        // A property is checked only if it has no positive NumDecimals, has a
                        // MaxLength and is not ReadOnly.
                        if (!decimals.HasValue || decimals <= 0)
                        {
                            var maxlength = attribute.MaxLength;
                            if (maxlength.HasValue && !attribute.ReadOnly)
                            {
                                if (dataItem.Value > maxlength && maxlength.HasValue)
                                {
                                    
                                    // Only string properties give results; an overlong value of
                                    // any other type is passed over silently.
                                    if (dataItem.Key.PropertyType == typeof(string))
                                    {
                                        // SHORTEN truncates the value and adds a WARNING. ERROR
                                        // adds a VALIDATION item, which makes SaveToVisma cancel.
                                        // Any other mode leaves the text as it is and adds
                                        // nothing. Example: with MaxLength 10 and a 14-character
                                        // value, SHORTEN keeps the first 10 characters.
                                        if(Globals.Instance.Settings.ArticlesLongTextMode == (int)E.ArticleLongTextMode.SHORTEN)
                                        {
                                            var maxlen = (int)maxlength;
                                            try
                                            {
                                                // The range is valid here because the value's length
                                                // is already known to exceed maxlen.
                                                var shorten = dataItem.Key.GetValue(item).ToString().Substring(0, maxlen);
                                                dataItem.Key.SetValue(item, shorten);

                                                res.Add(new SaveToVismaResultsModelItem($"Fält {attribute.Name} är för långt. Kortades ner automatiskt.", E.MessageType.WARNING, RegisterVACommon.E.ExcelPadRegistrys.VISMA_ARTICLE_COST, item.Id, item));
                                            }
                                            catch(Exception ex)
                                            {
                                                LogController.Instance.ItemError($"Kunde inte korta ner fält {attribute.Name} för artikel {item.Id}", ex);
                                            }
                                        }
                                        else if (Globals.Instance.Settings.ArticlesLongTextMode == (int)E.ArticleLongTextMode.ERROR)
                                        res.Add(
                                        new SaveToVismaResultsModelItem(
                                            $"Fält {attribute.Name} är för långt. Angivet {dataItem.Value} får max vara {attribute.MaxLength}",
                                            E.MessageType.VALIDATION,
                                            RegisterVACommon.E.ExcelPadRegistrys.VISMA_ARTICLE_COST,
                                            item.Id,
                                            item
                                            ));
                                    }

                                }
                            }
                        }

                    }




                }
            }
        }


    }

    /// <summary>
    /// Holds the contacts parsed from the Excel rows. The list starts empty, so CreateContactsModel
    /// can add to it straight away.
    /// </summary>
    public class ContactsModel
    {
        public List<ContactModel> Contacts { get; set; } = new List<ContactModel>();
    }

}
