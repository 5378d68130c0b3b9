/*
 * Holds one supplier row's fields, each tagged with a Swedish display label and an Excel column
 * key, and writes batches of such rows into the ADK supplier register. The static Save method
 * sorts incoming rows using the number sets that ImportActionsHelper assigned to update, create
 * and ignore. Updates are matched by supplier number and written field by field through
 * SetFieldValues, ignored numbers only produce a warning result, and new rows are passed to
 * AddNewSupplier. For each supplier, an exception is caught and turned into a result item, and the
 * loop carries on. A lazily built static instance holds name- and number-keyed lookup caches over
 * every supplier from SupplierHelper; Dispose and DisposeInstance clear it so the next access
 * reloads.
 */
using AdkNet4Wrapper;
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using RegisterVAPluginLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RegisterVACommon.E;
namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Each instance is one supplier row from the sheet, except the shared Instance, which is used
    /// only for its lookup caches.
    /// </summary>
    public class SupplierModel :  IVisma, IDisposable, ISupplierCacheModel
    {
        #region DataInterface
        /// <summary>
        /// Shared backing field for Instance; null means the caches have not been built yet, or
        /// were cleared by Dispose or DisposeInstance.
        /// </summary>
        private static SupplierModel instance = null;

        /// <summary>
        /// Description holds the Swedish column label, and the Visma attribute ties the property to
        /// an ExcelFields key. Property names are passed as plain strings to SetValue in
        /// SetFieldValues and AddNewSupplier, so renaming a property means updating those strings
        /// too.
        /// </summary>
        [Description("Leverantörnr")]
        [Visma(ExcelFields.SUPPLIER_NUMBER)]
        public string Number { get; set; }

        [Description("Leverantörens namn")]
        [Visma(ExcelFields.SUPPLIER_NAME)]
        public string Name { get; set; }

        [Description("Kortnamn")]
        [Visma(ExcelFields.SUPPLIER_SHORT_NAME)]
        public string Short_name { get; set; }

        [Description("Adress")]
        [Visma(ExcelFields.SUPPLIER_MAILINGADRESS)]
        public string Mailing_address { get; set; }

        [Description("Adress2")]
        [Visma(ExcelFields.SUPPLIER_MAILINGADRESS2)]
        public string Mailing_address2 { get; set; }

        [Description("Besöksadress")]
        [Visma(ExcelFields.SUPPLIER_VISITINGADRESS)]
        public string Visiting_address { get; set; }

        [Description("Postnr")]
        [Visma(ExcelFields.SUPPLIER_ZIPCODE)]
        public string Zipcode { get; set; }

        [Description("Ort")]
        [Visma(ExcelFields.SUPPLIER_CITY)]
        public string City { get; set; }

        [Description("Land")]
        [Visma(ExcelFields.SUPPLIER_COUNTRY)]
        public string Country { get; set; }

        [Description("Telefon1")]
        [Visma(ExcelFields.SUPPLIER_PHONE1)]
        public string Telephone { get; set; }

        [Description("Telefon2")]
        [Visma(ExcelFields.SUPPLIER_PHONE2)]
        public string Telephone2 { get; set; }

        [Description("Fax")]
        [Visma(ExcelFields.SUPPLIER_FAX)]
        public string Fax { get; set; }

        [Description("Referens")]
        [Visma(ExcelFields.SUPPLIER_REFERENCE)]
        public string Reference { get; set; }

        [Description("Vår Referens")]
        [Visma(ExcelFields.SUPPLIER_OUR_REFERENCE)]
        public string Our_reference { get; set; }

        [Description("Organisationsnr")]
        [Visma(ExcelFields.SUPPLIER_ORGANISATION_NUMBER)]
        public string Organisation_number { get; set; }

        [Description("Valuta")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_CURRENCY)]
        public string Code_of_currency { get; set; }

        [Description("Språkkod")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_LANGUAGE)]
        public string Code_of_language { get; set; }

        [Description("BankGiro")]
        [Visma(ExcelFields.SUPPLIER_BGIRO)]
        public string Bgiro { get; set; }

        [Description("PlusGiro")]
        [Visma(ExcelFields.SUPPLIER_PGIRO)]
        public string Pgiro { get; set; }

        [Description("Kundnr")]
        [Visma(ExcelFields.SUPPLIER_OUR_CUSTOMER_NUMBER)]
        public string Our_customer_number { get; set; }

        /// <summary>
        /// A double, unlike the text fields, so an empty cell and zero cannot be told apart here.
        /// </summary>
        [Description("Kreditgräns")]
        [Visma(ExcelFields.SUPPLIER_CREDIT_LIMIT)]
        public double Credit_limit { get; set; }

        [Description("Skuld")]
        [Visma(ExcelFields.SUPPLIER_DEBT)]
        public double Debt { get; set; }

        /// <summary>
        /// A non-nullable DateTime: if it is never set, it holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        [Description("Senaste faktura")]
        [Visma(ExcelFields.SUPPLIER_LAST_INVOICE)]
        public DateTime Last_invoice_date { get; set; }

        [Description("Accumulerad omsättning i år")]
        [Visma(ExcelFields.SUPPLIER_ACCUMULATE_TURNOVER_THIS_YEAR)]
        public double Accumulate_turnover_this_year { get; set; }

        [Description("Accumulerad omsättning i fjol")]
        [Visma(ExcelFields.SUPPLIER_ACCUMULATE_TURNOVER_LAST_YEAR)]
        public double Accumulate_turn_over_last_year { get; set; }

        [Description("Betalvillkor")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_TERMS_OF_PAYMENT)]
        public string Code_of_terms_of_payment { get; set; }

        [Description("Leveransvillkor")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_TERMS_OF_DELIVERY)]
        public string Code_of_terms_of_delivery { get; set; }

        [Description("Leveranssätt")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_WAY_OF_DELIVERY)]
        public string Code_of_way_of_delivery { get; set; }

        [Description("Anmärkning 1")]
        [Visma(ExcelFields.SUPPLIER_REMARK1)]
        public string Remark1 { get; set; }

        [Description("Anmärkning 2")]
        [Visma(ExcelFields.SUPPLIER_REMARK2)]
        public string Remark2 { get; set; }

        [Description("Sorteringsbegrepp")]
        [Visma(ExcelFields.SUPPLIER_SORTORDER)]
        public string Sort_order { get; set; }

        [Description("Landskod")]
        [Visma(ExcelFields.SUPPLIER_CODE_OF_COUNTRY)]
        public string Code_of_country { get; set; }

        [Description("Epost")]
        [Visma(ExcelFields.SUPPLIER_EMAIL)]
        public string Email { get; set; }

        [Description("WWW")]
        [Visma(ExcelFields.SUPPLIER_WWW)]
        public string Www { get; set; }

        [Description("Dokument")]
        [Visma(ExcelFields.SUPPLIER_DOCUMENT)]
        public string Document { get; set; }

        [Description("GLN. Faktura")]
        [Visma(ExcelFields.SUPPLIER_EANLOC)]
        public string Eanloc { get; set; }

        [Description("Anteckningar")]
        [Visma(ExcelFields.SUPPLIER_NOTES)]
        public string Notes { get; set; }

        [Description("Mobiltelefon")]
        [Visma(ExcelFields.SUPPLIER_MOBILE_PHONE)]
        public string Mobile_phone { get; set; }

        [Description("Senast ändrad")]
        [Visma(ExcelFields.SUPPLIER_TIMESTAMP)]
        public DateTime Timestamp { get; set; }

        [Description("Resultatenhet")]
        [Visma(ExcelFields.SUPPLIER_PROFIT_CENTRE)]
        public string Profit_centre { get; set; }

        [Description("Projekt")]
        [Visma(ExcelFields.SUPPLIER_PROJECT)]
        public string Project { get; set; }

        /// <summary>
        /// Nullable so that an unset cell (null) is distinct from an explicit false.
        /// </summary>
        [Description("Inaktiv")]
        [Visma(ExcelFields.SUPPLIER_INACTIVE)]
        public bool? InActive { get; set; }

        [Description("Bortse från orgnrkontroll (API)")]
        [Visma(ExcelFields.SUPPLIER_IGNORE_ORGANISATION_NUMBER_CHECK)]
        public bool? Ignore_organisation_number_check { get; set; }
        #endregion

        #region Sigleton

        /// <summary>
        /// Builds the shared model and both caches on first access; later calls return the same
        /// object until it is cleared.
        /// </summary>
        public static SupplierModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SupplierModel();
                    // Loads every supplier once; both dictionaries below are built from this
                    // single list.
                    var cache = SupplierHelper<SupplierModelItem>.GetAll();
                    // Keys are upper-cased, so "Acme" and "ACME" fall into one group with key
                    // "ACME", and only the first item of that group is kept. Lookups must
                    // upper-case their key to hit.
                    instance.CacheName = cache.GroupBy(x => x.Name.ToUpper()).ToDictionary(x => x.Key.ToUpper(), x => x.FirstOrDefault());
                    // Same scheme keyed on supplier number; duplicate numbers differing only in
                    // case keep the first item.
                    instance.CacheNumber = cache.GroupBy(x => x.Number.ToUpper()).ToDictionary(x => x.Key.ToUpper(), x => x.FirstOrDefault());
                }
                return instance;
            }
        }
        #endregion

        #region ISupplierCacheModel
        /// <summary>
        /// Upper-cased supplier name to item; set only by the Instance getter.
        /// </summary>
        public Dictionary<string, SupplierModelItem> CacheName { get; private set; }
        public List<SupplierModelItem> Items { get; set; }

        /// <summary>
        /// Upper-cased supplier number to item; set only by the Instance getter.
        /// </summary>
        public Dictionary<string, SupplierModelItem> CacheNumber { get; private set; }
        #endregion

        public SupplierModel()
        {
            Items = new List<SupplierModelItem>();
        }
        #region IVisma
        /// <summary>
        /// Internal setter, so only this assembly records which sheet row a model came from.
        /// </summary>
        public int? ExcelRowNo { get; internal set; }
        /// <summary>
        /// Fills this model from an ADK Supplier record by reflection, with the ADK record as
        /// source and this object as target.
        /// </summary>
        public void CreateFrom(Supplier s) => ReflectionHelper.ReflectObject(s, this);
        public void CreateFrom(System.Data.DataRow r)
        {
            throw new NotImplementedException();
        }

        public void LoadAllBySQL()
        {
            throw new NotImplementedException();
        }

        public void LoadAllChildren()
        {
            throw new NotImplementedException();
        }

        public void LoadMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void LoadSingle(string key)
        {
            throw new NotImplementedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotImplementedException();
        }

        public void SaveMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region static save to visma methods
        /// <summary>
        /// Rows are routed by whether their Number is in the update or create set; a row whose
        /// number is in neither set is not written. Updates run first, then ignore warnings, then
        /// creations, and all results are gathered in one array in that order.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(SupplierModel[] supplierModel, ImportActionsHelper actionsHelper)
        {

            // The three sets are read before the empty-input check, but with no rows the method
            // returns before reporting ignored numbers.
            HashSet<string> add = actionsHelper.Get(ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.CreateNew);
            HashSet<string> update = actionsHelper.Get(ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.Update);
            HashSet<string> ignore = actionsHelper.Get(ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.Ignore);

            IEnumerable<IGrouping<string, SupplierModel>> vModelSupplier = null;
            var returnList = new List<SaveToVismaResultsModelItem>();
            if (supplierModel == null || supplierModel.Count() == 0) return returnList.ToArray();

            // A number present in both the update and create sets would land in both lists.
            var to_update = supplierModel.ToList().Where(x => update.Contains(x.Number)).ToList();
            var to_add = supplierModel.ToList().Where(x => add.Contains(x.Number)).ToList();

            if (to_update != null && to_update.Any())
            {
                // Groups by Number and drops empty or null keys, so rows without a number are
                // skipped silently; only the first row of each group is used below.
                vModelSupplier = to_update.GroupBy(x => x.Number)
                                                .Where(x => !string.IsNullOrEmpty(x.Key));
            }

            // Stays null when no row was marked for update, which skips the whole update block.
            if (vModelSupplier != null)
            {
                LogController.Instance.ProgressStatusEvent($"Uppdaterar {vModelSupplier.Count()} leverantörer");
                LogController.Instance.ProgressEventBegin(vModelSupplier.Count());
                // One reflection helper for the model-to-ADK property pair serves every row in the
                // loop.
                var rflh = new SetReflectionHelper(typeof(SupplierModel), typeof(Supplier));

                // A single ADK Supplier object is reused for every row and disposed when the loop
                // ends.
                using (var vismaSupplier = new Supplier())
                {
                    // Key order is set to supplier number before any MatchOnKeyField call, which
                    // is then given model.Number.
                    vismaSupplier.AdkSortOrder = Api.ADK_SORT_ORDER.ADK_NUMBER;

                    foreach (var item in vModelSupplier)
                    {
                        var model = item.First();

                        // The progress step runs before the try, so the bar advances even for rows
                        // that fail.
                        LogController.Instance.ProgressEventStep();
                        try
                        {
                            // A supplier that cannot be found is reported as a warning only when
                            // RulesNotExistsSupplier is 3; with any other value it is skipped
                            // without a result item.
                            if (!vismaSupplier.MatchOnKeyField(model.Number))
                            {
                                if (Globals.Instance.Settings.RulesNotExistsSupplier == 3)
                                {
                                    LogController.Instance.ItemError($"Problem med att hitta kund {model.Number} i Visma");
                                    returnList.Add(new SaveToVismaResultsModelItem($"Problem med att hitta kund {model.Number} i Visma", MessageType.WARNING, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.NotFound, model.Number));
                                }

                                continue;
                            }

                            // UpdateRecord runs only when at least one field differs; an unchanged
                            // supplier is written and reported nowhere.
                            if (SetFieldValues(model, vismaSupplier, rflh, returnList))
                            {
                                // The inner try separates a failed write, reported as ERROR with
                                // the Update action and the number, from failures in lookup or
                                // field setting, which the outer catch handles.
                                try
                                {
                                    vismaSupplier.UpdateRecord();

                                    returnList.Add(new SaveToVismaResultsModelItem($"Uppdaterade leverantörnr: {model.Number}", MessageType.ACTION, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.Update, model.Number));
                                    LogController.Instance.ItemInfo($"Uppdaterade kund {model.Number}");
                                }
                                catch (Exception ex)
                                {
                                    LogController.Instance.ItemError($"Problem med att uppdatera leverantör {model.Number} i Visma: {ex.Message}");
                                    returnList.Add(new SaveToVismaResultsModelItem($"Problem med att uppdatera kund {model.Number} i Visma: {ex.Message}", MessageType.ERROR , ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.Update, model.Number));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // This result is built from the message alone, with no type, action or
                            // supplier number passed.
                            returnList.Add(new SaveToVismaResultsModelItem($"Problem med att uppdatera leverantör {model.Number} i Visma: {ex.Message}"));
                            LogController.Instance.ItemError($"Kunde inte uppdatera avtal: {model.Number} i Visma: {ex.Message}");
                        }
                    }
                }
            }

            // Every number in the ignore set is reported, whether or not it appears among the
            // supplied rows.
            foreach (var toIgnore in ignore)
            {
                returnList.Add(new SaveToVismaResultsModelItem($"Gör inget med leverantör:{toIgnore} i enlighet med inställningarna", MessageType.WARNING, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.Ignore, toIgnore));
            }

            // Creation is handed to AddNewSupplier, whose results are appended after all update
            // and ignore items.
            if (to_add.Any())
            {
                returnList.AddRange(AddNewSupplier(to_add.ToArray()));
            }
            return returnList.ToArray();
        }

        /// <summary>
        /// Creates ADK suppliers for rows not yet in the register, one per distinct non-empty
        /// Number, and returns one result per attempted row. Existing numbers are reported as
        /// warnings and left untouched.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] AddNewSupplier(SupplierModel[] supplierModel)
        {
            var returnList = new List<SaveToVismaResultsModelItem>();
            if (supplierModel == null || supplierModel.Count() == 0) return returnList.ToArray();

            var vModelSupplier = supplierModel.GroupBy(w => w.Number)
                                                    .Where(x => !string.IsNullOrEmpty(x.Key));
            // The wording depends on the count: plural with the number for two or more, singular
            // for one, and no status message for zero.
            if (vModelSupplier.Count() > 1)
            {
                LogController.Instance.ProgressStatusEvent($"Skapar {vModelSupplier.Count()} nya leverantörer");
            }
            else if (vModelSupplier.Count() == 1)
            {
                LogController.Instance.ProgressStatusEvent($"Skapar ny leverantör");
            }

            LogController.Instance.ProgressEventBegin(vModelSupplier.Count());
            var rflh = new SetReflectionHelper(typeof(SupplierModel), typeof(Supplier));

            using (var vismaSupplier = new Supplier())
            {
                vismaSupplier.AdkSortOrder = Api.ADK_SORT_ORDER.ADK_NUMBER;

                foreach (var item in vModelSupplier)
                {
                    LogController.Instance.ProgressEventStep();
                    var model = item.First();
                    try
                    {
                        var valueChanged = false;

                        // A number that already exists is never overwritten here; it gets a
                        // WARNING with the CreateNew action.
                        if (vismaSupplier.MatchOnKeyField(model.Number))
                        {
                            LogController.Instance.ItemError($"Leverantören {model.Number} finns redan i Visma");
                            returnList.Add(new SaveToVismaResultsModelItem($"Problem att skapa ny leverantör {model.Number} i Visma", MessageType.WARNING, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.CreateNew, model.Number));
                            continue;
                        }

                        // Clears the record buffer before filling it, since the same Supplier
                        // object is reused across iterations.
                        vismaSupplier.ResetStruct();
                        // Number is set only on creation; SetFieldValues leaves it out, so updates
                        // never change a supplier's key.
                        valueChanged |= rflh.SetValue(model, vismaSupplier, "Number", returnList);

                        // AddRecord below runs whatever this returns, so a new supplier is added
                        // even when no other field was set.
                        valueChanged = SetFieldValues(model, vismaSupplier, rflh, returnList);

                        try
                        {
                            vismaSupplier.AddRecord();
                            // The result uses the Number read back from the ADK object after
                            // AddRecord, not the one from the sheet row.
                            returnList.Add(new SaveToVismaResultsModelItem($"Skapade ny leverantör: {model.Number}", MessageType.ACTION, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.CreateNew, vismaSupplier.Number));
                            LogController.Instance.ItemInfo($"Skapade leverantör {vismaSupplier.Number}");
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError($"Problem med att skapa leverantör {model.Number} i Visma: {ex.Message}");
                            returnList.Add(new SaveToVismaResultsModelItem($"Problem med att skapa leverantör {model.Number} i Visma: {ex.Message}", MessageType.ERROR, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.CreateNew, model.Number));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike the other results, this one passes Guid.Empty.ToString() as its
                        // key instead of the supplier number.
                        returnList.Add(new SaveToVismaResultsModelItem($"Problem med att skapa leverantör {model.Number} i Visma: {ex.Message}", MessageType.ERROR, ExcelPadRegistrys.Suppliers, ExcelPadAddUpdateAction.CreateNew, Guid.Empty.ToString()));
                        LogController.Instance.ItemError($"Kunde inte skapa leverantör {model.Number} i Visma: {ex.Message}");
                    }
                }
            }
            return returnList.ToArray();
        }

        /// <summary>
        /// Returns, in input order, the numbers from lsuppliers that exist in the register, as read
        /// back from the ADK record. Unknown numbers are dropped, and a number given twice that
        /// exists appears twice.
        /// </summary>
        internal static List<string> GetAll(IEnumerable<string> lsuppliers)
        {
            List<string> returnList = new List<string>();

            try
            {
                foreach (var item in lsuppliers)
                {
                    // A fresh Supplier object is opened and disposed for each number, unlike the
                    // batch methods above, which reuse one.
                    using (var vismaSupplier = new Supplier())
                    {
                        vismaSupplier.AdkSortOrder = Api.ADK_SORT_ORDER.ADK_NUMBER;

                        if (!vismaSupplier.MatchOnKeyField(item)) { continue; }

                        returnList.Add(vismaSupplier.Number);
                    }
                }
                LogController.Instance.ItemDebug("Done loading suppliers");
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers get no partial list when one lookup
                // fails.
                LogController.Instance.ItemDebug("Unable to load suppliers", ex);
                throw;
            }
            return returnList;
        }

        /// <summary>
        /// Clears the shared static instance no matter which object is disposed; the next Instance
        /// access rebuilds both caches from SupplierHelper.
        /// </summary>
        public void Dispose()
        {
            instance = null;
        }

        /// <summary>
        /// Same reset as Dispose, reachable without holding an instance.
        /// </summary>
        internal static void DisposeInstance()
        {
            instance = null;
        }

        /// <summary>
        /// Copies the listed model properties onto the ADK record and returns true if any SetValue
        /// reported a change. Each call runs, because |= does not short-circuit: if only City
        /// differs, the result turns true at City and every later field is still written. Number,
        /// Debt, turnover, dates, Timestamp and Code_of_currency are never written.
        /// </summary>
        internal static bool SetFieldValues(SupplierModel item, Supplier vismaSupplier, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l)
        {
            bool valueChanged = false;
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Name", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Organisation_number", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Mailing_address", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Mailing_address2", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Visiting_address", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Zipcode", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "City", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Country", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Code_of_country", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Eanloc", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Fax", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Mobile_phone", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Short_name", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Reference", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Email", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Notes", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Sort_order", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Remark1", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Remark2", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Code_of_language", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "InActive", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Ignore_organisation_number_check", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Profit_centre", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Project", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Credit_limit", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Code_of_way_of_delivery", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Code_of_terms_of_delivery", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Code_of_terms_of_payment", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Bgiro", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Pgiro", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Document", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Telephone", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Telephone2", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Our_customer_number", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Our_reference", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Www", l);
            valueChanged |= rflh.SetValue(item, vismaSupplier, "Sort_order", l);
            return valueChanged;
        }
        #endregion
    }
}
