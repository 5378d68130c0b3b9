/*
 * Moves purchase prices between Excel files and Visma. LoadFromExcel fills ExcelModel from a
 * sheet, and LoadFromVisma fills PurchasePriceModel by SQL, which SaveToExcel then writes out
 * through ExcelBuilder. SaveToVisma needs a prior LoadFromExcel: it converts the rows to
 * PurchasePriceModel items, checks them against length and required-field rules and against what
 * already exists, stops if a cancel rule matches, and saves the rest after removing duplicates.
 * Each public step brackets its log messages with CategoryOpen and CategoryClose.
 */
using BELNOLIOCommonClasses;
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RegisterVAExcelPad.Mediators
{
    public class PurchasePricesMediator
                          : IMediator, IDisposable
    {

        /// <summary>
        /// Excel model defines data structure in excel file.
        /// Used to be able to both import/export excel files.
        /// </summary>
        public ExcelPurchaseFileModel ExcelModel { get; private set; }

        /// <summary>
        /// Model to use for purchase prices
        /// </summary>
        public PurchasePricesModel PurchasePriceModel { get; private set; }

        /// <summary>
        /// ExcelModel stays null until a load or a save to Excel assigns it.
        /// </summary>
        public PurchasePricesMediator()
        {
            this.PurchasePriceModel = new PurchasePricesModel();
        }

        /// <summary>
        /// The builder receives this mediator both for the default columns and for the data rows.
        /// The returned model is not stored on ExcelModel here.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            var eb = ExcelBuilder.Create<ExcelPurchaseFileModel>();

            eb.AddColumnsFromDefault(this);

            eb.AddDataFromMediator(this);

            return eb.ExcelModel;
        }

        /// <summary>
        /// The sheet comes from the PurchasePricesImportSheet setting. ExcelModel is replaced
        /// before loading, so after a failure it no longer holds earlier data. Unlike the sheet
        /// overload, this one opens no log category.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            try
            {
                ExcelModel = new ExcelPurchaseFileModel();
                ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.PurchasePricesImportSheet, true);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda inköpspriser från Excel-filen: " + ex.Message, ex);
                throw;
            }
        }

        public void LoadFromExcel(string path, string sheet)
        {
            LogController.Instance.CategoryOpen("Laddar inköpspriser från Excel-filen");

            try
            {
                LogController.Instance.ItemInfo("Laddar Excel-fil från sökväg " + path + " och blad " + sheet);
                ExcelModel = new ExcelPurchaseFileModel();
                ExcelModel.LoadFromExcel(path, sheet, true);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda inköpspriser", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// The inner catch logs the specific failure and the outer catch logs a general one, so a
        /// failure is logged twice before being rethrown. The finally block closes the category and
        /// stops the progress event in every case.
        /// </summary>
        public void LoadFromVisma()
        {
            LogController.Instance.CategoryOpen("Laddar inköpspriser från Visma Administration");

            try
            {
                try
                {
                    LogController.Instance.ItemInfo("Laddar inköpspriser");
                    PurchasePriceModel.LoadAllBySQL();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att ladda inköpspriser", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda data från Visma", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// The condition is turned into SQL inside the inner try, so a failure there, including a
        /// null c, is logged the same way as a load failure.
        /// </summary>
        public void LoadFromVisma(ICondition c)
        {
            LogController.Instance.CategoryOpen("Laddar inköpspriser från Visma Administration");

            try
            {
                try
                {
                    LogController.Instance.ItemInfo("Laddar inköpspriser");
                    PurchasePriceModel.LoadAllBySQLAndCondition(c.ToSQLCondition());
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Misslyckades med att ladda inköpspriser", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda data från Visma", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Replaces any model loaded from a file with one generated from the default columns and
        /// this mediator's data.
        /// </summary>
        public void SaveToExcel(string path)
        {
            LogController.Instance.CategoryOpen("Sparar data till Excel");
            try
            {
                LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
                ExcelModel = (ExcelPurchaseFileModel)this.GenerateExcelModel();
                ExcelModel.SaveToExcel(path);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara till Excel", ex);
                throw;
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        public void SaveToExcel(string path, ExportTemplate template)
        {
            // don't supprt this one. 
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each early return sets CancelBeforeImport, so callers can tell a stopped import from a
        /// completed one by the returned model.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma()
        {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

            try
            {
                PurchasePricesModel purchaseModel;

                var resmodel = new SaveToVismaResultsModel();

                var existsModel = new ExistsVismaModel();

                // Thrown inside the try, so the finally block still closes the log category.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                {
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                }

                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    // Rows that fail to convert are logged at debug level and dropped, not
                    // rethrown.
                    LoadDataFromItems(out purchaseModel);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                    throw;
                }

                // if no purchase prices are found, exit
                if (purchaseModel.Items == null || purchaseModel.Items.Count == 0)
                {
                    // Reached when every Excel row failed conversion, since ExcelModel had rows.
                    resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.Error, "Inga rader", null));
                    resmodel.CancelBeforeImport = true;
                    return resmodel;
                }

                ImportActionsHelper actionHelper;

                try
                {
                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");

                    // Both validators run before the check, so all problems are reported together.
                    // ValidateRules may also shorten values in place and add WARNING items, which
                    // do not stop the import.
                    resmodel.Items.AddRange(ValidateRules(purchaseModel));

                    resmodel.Items.AddRange(ValidateFields(purchaseModel));

                    // Only VALIDATION messages cancel here; WARNING items pass through.
                    if (resmodel.HasMessageType(E.MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }

                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma");
                    // Existence is decided per upper-cased key; see ValidateExistence.
                    existsModel.Items.AddRange(ValidateExistence(purchaseModel));
                    resmodel.Exists = existsModel;

                    actionHelper = new ImportActionsHelper(existsModel);

                    LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
                    // The helper derives actions from the existence results. Any CANCEL action
                    // stops the whole import before anything is saved.
                    if (actionHelper.Has(RegisterVACommon.E.ExcelPadAddUpdateAction.CANCEL))
                    {
                        LogController.Instance.ItemInfo("Hittade matchande avbrytsregler, avbryter import. Kontrollera fel och försök igen.");
                        resmodel.Items.AddRange(actionHelper.GenerateResultsFromCancel());
                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }
                    else
                    {
                        LogController.Instance.ItemInfo("Hittade inga matchande avbrytsregler, fortsätter.");
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte validera data.", ex);
                    throw;
                }

                try
                {
                    // Rows with the same article number, supplier number, quantity and Base value
                    // collapse to the first row in file order. A null quantity counts as 0, so a
                    // row with no quantity and a row with quantity 0 are duplicates when both are
                    // base prices, and the later row's price is dropped.
                    try
                    {
                        // do distinct to remove duplicate rows
                        purchaseModel.Items = purchaseModel.Items
                            // group by article number, supplier number, quantity and base
                            .GroupBy(x => new {
                                x.ArticleNumber,
                                x.SupplierNumber,
                                Quantity = x.Quantity ?? 0,
                                x.Base
                            })
                            // take first from each group
                            .Select(gr => gr.FirstOrDefault())
                            .ToList();

                        // then actually import
                        this.ImportPurchasePrices(resmodel, purchaseModel, actionHelper);
                    }
                    catch
                    {
                    }

                    // Holds the validation items plus the save results that ImportPurchasePrices
                    // appended.
                    return resmodel;
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Problem vid import", ex);
                    throw;
                }
            }
            finally
            {
                LogController.Instance.CategoryClose();
            }
        }

        /// <summary>
        /// One item can produce up to four messages, one per missing field. A missing quantity is
        /// accepted only for a base price. Rows with quantity 0 were already marked Base in
        /// CreatePurchasePriceModels, so this fires when quantity is empty and the Base column is
        /// not true.
        /// </summary>
        private SaveToVismaResultsModelItem[] ValidateFields(PurchasePricesModel purchaseModel)
        {
            var results = new List<SaveToVismaResultsModelItem>();

            if (purchaseModel == null || purchaseModel.Items == null || purchaseModel.Items.Count == 0)
            {
                return results.ToArray();
            }

            foreach (var item in purchaseModel.Items)
            {
                if (!item.Quantity.HasValue)
                {
                    if (!(item.Base ?? false))
                    {
                        results.Add(new SaveToVismaResultsModelItem("Inköpspris \"" + item.ToString() + "\" har inget antal, och är inte agivet som baspris", E.MessageType.VALIDATION, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                    }
                }
                if (!item.Price.HasValue)
                {
                    results.Add(new SaveToVismaResultsModelItem("Inköpspris \"" + item.ToString() + "\" har inget pris", E.MessageType.VALIDATION, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                }
                if (string.IsNullOrEmpty(item.ArticleNumber))
                {
                    results.Add(new SaveToVismaResultsModelItem("Inköpspris \"" + item.ToString() + "\" har inget artikelnummer", E.MessageType.VALIDATION, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                }
                if (string.IsNullOrEmpty(item.SupplierNumber))
                {
                    results.Add(new SaveToVismaResultsModelItem("Inköpspris \"" + item.ToString() + "\" har inget leverantörsnummer", E.MessageType.VALIDATION, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                }
            }

            return results.ToArray();
        }

        public void SerializeToXML()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }


        /// <summary>
        /// The whole list is saved in one static call, and its result items are added to resmodel.
        /// </summary>
        private void ImportPurchasePrices(SaveToVismaResultsModel resmodel, PurchasePricesModel purchaseModel, ImportActionsHelper actionHelper)
        {
            try
            {
                var impres = PurchasePricesModel.Save(purchaseModel.Items.ToArray());
                resmodel.Items.AddRange(impres);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att spara inköpspriser", ex);
                throw;
            }
        }

        /// <summary>
        /// Attributes and properties are read from the first item's type, so every item is treated
        /// as that type. The caller guarantees a non-empty list. Only string properties without
        /// decimals, with a MaxLength and not ReadOnly are checked. PurchasePricesLongTextMode 1
        /// truncates with a warning, 0 adds a validation error that cancels the import, and any
        /// other value lets long text through. For example, with MaxLength 5 and the value
        /// "ABCDEFGH", mode 1 stores "ABCDE" and mode 0 reports "Angivet 8 får max vara 5".
        /// </summary>
        private IEnumerable<SaveToVismaResultsModelItem> ValidateRules(PurchasePricesModel purchaseModel)
        {
            var resmodel = new List<SaveToVismaResultsModelItem>();

            var attrs = ExcelPadAttributeHelper.VismaAttributesDict(purchaseModel.Items.First().GetType());
            var props = purchaseModel.Items.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var item in purchaseModel.Items)
            {
                // Lengths are taken from each value's string form, with null counted as 0, before
                // any truncation of this item.
                foreach (var prop in props.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length))
                {
                    if (attrs.TryGetValue(prop.Key, out var attr))
                    {
                        if ((attr.NumDecimals ?? 0) <= 0)
                        {
                            if (attr.MaxLength != null && !attr.ReadOnly && prop.Value > attr.MaxLength && prop.Key.PropertyType == typeof(string))
                            {
                                if (Globals.Instance.Settings.PurchasePricesLongTextMode == 1)
                                {
                                    var maxl = attr.MaxLength.Value;
                                    try
                                    {
                                        // The property needs a setter; if this fails, the error is
                                        // logged and the item keeps its full value.
                                        var value = prop.Key.GetValue(item).ToString().Substring(0, maxl);
                                        prop.Key.SetValue(item, value);
                                        resmodel.Add(new SaveToVismaResultsModelItem("Fält " + attr.Name + " är för långt. Kortades ner automatiskt.", E.MessageType.WARNING, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                                    }
                                    catch (Exception ex)
                                    {
                                        LogController.Instance.ItemError("Kunde inte kort ner fält " + attr.Name + " för inköpspris " + item.Key, ex);
                                    }
                                }
                                else if (Globals.Instance.Settings.PurchasePricesLongTextMode == 0)
                                {
                                    resmodel.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Angivet {prop.Value} får max vara {attr.MaxLength}", E.MessageType.VALIDATION, RegisterVACommon.E.ExcelPadRegistrys.Error, item.Key, item));
                                }
                            }
                        }
                    }
                }
            }

            return resmodel.ToArray();
        }

        /// <summary>
        /// Items missing an article or supplier number are left out. Grouping by the upper-cased
        /// Key gives one result per key even when the file repeats it in different case. The lookup
        /// uses the cache on PurchasePricesModel.Instance, not this mediator's PurchasePriceModel,
        /// and each group is passed with its result.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateExistence(PurchasePricesModel purchaseModel)
        {
            var existsmodel = new List<ExistsVismaModelItem>();

            if (purchaseModel == null || purchaseModel.Items == null)
            {
                return existsmodel.ToArray();
            }

            foreach (var g in purchaseModel.Items
                    .Where(x => !string.IsNullOrEmpty(x.ArticleNumber))
                    .Where(x => !string.IsNullOrEmpty(x.SupplierNumber))
                    .GroupBy(x => x.Key.ToUpper()))
            {
                if (!PurchasePricesModel.Instance.ArtNrSupNrCache.TryGetValue(g.Key, out var ppc))
                {
                    existsmodel.Add(new ExistsVismaModelItem("Inköpspris " + g.Key + " existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices, g.Key, g));
                }
                else
                {
                    existsmodel.Add(new ExistsVismaModelItem("Inköpspris " + g.Key + " existerar i Visma", E.ExistenceType.EXISTS, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices, g.Key, g));
                }
            }
            return existsmodel.ToArray();
        }

        /// <summary>
        /// rownumber is a 1-based position within DataItems, used only in the log message. It need
        /// not equal the sheet row.
        /// </summary>
        private void LoadDataFromItems(out PurchasePricesModel po)
        {
            po = new PurchasePricesModel();
            int rownumber = 0;
            foreach (var row in ExcelModel.DataItems)
            {
                rownumber++;
                try
                {
                    CreatePurchasePriceModels(po, row);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemDebug(string.Format("Kunde inte ladda inköpsdata från Excel-filen för rad {0}", rownumber), ex);
                }
            }
        }

        private void CreatePurchasePriceModels(PurchasePricesModel pm, ExcelDataItem row)
        {
            // Declared outside the try so that the catch message can show whatever was read before
            // the failure.
            string artnr = string.Empty; string supnr = string.Empty; string lev_artnr = string.Empty;
            try
            {
                artnr = row.GetValueAsString(E.ExcelFields.PURCHASEPRICES_ARTICLE_NUMBER);
                var price = row.GetValueAsDouble(E.ExcelFields.PURCHASEPRICES_PRICE);
                lev_artnr = row.GetValueAsString(E.ExcelFields.PURCHASEPRICES_SUPPLIER_ARTICLE_NUMBER);
                supnr = row.GetValueAsString(E.ExcelFields.PURCHASEPRICES_SUPPLIER_NUMBER);
                var quantity = row.GetValueAsDouble(E.ExcelFields.PURCHASEPRICES_QUANTITY);
                var new_price = row.GetValueAsDouble(E.ExcelFields.PURCHASEPRICES_NEW_PRICE);
                var changed = row.GetValueAsBoolean(E.ExcelFields.PURCHASEPRICES_CHANGED);
                var change_date = row.GetValueAsDateTime(E.ExcelFields.PURCHASEPRICES_CHANGED_DATE);
                var base_db = row.GetValueAsBoolean(E.ExcelFields.PURCHASEPRICES_BASE);
                // Base is true when the Base column is true or the quantity is exactly 0. A null
                // quantity becomes -1 for this test, so an empty quantity with an empty Base
                // column gives Base false, which ValidateFields later reports.
                pm.Items.Add(new PurchasePriceModel() { ArticleNumber = artnr, Base = (base_db ?? false) || (quantity ?? -1) == 0, Price = price, SupplierArticleNumber = lev_artnr, SupplierNumber = supnr, Quantity = quantity, Changed = changed, Change_date = change_date, Price_new = new_price });
            }
            catch (Exception ex)
            {
                // Any exception while reading the row means no item is added for it.
                LogController.Instance.ItemDebug("Kunde inte ladda inköpspriser från Excel-filen för artnr: " + artnr + ", leverantör: " + supnr + ", lev. artnr: " + lev_artnr, ex);
            }
        }
    }
}
