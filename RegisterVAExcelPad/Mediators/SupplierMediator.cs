/*
 * Moves supplier records between Excel workbooks and Visma Administration. For export,
 * LoadFromVisma fills Suppliers, and SaveToExcel rebuilds ExcelModel through GenerateExcelModel
 * and writes it to a file. For import, LoadFromExcel fills ExcelModel, and SaveToVisma then turns
 * each row into a SupplierModel by reflection, checks which supplier numbers already exist in
 * Visma, may ask the user what to do through dialogs, checks field lengths and finally saves.
 * ExcelModel is the state shared between these calls, so SaveToVisma throws unless an Excel load
 * with at least one data row came first. Most steps log a failure and rethrow it to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVACommon.E;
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

namespace RegisterVAExcelPad.Mediators
{
    /// <summary>
    /// Mediator for the supplier registry: keeps the data loaded from Visma or Excel between the
    /// load, save and import calls.
    /// </summary>
    public class SupplierMediator : IMediator
    {
        /// <summary>
        /// Filled by LoadFromVisma with every supplier that SupplierHelper returns; set to null by
        /// Dispose.
        /// </summary>
        public List<SupplierModel> Suppliers;

        /// <summary>
        /// Replaced on every Excel load and on every SaveToExcel, so an export discards a workbook
        /// that was loaded earlier; SaveToVisma reads its DataItems.
        /// </summary>
        public ExcelSupplierModel ExcelModel { get; private set; }

        /// <summary>
        /// Only drops both references; a later SaveToVisma will then throw ArgumentNullException
        /// until LoadFromExcel is called again.
        /// </summary>
        public void Dispose()
        {
            Suppliers = null;
            ExcelModel = null;
        }

        public IExcelFileModel GenerateExcelModel()
        {
            var builder = ExcelBuilder.Create<ExcelSupplierModel>();

            builder.AddColumnsFromDefault(this);

            // When an export sheet name is configured, every column is moved to that sheet before
            // rows are added; with an empty setting the columns keep the sheets given by the
            // defaults.
            if (!string.IsNullOrEmpty(Globals.Instance.Settings.SupplierExportDataSheet))
                builder.ExcelModel.ColumnItems.ToList().ForEach(x => x.Sheet = Globals.Instance.Settings.SupplierExportDataSheet);

            builder.AddDataFromMediator(this);

            return builder.ExcelModel;
        }


        /// <summary>
        /// Reads from the sheet named in the import settings; the overload below takes the sheet
        /// name explicitly.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            try
            {
                // A new model is assigned before loading, so a failed load leaves the previous
                // data unavailable rather than silently reused by SaveToVisma.
                ExcelModel = new ExcelSupplierModel();

                ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.SupplierImportDataSheet);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", e);
                throw;
            }
        }

        public void LoadFromExcel(string path, string sheet)
        {
            try
            {
                ExcelModel = new ExcelSupplierModel();

                ExcelModel.LoadFromExcel(path, sheet);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda artiklar", e);
                throw;
            }
        }

        public void LoadFromVisma()
        {
            try
            {
                LogController.Instance.CategoryOpen("Laddar data från Visma Administration");
                // Errors are logged and passed on to the caller.
                Suppliers = SupplierHelper<SupplierModel>.GetAll();
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda leverantördata från Admin", e);
                throw;
            }
        }

        /// <summary>
        /// Always builds the workbook from the default columns and the current mediator data,
        /// replacing ExcelModel.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = (ExcelSupplierModel)GenerateExcelModel();

                ExcelModel.SaveToExcel(path);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", e);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        public void SaveToExcel(string path, ExportTemplate template)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = (ExcelSupplierModel)GenerateExcelModel();

                ExcelModel.SaveToExcel(path);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", e);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// Runs the import as a pipeline: parse rows, check existence, ask for actions, apply the
        /// cancel rule, validate lengths, then save. Early returns set CancelBeforeImport so the
        /// caller can show the collected messages without anything having been saved.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma()
        {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");
            try
            {
                SuppliersModel suppliersModel;
                var resmodel = new SaveToVismaResultsModel();
                var existsmodel = new ExistsVismaModel();
                // Guard: an import needs at least one loaded data row.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                ImportActionsHelper actionhelper;
                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    LoadDataFromItems(out suppliersModel);
                }
                catch (Exception e)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", e);
                    throw;
                }

                // Rows that failed to parse are only logged, so a sheet with rows can still
                // produce an empty model; this is reported as an ERROR item instead of an
                // exception.
                if (suppliersModel == null || suppliersModel.Suppliers == null || suppliersModel.Suppliers.Count == 0)
                {
                    resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.",
                        MessageType.ERROR, ExcelPadRegistrys.SUPPLIERS, "Inga rader", null));
                    resmodel.CancelBeforeImport = true;
                    return resmodel;
                }

                try
                {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");


                    existsmodel.Items.AddRange(
                       ValidateSideregistryExistence(suppliersModel)
                        );
                    resmodel.Exists = existsmodel;
                    // The helper is built from the existence items, and Ask then updates it with
                    // the user's chosen actions before it reaches ImportSuppliers.
                    actionhelper = new ImportActionsHelper(existsmodel);

                    // Fråga och uppdatera om man ska göra saker som redan finns eller inte redan finns. Det är här det avgörs om man ska välja en egen åtgärd för existerande data.
                    Ask(existsmodel, actionhelper);

                    LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
                    // Setting value 2 means that any missing supplier cancels the whole import.
                    // Example: Excel has A1 and B2, and Visma has only A1; B2 is DOES_NOT_EXIST,
                    // so both existence items, including the one for A1, are returned as ERROR
                    // items.
                    if (existsmodel.Items.Any(x => x.ExistenceType == ExistenceType.DOES_NOT_EXIST) &&
                        Globals.Instance.Settings.RulesNotExistsSupplier == 2)
                    {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");
                        resmodel.Exists = existsmodel;
                        resmodel.CancelBeforeImport = true;
                        resmodel.Items.AddRange(existsmodel.Items.Select(x =>
                                new SaveToVismaResultsModelItem(x.Message, MessageType.ERROR, x.Registry, x.Key, x.ToString()))
                            .ToArray());
                        return resmodel;
                    }

                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
                    try
                    {
                        resmodel.Items.AddRange(Validate(suppliersModel));
                    }
                    catch (Exception e)
                    {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", e);
                        return resmodel;
                    }

                    // VALIDATION items come from ValidateData when too-long fields are reported
                    // instead of truncated; any such item stops the import before saving.
                    if (resmodel.HasMessageType(MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo(
                            "Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }
                }
                catch (Exception e)
                {
                    LogController.Instance.ItemError("Kunde inte validera data.", e);
                    throw;
                }

                try
                {
                    // A failure while saving is logged here and passed on to the caller.
                    try
                    {
                        ImportSuppliers(resmodel, suppliersModel, actionhelper);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Misslyckades att importera leverantörer", ex);
                        throw;
                    }

                }
                catch (Exception e)
                {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", e);
                    throw;
                }

                return resmodel;
            }

            catch (Exception e)
            {
                LogController.Instance.ItemError("Problem vid import", e);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// Passes every parsed supplier in one call to SupplierModel.Save together with the chosen
        /// actions and appends the returned result items.
        /// </summary>
        void ImportSuppliers(SaveToVismaResultsModel resmodel, SuppliersModel suppliersModel, ImportActionsHelper actionsHelper)
        {
            try
            {
                var saveToVismaResultsModelItems = SupplierModel.Save(suppliersModel.Suppliers.ToArray(), actionsHelper);
                resmodel.Items.AddRange(saveToVismaResultsModelItems);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Misslyckades med att spara kunder", e);
                throw;
            }
        }

        /// <summary>
        /// A rule value of 1 means ask the user. With both rules set to 1, the dialog for existing
        /// suppliers is shown first and then the one for missing suppliers.
        /// </summary>
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionhelper)
        {
            if (Globals.Instance.Settings.RulesExistsSupplier == 1)
                AskAndUpdateExisting(actionhelper, existsmodel, ExcelPadRegistrys.SUPPLIERS);
            if (Globals.Instance.Settings.RulesNotExistsSupplier == 1)
                AskAndUpdateNotExisting(actionhelper, existsmodel, ExcelPadRegistrys.SUPPLIERS);
        }

        /// <summary>
        /// Shows a modal dialog only when there are missing suppliers for the registry; the single
        /// chosen action is applied to all listed items at once.
        /// </summary>
        private static void AskAndUpdateNotExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, ExcelPadRegistrys reg)
        {
            // Not exists
            var existsitemsNotExists = existsModel.GetExistence(ExistenceType.DOES_NOT_EXIST, reg);
            if (existsitemsNotExists != null && existsitemsNotExists.Count() > 0)
            {
                var form = new SelectNotExistsActionForm(existsitemsNotExists, reg);
                form.ShowDialog();
                actionhelper.Update(existsitemsNotExists, form.Action);
            }
        }

        /// <summary>
        /// Same as the method above, but for suppliers that already exist in Visma.
        /// </summary>
        private static void AskAndUpdateExisting(ImportActionsHelper actionhelper, ExistsVismaModel existsModel, ExcelPadRegistrys reg)
        {

            var existsitemsExists = existsModel.GetExistence(ExistenceType.EXISTS, reg);
            if (existsitemsExists != null && existsitemsExists.Count() > 0)
            {
                var form = new SelectExistsActionForm(existsitemsExists, reg);
                form.ShowDialog();
                actionhelper.Update(existsitemsExists, form.Action);
            }
        }

        /// <summary>
        /// Maps one Excel row onto a new SupplierModel through the writable Visma-attributed
        /// properties, using each attribute's ExcelField as the column. Property types other than
        /// string, int, double, bool and DateTime (or their nullable forms) are left unset.
        /// </summary>
        private SupplierModel CreateSuppliersModel(SuppliersModel suppliersModel, ExcelDataItem row, string id)
        {

            // Records the sheet row the supplier came from.
            var supplier = new SupplierModel() { ExcelRowNo = row.RowNr };

            try
            {
                // Hämta alla properties som är satta som VismaAttribute() med sättningarna att excelfältet ska sparas i objektet med rätt annotationer
                var validprops = ExcelPadAttributeHelper.VismaAttributesDict(typeof(SupplierModel)).Where(x => x.Value.ReadOnly == false).ToArray();
                foreach (var prop in validprops)
                {
                    if (prop.Value == null) continue;
                    var excelfield = prop.Value.ExcelField;
                    // realtype unwraps Nullable<T>, so an int? property takes the int branch.
                    // There, a null from GetValueAsInt leaves the property at its default instead
                    // of assigning.
                    var underly = Nullable.GetUnderlyingType(prop.Key.PropertyType);
                    var realtype = underly ?? prop.Key.PropertyType;

                    // Strings are assigned even when the cell yields null, overwriting any
                    // default.
                    if (realtype == typeof(string))
                    {
                        prop.Key.SetValue(supplier, row.GetValueAsString(excelfield));
                        continue;
                    }
                    if (realtype == typeof(int))
                    {
                        var tmpint = row.GetValueAsInt(excelfield);
                        if (tmpint == null)
                            continue;
                        prop.Key.SetValue(supplier, tmpint.Value);
                        continue;
                    }
                    if (realtype == typeof(int?))
                    {
                        prop.Key.SetValue(supplier, row.GetValueAsInt(excelfield));
                        continue;
                    }
                    if (realtype == typeof(double))
                    {
                        var tmpdouble = row.GetValueAsDouble(excelfield);
                        if (tmpdouble == null)
                            continue;
                        prop.Key.SetValue(supplier, tmpdouble.Value);
                        continue;
                    }
                    if (realtype == typeof(double?))
                    {
                        prop.Key.SetValue(supplier, row.GetValueAsDouble(excelfield));
                        continue;
                    }
                    if (realtype == typeof(bool))
                    {
                        var tmpint = row.GetValueAsBoolean(excelfield);
                        if (tmpint == null)
                            continue;
                        prop.Key.SetValue(supplier, tmpint.Value);
                        continue;
                    }
                    if (realtype == typeof(bool?))
                    {
                        prop.Key.SetValue(supplier, row.GetValueAsBoolean(excelfield));
                        continue;
                    }
                    if (realtype == typeof(DateTime))
                    {
                        var tmpint = row.GetValueAsDateTime(excelfield);
                        if (tmpint == null)
                            continue;
                        prop.Key.SetValue(supplier, tmpint.Value);
                        continue;
                    }
                    if (realtype == typeof(DateTime?))
                    {
                        prop.Key.SetValue(supplier, row.GetValueAsDateTime(excelfield));
                        continue;
                    }
                }

               
                // Reached only if every property was set without an exception. On failure the
                // error is logged and the supplier is still returned, but it is not added to the
                // model.
                suppliersModel.Suppliers.Add(supplier);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda avtalsdata från Excel-filen", e);
            }

            return supplier;
        }

        /// <summary>
        /// Builds a fresh model from every data row. The row counter is 1-based and is used only in
        /// the debug message; one bad row does not stop the others.
        /// </summary>
        private void LoadDataFromItems(out SuppliersModel suppliersModel)
        {
            suppliersModel = new SuppliersModel();
            int row = 0;
            foreach (var rowitem in ExcelModel.DataItems)
            {   
                row++;
                var id = rowitem.GetValueAsString(ExcelFields.AGREEMENT_DOCUMENT_NO);

                try
                {
                    CreateSuppliersModel(suppliersModel, rowitem, id);
                }
                catch (Exception e)
                {
                    LogController.Instance.ItemDebug($"Kunde inte ladda avtalsinformation från Excel-filen för rad {row}", e);
                }
            }
        }

        /// <summary>
        /// Collects the distinct, upper-cased, non-blank supplier numbers and splits them into
        /// EXISTS and DOES_NOT_EXIST items. Example: "ab1", "AB1" and " " give {"AB1"}; if Visma
        /// returns "AB1", one EXISTS item results. Suppliers with a blank number get no item at
        /// all.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(SuppliersModel model)
        {
            var existsitems = new List<ExistsVismaModelItem>();
            // The query is deferred, so it is evaluated again by Any, GetAll and Except.
            var allagreements = model.Suppliers.Where(w => !string.IsNullOrWhiteSpace(w.Number))
                .Select(s => (s.Number ?? string.Empty).ToUpper()).Distinct();
            if (allagreements.Any())
            {
                var existing = SupplierModel.GetAll(allagreements);
                foreach (var ex in existing)
                {
                    existsitems.Add(new ExistsVismaModelItem("Leverantörnr " + ex + " finns i Visma",
                        ExistenceType.EXISTS,
                        ExcelPadRegistrys.SUPPLIERS, ex, ex));
                }

                // Except uses the default string comparison, so it matches the upper-cased numbers
                // against the strings GetAll returned.
                IEnumerable<string> notExists = allagreements.Except(existing);

                if (notExists.Count() > 0)
                {
                    foreach (var ex in notExists)
                    {
                        existsitems.Add(new ExistsVismaModelItem("Leverantörnr " + ex + " existerar inte i Visma",
                            ExistenceType.DOES_NOT_EXIST,
                            ExcelPadRegistrys.SUPPLIERS, ex, ex));
                    }
                }
            }

            return existsitems.ToArray();
        }

        /// <summary>
        /// Collects the length-check messages into a list and rethrows any failure after logging
        /// it.
        /// </summary>
        private IEnumerable<SaveToVismaResultsModelItem> Validate(SuppliersModel suppliersmodel)
        {
            var res = new List<SaveToVismaResultsModelItem>();
            try
            {
                ValidateData(suppliersmodel, res);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Misslyckades med att validera data", e);
                throw;
            }

            return res;
        }



        /// <summary>
        /// Checks every string property that has a MaxLength against its current text length.
        /// Suppliers must be non-empty because First() is called; SaveToVisma ensures this before
        /// validating. The attribute lookup and the property list are taken from the first
        /// supplier's runtime type and reused for all of them.
        /// </summary>
        private void ValidateData(SuppliersModel suppliersmodel, List<SaveToVismaResultsModelItem> res)
        {
            var attrites = ExcelPadAttributeHelper.VismaAttributesDict(suppliersmodel.Suppliers.First().GetType());
            var items = suppliersmodel.Suppliers.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var item in suppliersmodel.Suppliers)
            {
                // Lengths are measured once, before any truncation, and null values count as
                // length 0.
                var dictionary = items.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length);

                foreach (var vis in dictionary)
                {
                    if (attrites.TryGetValue(vis.Key, out var va))
                    {
                        // Skips properties with decimals, without a MaxLength, or marked ReadOnly,
                        // as well as values within the limit and non-string properties.
                        if (va.NumDecimals > 0 ||va.MaxLength == null ||va.ReadOnly)
                            continue;
                        if (vis.Value <= va.MaxLength && va.MaxLength != null)
                            continue;
                        if (vis.Key.PropertyType != typeof(string))
                            continue;
                        // Mode 1 truncates and warns. Example: with MaxLength 10, "ABCDEFGHIJKL"
                        // (length 12) becomes "ABCDEFGHIJ" and a WARNING is added, which does not
                        // stop the import.
                        if (Globals.Instance.Settings.ArticlesLongTextMode == 1)
                        {
                            var max = va.MaxLength.Value;
                            try
                            {
                                // The length is known to exceed max here, so Substring keeps
                                // exactly the first max characters.
                                var newval = vis.Key.GetValue(item).ToString().Substring(0, max);
                                vis.Key.SetValue(item, newval);

                                res.Add(new SaveToVismaResultsModelItem($"Fält {va.Name} är för långt. Kortades ner automatiskt.", MessageType.WARNING, ExcelPadRegistrys.ARTICLES, item.Number, item));
                            }
                            catch (Exception e)
                            {
                                LogController.Instance.ItemError($"Kunde inte korta ner fält {va.Name} för artikel {item.Number}", e);
                                continue;
                            }
                        }

                        // Mode 0 only reports: each too-long field adds a VALIDATION item, which
                        // makes SaveToVisma cancel. Other mode values neither truncate nor report.
                        if (Globals.Instance.Settings.ArticlesLongTextMode == 0)
                        {
                            res.Add(new SaveToVismaResultsModelItem($"Fält {va.Name} är för långt. Angivet {vis.Value} får max vara {va.MaxLength}", MessageType.VALIDATION,
                                    ExcelPadRegistrys.ARTICLES, item.Number, item));
                        }
                    }
                }
            }
        }
    }
}
