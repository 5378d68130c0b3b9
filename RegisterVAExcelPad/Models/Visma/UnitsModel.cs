/*
 * Loads measurement units from Visma through the ADK and saves rows of units back to it. Instance
 * builds once a dictionary of units keyed by upper-cased code for lookups. LoadAllBySQL separately
 * walks the unit register into a list of UnitModelItem. The static Save adds or updates each given
 * unit by its code and returns one result item per unit.
 */
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Extensions;
using RegisterVACommon.E;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class UnitsModel : IVisma
    {
        private static UnitsModel instance;

        /// <summary>
        /// Lazily created singleton; DisposeInstance clears it to force a reload.
        /// </summary>
        public static UnitsModel Instance
        {
            get
            {
                if (instance == null)
                {
                    var created = new UnitsModel();
                    using (BELNOLIO.Adk.Models.Unit u = new BELNOLIO.Adk.Models.Unit())
                    {
                        var items = UnitHelperExtension.GetAll(u);
                        // Codes are matched case-insensitively by upper-casing. Duplicate codes
                        // after upper-casing keep the first one read, so "st" and "ST" collapse to
                        // one entry. Units with a null code are left out of the cache.
                        created.Cache = items.Where(x => x.Code != null).GroupBy(x => x.Code.ToUpper()).ToDictionary(x=>x.Key, x=>x.First());
                    }
                    // Assigned only after the cache is filled, so a failure while reading units
                    // leaves instance null and the next access tries again.
                    instance = created;
                }
                return instance;
            }
        }


        /// <summary>
        /// Upper-cased unit code to unit, filled by Instance; it is null on instances created by
        /// the constructor.
        /// </summary>
        public Dictionary<string, UnitLookupModel> Cache { get; private set; }
        /// <summary>
        /// Filled by LoadAllBySQL in the register's sort order; each call appends without clearing.
        /// </summary>
        public List<UnitModelItem> Units;

        public UnitsModel()
        {
            Units = new List<UnitModelItem>();
        }

        public void LoadAllBySQL()
        {
            using (BELNOLIO.Adk.Models.Unit a = new BELNOLIO.Adk.Models.Unit())
            {
                a.AdkSortOrder =  AdkNet4Wrapper.Api.ADK_SORT_ORDER.RK41_SORT_BY_UNIT_AND_CODE;
                // AdkNavFirst returns false on an empty register, leaving Units unchanged.
                bool b1 = a.AdkNavFirst();
                while (b1)
                {
                    var item = UnitModelItem.CreateFrom(a);
                    this.Units.Add(item);

                    // Stops when there is no next record.
                    b1 = a.AdkNavNext(true);
                }
            }
        }

        public void LoadAllChildren()
        {
            throw new NotSupportedException();
        }

        public void LoadMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void LoadSingle(string key)
        {
            throw new NotSupportedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotSupportedException();
        }

        public void SaveMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// For each row the unit is looked up by code, then updated if found or added if not. A
        /// failed add or update becomes an error result and the loop continues. An empty or null
        /// input returns no results.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(UnitModelItem[] gr)
        {
            var list = new List<SaveToVismaResultsModelItem>();

            if (gr == null || gr.Length == 0)
                return list.ToArray();

            using (Unit u = new Unit())
            {
                u.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.RK41_SORT_BY_UNIT_AND_CODE;
                foreach (var _gr in gr)
                {
                    // The match result decides add versus update; on a match u holds the existing
                    // record, whose fields are then overwritten.
                    var exists = u.MatchOnKeyField(_gr.Code);

                    // Only non-empty values and a given Decimals are written, so blank cells leave
                    // the stored values unchanged on update.
                    if (!string.IsNullOrEmpty(_gr.Code))
                        u.Code = _gr.Code;
                    if (!string.IsNullOrEmpty(_gr.Text))
                        u.Text = _gr.Text;
                    if (!string.IsNullOrEmpty(_gr.ISO))
                        u.ISO = _gr.ISO;
                    if (_gr.Decimals.HasValue)
                        u.Decimals = _gr.Decimals.Value;

                    if (exists)
                    {
                        try
                        {
                            u.UpdateRecord();
                            list.Add(new SaveToVismaResultsModelItem("Uppdaterade enhet " + _gr.Code, RegisterVACommon.E.MessageType.ACTION, ExcelPadRegistrys.RK01_UNITS, ExcelPadAddUpdateAction.UPDATE, _gr.Code));
                        }
                        catch
                        {
                            list.Add(new SaveToVismaResultsModelItem("Kunde inte uppdatera enhet " + _gr.Code, RegisterVACommon.E.MessageType.ERROR, ExcelPadRegistrys.RK01_UNITS, ExcelPadAddUpdateAction.UPDATE, _gr.Code));
                        }
                    }
                    else
                    {
                        try
                        {
                            // A new unit whose row has no text gets its code as its text.
                            if (string.IsNullOrEmpty(_gr.Text))
                                u.Text = _gr.Code;
                            u.AddRecord();
                            list.Add(new SaveToVismaResultsModelItem("Skapade enhet " + _gr.Code, RegisterVACommon.E.MessageType.ACTION, ExcelPadRegistrys.RK01_UNITS, ExcelPadAddUpdateAction.ADD, _gr.Code));
                        }
                        catch
                        {
                            list.Add(new SaveToVismaResultsModelItem("Kunde inte skapa enhet " + _gr.Code, RegisterVACommon.E.MessageType.ERROR, ExcelPadRegistrys.RK01_UNITS, ExcelPadAddUpdateAction.ADD, _gr.Code));
                        }
                    }
                }
            }

            return list.ToArray();
        }

        internal static void DisposeInstance()
        {
            instance = null;
        }
    }

    /// <summary>
    /// One unit row, as read from Visma or supplied for saving.
    /// </summary>
    public class UnitModelItem
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public int? Decimals { get; set; }
        public string ISO { get; set; }

        /// <summary>
        /// Copies the record the unit cursor is on, via ReflectionHelper; LoadAllBySQL calls it
        /// once per record.
        /// </summary>
        internal static UnitModelItem CreateFrom(Unit m)
        {
            var item = new UnitModelItem();
            ReflectionHelper.ReflectObject(m, item);
            return item;
        }
    }
}
