/*
 * Holds one discount agreement header, which has a code, a name, a price list and invoice and row
 * discounts, and moves it between Excel rows, DataRows and the ADK discount agreement record. Save
 * looks up each model by code and then adds a new record, updates a changed one or leaves an
 * unchanged one alone. Remove deletes each agreement by code. Both methods reuse one ADK object
 * for the whole batch and return the list of result items they built, one item per success or
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using System.Linq;
using RegisterVAExcelPad.Models.Results;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// The property attributes link each property to an Excel field. The reflection helpers use
    /// them when copying values between this model and the ADK record.
    /// </summary>
    public class DiscountAgreementModel : IDiscountAgreementModel
    {
        [Visma(16, E.ExcelFields.DISCOUNTAGREEMENT_CODE)]
        public string Code { get; set; }

        [Visma(30, E.ExcelFields.DISCOUNTAGREEMENT_NAME)]
        public string Text { get; set; }

        [Visma(8, E.ExcelFields.DISCOUNTAGREEMENT_PRICELIST)]
        public string Pricelist { get; set; }

        [Visma(6, E.ExcelFields.DISCOUNTAGREEMENT_INVOICE_DISCOUNT, 1)]
        public double? Invoicediscount { get; set; }

        [Visma(6, E.ExcelFields.DISCOUNTAGREEMENT_ROW_DISCOUNT, 1)]
        public double? Rowdiscount { get; set; }

        public DateTime? Timestamp { get; set; }



        /// <summary>
        /// RowType always returns the shared ROWTYPE value, so every header row carries the same
        /// type marker.
        /// </summary>
        [Visma(1, E.ExcelFields.DISCOUNTAGREEMENT_ROW_TYPE, true)]
        public string RowType => ROWTYPE;

        /// <summary>
        /// Key turns a null Code into an empty string, so result items and log messages never get a
        /// null key.
        /// </summary>
        public string Key => Code ?? "";

        public override string ToString()
        {
            return "Kod: " + Code;
        }
        /// <summary>
        /// The constructor creates an empty list, so Items is not null unless a caller sets it to
        /// null.
        /// </summary>
        public List<DiscountAgreementRowModel> Items { get; set; }

        public bool Delete { get; internal set; }

        internal static readonly string ROWTYPE = "H";

        public DiscountAgreementModel()
        {
            Items = new List<DiscountAgreementRowModel>();
        }

        /// <summary>
        /// A null or empty array gives an empty result. A failed delete is logged and reported as
        /// an ERROR item, and the loop then moves on to the next model.
        /// </summary>
        public static SaveToVismaResultsModelItem[] Remove(DiscountAgreementModel[] d)
        {
            var list = new List<SaveToVismaResultsModelItem>();
            if (d == null || d.Length == 0) { return list.ToArray(); }
            using (BELNOLIO.Adk.Models.DiscountAgreement adk = new BELNOLIO.Adk.Models.DiscountAgreement())
            {
                // Uses the same sort order as Save.
                adk.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_ORDER_ON_KOD_31;
                foreach (DiscountAgreementModel m in d)
                {
                    try
                    {
                        // Clears what the previous record left in the reused buffer before the
                        // code is set and the delete runs.
                        adk.ResetStruct();
                        adk.Code = m.Code;
                        adk.Delete();
                        list.Add(new SaveToVismaResultsModelItem(
                            $@"Raderade rabattavtal {m.Key}", E.MessageType.ACTION, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.DELETE, m.Key));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug("Unable to delete discount agreement " + m.Key, ex);
                        list.Add(new SaveToVismaResultsModelItem(
                            $@"Kunde inte ta bort rabattavtal {m.Key}", E.MessageType.ERROR, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.DELETE, m.Key));
                    }
                }
            }
            return list.ToArray();
        }

        public static SaveToVismaResultsModelItem[] Save(DiscountAgreementModel[] d)
        {
            var list = new List<SaveToVismaResultsModelItem>();
            if (d == null || d.Length == 0) { return list.ToArray(); }
            // Built once per call and reused for every model in the batch.
            SetReflectionHelper reflectionHelper = new SetReflectionHelper(typeof(DiscountAgreementModel), typeof(BELNOLIO.Adk.Models.DiscountAgreement));
            using (BELNOLIO.Adk.Models.DiscountAgreement adk = new BELNOLIO.Adk.Models.DiscountAgreement())
            {
                adk.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_ORDER_ON_KOD_31;
                foreach (DiscountAgreementModel m in d)
                {
                    bool hasChange = false,
                        matched = false;
                    try
                    {
                        // If the lookup throws, the failure is reported as an ACTION item with a
                        // COMPARE action, and that model is skipped.
                        matched = adk.MatchOnKeyField(m.Code);
                    }
                    catch (Exception ex)
                    {
                        list.Add(new SaveToVismaResultsModelItem(
                            $@"Söker rabattavtal {m.Code}, fel: {ex.Message}", E.MessageType.ACTION, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.COMPARE, m.Code));
                        LogController.Instance.ItemDebug("Kunde inte söka rabattavtal i Visma för " + m.Code, ex);
                        continue;
                    }
                    // A new record starts from a reset buffer that holds only the code, so
                    // hasChange is forced to true and AddRecord runs later.
                    if (!matched)
                    {
                        hasChange = true;
                        adk.ResetStruct();
                        // The return value of this call is ignored, because hasChange is already
                        // true.
                        reflectionHelper.SetValue(m, adk, nameof(m.Code), list);
                    }
                    // Rounding to one decimal happens before the compare-and-set calls, so 12.34
                    // is compared and stored as 12.3. This also changes the caller's model.
                    if (m.Invoicediscount.HasValue)
                    {
                        m.Invoicediscount = Math.Round(m.Invoicediscount.Value, 1);
                    }
                    if (m.Rowdiscount.HasValue)
                    {
                        m.Rowdiscount = Math.Round(m.Rowdiscount.Value, 1);
                    }
                    // The non-short-circuit |= makes all four setters run even after one has
                    // already reported a change.
                    hasChange |= reflectionHelper.SetValue(m, adk, nameof(m.Text), list);
                    hasChange |= reflectionHelper.SetValue(m, adk, nameof(m.Invoicediscount), list);
                    hasChange |= reflectionHelper.SetValue(m, adk, nameof(m.Rowdiscount), list);
                    hasChange |= reflectionHelper.SetValue(m, adk, nameof(m.Pricelist), list);
                    // A matched record with no changes produces no result item at all.
                    if (hasChange)
                    {
                        if (matched)
                        {
                            try
                            {
                                adk.UpdateRecord();
                                list.Add(new SaveToVismaResultsModelItem(
                                    $@"Uppdaterade rabattavtal {m.ToString()}", E.MessageType.ACTION, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.UPDATE, m.Key));
                                // The continue keeps an updated record from also reaching
                                // AddRecord below.
                                continue;
                            }
                            catch (Exception ex)
                            {
                                LogController.Instance.ItemDebug("Unable to update discount agreement " + m.Key, ex);
                                list.Add(new SaveToVismaResultsModelItem(
                                    $@"Kunde inte uppdatera rabattavtal: {m.Key}, {ex.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.UPDATE, m.Key));
                                continue;
                            }
                        }
                        // Reached only for a record that was not matched.
                        try
                        {
                            adk.AddRecord();
                            list.Add(new SaveToVismaResultsModelItem(
                                $@"Skapade rabattavtal {m.ToString()}", E.MessageType.ACTION, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.ADD, m.Key));
                        }
                        catch (Exception ex)
                        {
                            // The log text says update, but this catch handles a failed add.
                            LogController.Instance.ItemDebug("Unable to update discount agreement " + m.Key, ex);
                            list.Add(new SaveToVismaResultsModelItem(
                                $@"Kunde inte skapa rabattavtal: {m.Key}, {ex.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.RabattavtalR, E.ExcelPadAddUpdateAction.ADD, m.Key));
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Copies the ADK record into a new model through reflection, so Items stays empty.
        /// </summary>
        internal static DiscountAgreementModel CreateFrom(BELNOLIO.Adk.Models.DiscountAgreement m)
        {
            DiscountAgreementModel l = new DiscountAgreementModel();
            ReflectionHelper.ReflectObject(m, l);
            return l;
        }

        /// <summary>
        /// Fills this instance from a DataRow through reflection, using the same helper as the
        /// static overload.
        /// </summary>
        public void CreateFrom(DataRow dr)
        {
            ReflectionHelper.ReflectObject(this, dr);
        }

        /// <summary>
        /// The interface version copies the fields one by one, including Timestamp. It leaves Items
        /// and Delete unchanged.
        /// </summary>
        void IDiscountAgreementModel.CreateFrom(BELNOLIO.Adk.Models.DiscountAgreement a)
        {
            Code = a.Code;
            Invoicediscount = a.Invoicediscount;
            Pricelist = a.Pricelist;
            Rowdiscount = a.Rowdiscount;
            Text = a.Text;
            Timestamp = a.Timestamp;
        }
    }
}
