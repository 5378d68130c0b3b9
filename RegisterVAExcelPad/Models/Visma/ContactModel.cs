/*
 * Moves contact rows read from a spreadsheet into the ADK contact register and keeps a lookup of
 * existing contacts. Save splits the incoming models by the Id lists that an ImportActionsHelper
 * returns for the Uppdatera, Skapa and Ingen actions. It updates matched records in place, reports
 * the Ingen ids, and hands the Skapa rows to AddNewContact. Both writers look records up by number
 * and copy fields through SetFieldValues. They collect one result item per outcome instead of
 * stopping on a failure. A lazily built static Instance holds name and number caches of
 * ContactModelItem values, which Dispose or DisposeInstance clear so the next access reloads them.
 */
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using log4net.Plugin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Serves two roles: each object is one spreadsheet row of contact fields, while the static
    /// side holds the shared caches and the Save, AddNewContact and GetAll batch operations.
    /// </summary>
    public class ContactModel : Interfaces.IVisma, IDisposable, BelnolioAdkLib.Helpers.IContactCacheModel, BelnolioAdkLib.Helpers.IContactHelper
    {
        /// <summary>
        /// Each field pairs a Swedish column label with an ExcelFields binding; SetFieldValues
        /// names these properties as strings, so a rename here must be repeated there.
        /// </summary>
        [Description("Kontaktid")]
        [Attributes.Visma(E.ExcelFields.CONTACT_ID, false)]
        public String Id { get; set; }

        [Description("Signatur")]
        [Attributes.Visma(E.ExcelFields.CONTACT_SIGN, false)]
        public String Sign { get; set; }

        [Description("Kontaktens namn")]
        [Attributes.Visma(E.ExcelFields.CONTACT_NAME, false)]
        public String Name { get; set; }

        [Description("Adress")]
        [Attributes.Visma(E.ExcelFields.CONTACT_MAILINGADRESS, false)]
        public String Mailing_address { get; set; }

        [Description("Adress2")]
        [Attributes.Visma(E.ExcelFields.CONTACT_MAILINGADRESS2, false)]
        public String Mailing_address2 { get; set; }

        [Description("Postnr")]
        [Attributes.Visma(E.ExcelFields.CONTACT_ZIPCODE, false)]
        public String Zip_code { get; set; }

        [Description("Ort")]
        [Attributes.Visma(E.ExcelFields.CONTACT_CITY, false)]
        public String City { get; set; }

        [Description("Företags namn")]
        [Attributes.Visma(E.ExcelFields.CONTACT_COMPANY_NAME, false)]
        public String Company_name { get; set; }

        [Description("Telefon1")]
        [Attributes.Visma(E.ExcelFields.CONTACT_PHONE1, false)]
        public String Telephone { get; set; }

        [Description("Telefon2")]
        [Attributes.Visma(E.ExcelFields.CONTACT_PHONE2, false)]
        public String Telephone2 { get; set; }


        [Description("Kundnr")]
        [Attributes.Visma(E.ExcelFields.CONTACT_CUSTOMER_NUMBER, false)]
        public String Customer_number { get; set; }

        [Description("Leverantörnr")]
        [Attributes.Visma(E.ExcelFields.CONTACT_SUPPLIER_NUMBER, false)]
        public String Supplier_number { get; set; }

        [Description("Sorteringsbegrepp")]
        [Attributes.Visma(E.ExcelFields.CONTACT_SORTORDER, false)]
        public String Sort_order { get; set; }

        [Description("Landskod")]
        [Attributes.Visma(E.ExcelFields.CONTACT_CODE_OF_COUNTRY, false)]
        public String Code_of_country { get; set; }

        [Description("Epost")]
        [Attributes.Visma(E.ExcelFields.CONTACT_EMAIL, false)]
        public String Email { get; set; }

        [Description("Anteckningar")]
        [Attributes.Visma(E.ExcelFields.CONTACT_NOTES, false)]
        public String Notes { get; set; }

        [Description("Mobiltelefon")]
        [Attributes.Visma(E.ExcelFields.CONTACT_MOBILE_PHONE, false)]
        public String Mobile_phone { get; set; }


        /// <summary>
        /// Nullable, so a model can exist without a source row number; only code in this assembly
        /// can set it.
        /// </summary>
        public int? ExcelRowNo { get; internal set; }

        /// <summary>
        /// Backing field for the lazily built cache holder; Dispose and DisposeInstance reset it to
        /// null.
        /// </summary>
        private static ContactModel instance;
        public static ContactModel Instance
        {
            get
            {

                // The first access loads every contact once; later reads reuse the same object
                // until it is cleared.
                if (instance == null)
                {
                    instance = new ContactModel();
                    // Both caches are built from this one list, so they reflect the register as it
                    // was at the first access.
                    var allContacts = BelnolioAdkLib.Helpers.ContactHelper<ContactModelItem>.GetAll();
                    // Keys are upper-cased so lookups ignore case. Names that differ only by case,
                    // such as "Berg" and "BERG", fall into one group, and only the first item of
                    // that group is kept.
                    instance.CacheName = allContacts
                                        .GroupBy(x => x.Name.ToUpper())
                                        .ToDictionary(x => x.Key.ToUpper(), x => x.FirstOrDefault());
                    // Same scheme keyed on the contact number text, so a duplicated number keeps
                    // only its first item.
                    instance.CacheNumber = allContacts
                                        .GroupBy(x => x.Number.ToUpper())
                                        .ToDictionary(x => x.Key.ToUpper(), x => x.FirstOrDefault());
                }

                return instance;
            }
        }

        public Dictionary<string, ContactModelItem> CacheName
        { get; private set; }

        /// <summary>
        /// Created empty in the constructor so callers can add to it without a null check.
        /// </summary>
        public List<ContactModelItem> Items { get; set; }

        public Dictionary<string, ContactModelItem> CacheNumber { get; private set; }

        public ContactModel()
        {
            Items = new List<ContactModelItem>();
        }

        public void CreateFrom(BELNOLIO.Adk.Models.Contact s)
        {
            // Copies members of the ADK contact onto this model through ReflectionHelper.
            Helpers.ReflectionHelper.ReflectObject(s, this);
        }

        public void CreateFrom(DataRow r)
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

        public Models.Results.SaveToVismaResultsModelItem[] SaveAll()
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

        /// <summary>
        /// Runs one import batch: ids listed under Uppdatera are updated, those under Skapa are
        /// created via AddNewContact, and each id under Ingen only yields a warning. Models whose
        /// Id is in none of those lists are ignored. Results come back in that order: update
        /// outcomes, then Ingen warnings, then creation outcomes.
        /// </summary>
        internal static Models.Results.SaveToVismaResultsModelItem[] Save(ContactModel[] contactModel, Helpers.ImportActionsHelper actionsHelper)
        {
            // Each list holds contact ids, which are compared against ContactModel.Id with
            // Contains.
            var lupdate = actionsHelper.Get(E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Uppdatera);
            var ladd = actionsHelper.Get(E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Skapa);
            var lnone = actionsHelper.Get(E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Ingen);

            IEnumerable<IGrouping<string, ContactModel>> contactToUpdate = null;

            List<Models.Results.SaveToVismaResultsModelItem> returnValues = new List<Models.Results.SaveToVismaResultsModelItem>();
            // A null or empty batch returns an empty array before any register handle is opened,
            // so no Ingen warnings are produced in that case.
            if (contactModel == null || contactModel.Count() == 0)
            {
                return returnValues.ToArray();
            }

            List<ContactModel> contacts;

            contacts = contactModel.ToList().Where(x => lupdate.Contains(x.Id)).ToList<ContactModel>();

            List<ContactModel> contactToAdd = contactModel.ToList().Where(x => ladd.Contains(x.Id)).ToList<ContactModel>();

            if (contacts != null && contacts.Any())
            {
                // Grouping by Id collapses duplicate rows, so each contact is written once using
                // the first row of its group, and blank ids are dropped. For ids "5", "5", "" this
                // yields one group, "5".
                contactToUpdate = contacts.GroupBy(x => x.Id).Where(x => !String.IsNullOrEmpty(x.Key));
            }

            if (contactToUpdate != null)
            {
                // Progress starts with the group count, so each ProgressEventStep below advances
                // by one contact.
                LogController.Instance.ProgressStatusEvent(string.Format("Uppdaterar {0} kontakter", contactToUpdate.Count()));
                LogController.Instance.ProgressEventBegin(contactToUpdate.Count());
                var rflh = new Helpers.SetReflectionHelper(typeof(ContactModel), typeof(Contact));
                // One ADK handle is reused for all updates and released when the using block ends.
                using (var vismaContact = new Contact())
                {
                    // Sorting by number makes MatchOnKeyField look up the Id text as a contact
                    // number, and a successful match leaves that record current for UpdateRecord.
                    vismaContact.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.CNT_BY_NUMBER;

                    foreach (var item in contactToUpdate)
                    {

                        var lItem = item.First();
                        LogController.Instance.ProgressEventStep();
                        try
                        {

                            // When no record has this number, the row is skipped. It is reported
                            // as an update failure only when the RulesNotExistsContact setting is
                            // 3; otherwise it produces no result at all.
                            if (!vismaContact.MatchOnKeyField(lItem.Id))
                            {
                                if (RegisterVACommon.Globals.Instance.Settings.RulesNotExistsContact == 3)
                                {
                                    LogController.Instance.ItemError("Problem med att hitta kontakt " + lItem.Id + " i Visma");
                                    returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem med att hitta kontakt " + lItem.Id + " i Visma", E.MessageType.WARNING,
                                    E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Uppdateringsfel, lItem.Id));
                                }
                                continue;
                            }

                            // UpdateRecord runs only when SetFieldValues returned true for at
                            // least one field; otherwise the row yields no result.
                            if (SetFieldValues(lItem, vismaContact, rflh, returnValues))
                            {
                                // This inner catch reports a failed write with the contact id, and
                                // the batch carries on with the next group.
                                try {
                                    vismaContact.UpdateRecord();
                                    returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Uppdaterade kontakt: " + lItem.Id, E.MessageType.ACTION, E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Uppdatera, lItem.Id));
                                    LogController.Instance.ItemInfo("Uppdaterade kontakt " + lItem.Id);
                                } catch (Exception ex) {
                                    LogController.Instance.ItemError("Problem med att uppdatera kontakt " + lItem.Id + " i Visma: " + ex.Message); 
                                    returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem med att uppdatera kukontaktnd " + lItem.Id + " i Visma: " + ex.Message, E.MessageType.ERROR,
                                     E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Uppdatera, lItem.Id));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors raised before the write, such as from the lookup or the field
                            // copy, land here; the result carries an empty Guid string in place of
                            // the contact id.
                            returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem med att uppdatera kontakt " + lItem.Id + " i Visma: " + ex.Message, E.MessageType.ERROR,
                                E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Uppdatera, Guid.Empty.ToString()));
                            LogController.Instance.ItemError("Kunde inte uppdatera avtal: " + lItem.Id + " i Visma: " + ex.Message);
                        }

                    }
                }
            }
            // Ingen ids are reported even when no model in the batch has them, because this loop
            // reads the action list rather than the models.
            foreach (var item in lnone)
            {
                returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Gör inget med kontakt:" + item + " i enlighet med inställningarna", E.MessageType.WARNING,
                                             E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Ingen, item));
            }

            // Creation runs after all updates. A row listed under both Uppdatera and Skapa is
            // first updated if it exists, then AddNewContact rejects it as already present.
            if (contactToAdd.Any())
            {
                returnValues.AddRange(AddNewContact(contactToAdd.ToArray()));
            }
            return (returnValues.ToArray());
        }

        /// <summary>
        /// Creates one ADK contact per distinct non-empty Id, taking the first model of each Id
        /// group, and returns one result per contact attempted. Ids already present in the register
        /// are reported as warnings and left unchanged.
        /// </summary>
        internal static Models.Results.SaveToVismaResultsModelItem[] AddNewContact(ContactModel[] contactModel)
        {
            List<Models.Results.SaveToVismaResultsModelItem> returnValues = new List<Models.Results.SaveToVismaResultsModelItem>();

            if (contactModel == null || contactModel.Count() == 0)
            {
                return returnValues.ToArray();
            }
            var lcontactToAdd = contactModel.GroupBy(w => w.Id).Where(x => !String.IsNullOrEmpty(x.Key));

            // The status text switches between plural and singular. When every id is blank, no
            // status text is sent, but progress still begins at zero.
            if (lcontactToAdd.Count() > 1)
                LogController.Instance.ProgressStatusEvent(string.Format("Skapar {0} nya kontakter",lcontactToAdd.Count()));
            else if (lcontactToAdd.Count() == 1)
                LogController.Instance.ProgressStatusEvent("Skapar ny kontakt");

            LogController.Instance.ProgressEventBegin(lcontactToAdd.Count());

            var rflh = new Helpers.SetReflectionHelper(typeof(ContactModel), typeof(Contact));

            using (var vismaContact = new Contact())
            {
                vismaContact.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.CNT_BY_NUMBER;

                foreach (var item in lcontactToAdd)
                {
                    LogController.Instance.ProgressEventStep();
                    var lItem = item.First();
                    try
                    {
                        bool lUpd = false;

                        // Matching by number guards against creating a duplicate; an existing
                        // record is never overwritten here.
                        if (vismaContact.MatchOnKeyField(lItem.Id))
                        {
                            LogController.Instance.ItemError("kontakten " + lItem.Id + " finns redan i Visma");
                            returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem att skapa ny kontakt " + lItem.Id + " i Visma", E.MessageType.WARNING,
                            E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Skapa, lItem.Id));
                            continue;
                        }

                        // The reset runs before the Id and fields are set, because the same handle
                        // served the previous contact.
                        vismaContact.ResetStruct();
                        // The contact number is a number on the record and text in the file.
                        vismaContact.Id = int.Parse(lItem.Id);

                        // AddRecord below runs whatever this returns, so a contact is created even
                        // when no field call reported true.
                        lUpd = SetFieldValues(lItem, vismaContact, rflh, returnValues);

                        try
                        {
                            vismaContact.AddRecord();
                            // The success result reports the Id as read back from the handle after
                            // AddRecord.
                            returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Skapade ny kontakt: " + lItem.Id, E.MessageType.ACTION, E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Skapa, vismaContact.Id.ToString())); LogController.Instance.ItemInfo($"Skapade kontakt {vismaContact.Id}");
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError("Problem med att skapa kontakt " + lItem.Id + " i Visma: " + ex.Message);
                            returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem med att skapa kontakt " + lItem.Id + " i Visma: " + ex.Message, E.MessageType.ERROR,
                            E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Skapa, lItem.Id));

                        }
                    }
                    catch (Exception ex)
                    {
                        returnValues.Add(new Models.Results.SaveToVismaResultsModelItem("Problem med att skapa kontakt " + lItem.Id + " i Visma: " + ex.Message, E.MessageType.ERROR,
                            E.ExcelPadRegistrys.Kontakter, E.ExcelPadAddUpdateAction.Skapa, Guid.Empty.ToString()));
                        LogController.Instance.ItemError("Kunde inte skapa kontakt " + lItem.Id + " i Visma: " + ex.Message);
                    }
                }
            }
            return (returnValues.ToArray());
        }

        /// <summary>
        /// Returns, as text, the numbers of the requested contacts that exist in the register, in
        /// input order. Unmatched keys are left out, so "1", "99" yields ["1"] when only 1 exists.
        /// Any exception is logged and rethrown, so the caller gets no partial list.
        /// </summary>
        internal static List<string> GetAll(IEnumerable<string> lcontacts)
        {           
            List<string> lcontactvisma = new List<string>();                      
            try
            {                                                              
                foreach (var c in lcontacts)
                {                                    
                    // Opens a fresh handle for each key and releases it at the end of each
                    // iteration.
                    using (var vismaContact = new BELNOLIO.Adk.Models.Contact())
                    {
                        vismaContact.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.CNT_BY_NUMBER;
                        if (!vismaContact.MatchOnKeyField(c))
                            continue;

                        lcontactvisma.Add(vismaContact.Id.ToString());
                    }
                   
                }
                LogController.Instance.ItemDebug("Done loading contacts");
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug("Unable to load contacts", ex);
                throw;
            }
            return lcontactvisma;
        }

        /// <summary>
        /// Clears the shared static instance rather than state on this object, so disposing any
        /// ContactModel makes the next Instance read reload both caches.
        /// </summary>
        public void Dispose()
        {
            instance = null;
        }

        /// <summary>
        /// Has the same effect as Dispose and can be called without an object.
        /// </summary>
        internal static void DisposeInstance()
        {

            instance = null;
        }

        /// <summary>
        /// Pushes each listed property from the model onto the ADK contact through
        /// SetReflectionHelper, which can add messages to returnValues. The |= operator does not
        /// short-circuit, so every field is attempted even after one returns true. The result is
        /// true when at least one call returned true. Properties not listed, such as ExcelRowNo,
        /// are never copied.
        /// </summary>
        internal static bool SetFieldValues(ContactModel item, Contact vismaContact, Helpers.SetReflectionHelper rflh, List<Models.Results.SaveToVismaResultsModelItem> returnValues)
        {
            bool lupdate = false;
            lupdate |= rflh.SetValue(item, vismaContact, "Name", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Id", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Customer_number", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Supplier_number", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Mailing_address", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Mailing_address2", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Zip_code", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "City", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Code_of_country", returnValues);              
            lupdate |= rflh.SetValue(item, vismaContact, "Mobile_phone", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Email", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Notes", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Sort_order", returnValues);             
            lupdate |= rflh.SetValue(item, vismaContact, "Company_name", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Telephone", returnValues);
            lupdate |= rflh.SetValue(item, vismaContact, "Telephone2", returnValues);            
            lupdate |= rflh.SetValue(item, vismaContact, "Sign", returnValues);
            return lupdate;
        }
    }


    /// <summary>
    /// Minimal name and number pair that fills the CacheName and CacheNumber dictionaries.
    /// </summary>
    public class ContactModelItem : BelnolioAdkLib.Helpers.IContactCacheModel
    {
        public ContactModelItem() { }
        public string Name { get; set; }
        /// <summary>
        /// Only CreateFrom assigns this, from the record's numeric Id as text, which matches the
        /// text keys used by CacheNumber.
        /// </summary>
        public string Number { get; private set; }


        public void CreateFrom(Contact a)
        {
            Name = a.Name;
            Number = a.Id.ToString();
        }

        public void CreateFrom(DataRow a)
        {
            throw new NotImplementedException();
        }
    }

}
