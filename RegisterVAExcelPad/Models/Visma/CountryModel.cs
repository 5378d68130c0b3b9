/*
 * Keeps a process-wide cache of Visma countries keyed by upper-cased code, and writes spreadsheet
 * country rows into Visma. Save handles each CountryModelItem in turn. It searches Visma by code,
 * builds a default record with code and name when none matches, and copies Name through the
 * reflection helper. It then updates or adds the record and collects result messages for each
 * step. The cache fills on the first Instance access and reloads only after DisposeInstance, while
 * most IVisma members throw NotImplementedException.
 */
using AdkNet4Wrapper;
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class CountryModel : IVisma
    {

        /// <summary>
        /// Backing field for Instance; null means the cache has not been loaded yet or was cleared
        /// by DisposeInstance.
        /// </summary>
        private static CountryModel instance;

        /// <summary>
        /// Lazily built singleton whose cache loads every Visma country on first use; it is not
        /// thread safe and stays stale until DisposeInstance is called.
        /// </summary>
        public static CountryModel Instance
        {
            get
            {
                if (instance == null)
                {
                    CountryModel model = new CountryModel();
                    using (Country vmodel = new Country())
                    {
                        List<CountryLM> all = vmodel.GetAll();
                        // Keys are upper-cased codes, and only the first country is kept when
                        // codes differ only by case; a country with a null code would make
                        // ToDictionary throw.
                        model.Cache = all.GroupBy(x => x.Code?.ToUpper()).ToDictionary(x => x.Key, x => x.First());
                    }
                    // The field is set only after GetAll and the grouping succeed, so a failure
                    // there leaves it null and the next access tries the load again.
                    instance = model;
                }
                return instance;
            }
        }

        /// <summary>
        /// Filled only by the Instance getter; lookups must upper-case the code to match the stored
        /// keys.
        /// </summary>
        public Dictionary<string, CountryLM> Cache { get; private set; }

        /// <summary>
        /// Save works on the array passed to it and does not read this list.
        /// </summary>
        public List<CountryModelItem> Items { get; set; }
        public CountryModel()
        {
            Items = new List<CountryModelItem>();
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

        /// <summary>
        /// Writes each given row to Visma and returns every action and error message produced.
        /// SetValue also receives the list, so it may add messages of its own.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(CountryModelItem[] r)
        {
            List<SaveToVismaResultsModelItem> l = new List<SaveToVismaResultsModelItem>();
            // Null or empty input returns an empty array without opening a Country.
            if (r == null || r.Length == 0) { return l.ToArray(); }
            // One helper is created here and reused for every item in the loop.
            var rm = new SetReflectionHelper(typeof(CountryModelItem), typeof(Country));
            using (Country vm = new Country() { AdkSortOrder = Api.ADK_COUNTRY_SortOrders.ADK_COUNTRY_Id })
            {
                foreach (var item in r)
                {
                    //Flags if to save oor not.
                    bool save = false;
                    //Flags wether the record matches on key
                    bool exists = false;
                    try
                    {
                        // A failed search is recorded as an action, not an error, and that item is
                        // skipped.
                        exists = vm.MatchOnKeyField(item.Code);
                    }
                    catch (Exception e)
                    {
                        l.Add(new SaveToVismaResultsModelItem($"Söker landskod {item.Code}, fel: {e.Message}", E.MessageType.ACTION, E.ExcelPadRegistrys.COUNTRIES, E.ExcelPadAddUpdateAction.SEARCH, item.Code));
                        LogController.Instance.ItemDebug($"Kunde inte söka land i Visma för {item.Code}", e);
                        continue;
                    }
                    // No match: the record is reset to defaults, Code and Name are copied in, and
                    // the item is always saved as a new record.
                    if (!exists)
                    {
                        save = true;
                        //create default new
                        vm.ResetStruct();
                        rm.SetValue(item, vm, "Code", l, "");
                        rm.SetValue(item, vm, "Name", l, "");

                    }
                    //item properties that needs reflection
                    save = save | rm.SetValue(item, vm, "Name", l, "");

                    // An existing country is written only if the Name SetValue call returned true;
                    // the non-short-circuit | still runs that call when save is already true.
                    if (save)
                    {
                        // exists picks UpdateRecord on the matched record or AddRecord on the
                        // reset one.
                        if (exists)
                        {
                            try
                            {
                                vm.UpdateRecord();
                                l.Add(new SaveToVismaResultsModelItem($"Uppdaterade landskod {item.Code}", E.MessageType.ACTION, E.ExcelPadRegistrys.COUNTRIES, E.ExcelPadAddUpdateAction.UPDATE, item.Code));
                            }
                            catch
                            {
                                // The exception is swallowed and recorded as an ERROR without its
                                // message, and the loop goes on with the next item.
                                l.Add(new SaveToVismaResultsModelItem($"Kunde inte uppdatera landskod {item.Code}", E.MessageType.ERROR, E.ExcelPadRegistrys.COUNTRIES, E.ExcelPadAddUpdateAction.UPDATE, item.Code));
                            }

                        }
                        else
                        {
                            try
                            {
                                vm.AddRecord();
                                l.Add(new SaveToVismaResultsModelItem($"Skapade landskod {item.Code}", E.MessageType.ACTION, E.ExcelPadRegistrys.COUNTRIES, E.ExcelPadAddUpdateAction.ADD, item.Code));
                            }
                            catch
                            {
                                l.Add(new SaveToVismaResultsModelItem($"Kunde inte skapa landskod {item.Code}", E.MessageType.ERROR, E.ExcelPadRegistrys.COUNTRIES, E.ExcelPadAddUpdateAction.ADD, item.Code));
                            }

                        }
                    }
                }
            }

            // Holds one entry per search failure, update or add, plus any entries added by
            // SetValue.
            return l.ToArray();
        }

        /// <summary>
        /// Clears the singleton so the next access reloads the cache from Visma.
        /// </summary>
        internal static void DisposeInstance()
        {
            instance = null;
        }
    }

    /// <summary>
    /// One country row from the sheet; Save writes only Code and Name to Visma.
    /// </summary>
    public class CountryModelItem
    {
        public CountryModelItem()
        {
        }

        /// <summary>
        /// Used as the search key in Visma and as the key on every result message.
        /// </summary>
        public string Code { get; set; }
        #region Not used
        public decimal? Decimals { get; set; }
        public string ISO { get; set; }
        #endregion
        public string Name { get; set; }
    }
}
