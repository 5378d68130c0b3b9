/*
 * A discount agreement row: one discount (rabattavtalsrad) for a code combined with an article
 * number or article group and a price list. Static Save and Remove push batches of these rows to
 * ADK CustomerDiscountRow records and return one result item per row outcome. Save groups rows by
 * upper-cased Code and the ArticleGroupDiscount flag. For each group it scans every stored record
 * in a sort order picked by that flag and updates the ones whose composite key matches Key2. Rows
 * that were not updated then go through a second pass that adds them as new records. The two
 * CreateFrom paths fill a model from an ADK record or a DataRow.
 */
namespace RegisterVAExcelPad.Models.Visma
{
   
    using System;

    using System.Data;
    using System.Linq;
    using System.Collections.Generic;

    using RegisterVAExcelPad.Attributes;
    using RegisterVAExcelPad.Models.Results;
    using BelnolioAdkLib.Helpers;
    using RegisterVACommon.E;
    using System.Runtime.Remoting.Messaging;
    using ExcelPadRegistrys = RegisterVACommon.E.ExcelPadRegistrys;
    using AddUpdateAction = RegisterVACommon.E.ExcelPadAddUpdateAction;
    using Logging = BELNOLIOCommonClasses.Logging;

    public class DiscountAgreementRowModel : IDiscountAgreementModelRow
    {
        /// <summary>
        /// Fixed row type marker returned by RowType for every instance.
        /// </summary>
        internal static readonly string ROWTYPE = "R";

        public string Key {
            get {
                // Used as the key on result items. string.Format prints nulls as empty, so for
                // Code "K1", ArticleNumber "A100", no group, Pricelist "P" and Rowdiscount 5.5
                // this gives "K1, A100, , P, 5.5".
                return string.Format("{0}, {1}, {2}, {3}, {4}", Code ?? string.Empty, ArticleNumber, ArticleGroup, Pricelist, Rowdiscount);
            }
        }

        public string Key2
        {
            get
            {
                // Match key for Save. It must stay built exactly like the key Save builds from ADK
                // fields, or no stored record will match. The same row as above gives
                // "K1_A100__P".
                return ((Code ?? string.Empty) + "_" + (ArticleNumber ?? string.Empty) + "_" + (ArticleGroup ?? string.Empty) + "_" + (Pricelist ?? string.Empty)).ToUpper();
            }
        }

        public override string ToString()
        {
            return $"Kod: {Code ?? string.Empty}, Artikelnummer: {ArticleNumber ?? string.Empty}, " +
                    $"Artikelgrupp: {ArticleGroup ?? string.Empty}, " + $"Prislista:{Pricelist ?? string.Empty}".ToUpper();
        }

        // Kod
        [Visma(16, ExcelFields.DISCOUNTAGREEMENT_CODE)]
        public string Code
        {
            get;
            set;
        }

        // Artikelgruppsrabatt
        public bool? ArticleGroupDiscount
        {
            get;
            set;
        }

        // Artikelgrupp
        [Visma(6, ExcelFields.DISCOUNTAGREEMENT_ARTICLE_GROUP)]
        public string ArticleGroup
        {
            get;
            set;
        }

        // Artikelgruppens namn
        [Visma(6, ExcelFields.DISCOUNTAGREEMENT_ARTICLE_GROUP_NAME, true)]
        public string ArticleGroupName
        {
            get;
            set;
        }

        // Artikelnummer
        [Visma(16, ExcelFields.DISCOUNTAGREEMENT_ARTICLE_NUMBER)]
        public string ArticleNumber {
            get;
            set;
        }

        // Prislista
        [Visma(8, ExcelFields.DISCOUNTAGREEMENT_PRICELIST)]
        public string Pricelist {
            get;
            set;
        }

        // Artikelgruppsrabatt
        [Visma(6, ExcelFields.DISCOUNTAGREEMENT_ROW_DISCOUNT, 1)]
        public double? Rowdiscount {
            get;
            set;
        }

        // Tidsstämpel 
        public DateTime? Timestamp {
            get;
            set;
        }

        // Typ, R
        [Visma(1, ExcelFields.DISCOUNTAGREEMENT_ROW_TYPE, true)]
        public string RowType {
            get
            {
                return ROWTYPE;
            }
        }

        // Radera maybe
        public bool Delete { get; internal set; }
        
        // Save
        public static SaveToVismaResultsModelItem[] Save(DiscountAgreementRowModel[] d)
        {
            List<SaveToVismaResultsModelItem> r = new List<SaveToVismaResultsModelItem>();
            if (d == null || d.Length == 0)
                return r.ToArray();

            // Pralista duplicates should have been handled already
            Dictionary<Tuple<string, bool?>, DiscountAgreementRowModel[]> eg =
                d.GroupBy(x => new Tuple<string, bool?>((x.Code ?? string.Empty).ToUpper(), x.ArticleGroupDiscount)).ToDictionary(x => x.Key, x => x.ToArray());

            // Try update existing
            List<DiscountAgreementRowModel> updated = new List<DiscountAgreementRowModel>();
            using (BELNOLIO.Adk.Models.CustomerDiscountRow f = new BELNOLIO.Adk.Models.CustomerDiscountRow())
            {
                foreach(var e in eg)
                {
                    // Per-group lookup by Key2, with null rows dropped. When several rows share a
                    // Key2, only the first is used for matching.
                    Dictionary<string, DiscountAgreementRowModel> d2 = e.Value.Where(x => x != null).Select(x => new Tuple<string, DiscountAgreementRowModel>(x.Key2, x))
                                                                     .GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
                    // A null flag gives a group key with no value. Those rows cannot pick a sort
                    // order, so each gets an error result and no scan is made for them.
                    if(e.Key.Item2.HasValue == false)
                    {
                        // Missing value
                        foreach (var item in e.Value)
                            r.Add(new SaveToVismaResultsModelItem("Kunde inte uppdatera rabattavtalsrad " + item.ToString() + ". Saknar typ.", MessageType.ERROR, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, item.Key));
                        continue;
                    }

                    // The flag chooses whether the scan is ordered by code then article group, or
                    // by code then article number.
                    if (e.Key.Item2.Value)
                        f.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLEGROUP;
                    else
                        f.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLENUMBER;

                    // A full walk over all records in the chosen order, not a keyed lookup. Each
                    // record is compared against the group's rows by key.
                    for (bool n = f.AdkNavFirst(); n; n = f.AdkNavNext(true))
                    {
                        // Built the same way as Key2, so an upper-cased ADK record key can be
                        // looked up in d2.
                        string k = ((f.Code ?? string.Empty) + "_" + (f.ArticleNumber ?? string.Empty) + "_" + (f.ArticleGroup ?? string.Empty) + "_" + (f.Pricelist ?? string.Empty)).ToUpper();
                        DiscountAgreementRowModel u;
                        if (d2.TryGetValue(k, out u) == false)
                            continue;

                        // A failure on one record is logged and reported as an error result, and
                        // the scan goes on with the next record.
                        try
                        {
                            // Only the discount is written on update. A null Rowdiscount leaves
                            // the stored value as it is, but UpdateRecord still runs and the row
                            // still counts as updated.
                            if (u.Rowdiscount.HasValue)
                            {
                                // Math.Round defaults to midpoint-to-even, so 12.34 becomes 12.3
                                // and 2.25 becomes 2.2.
                                double rd = Math.Round(u.Rowdiscount.Value, 1);
                                f.Rowdiscount = rd;
                            }

                            f.UpdateRecord();
                            r.Add(new SaveToVismaResultsModelItem("Uppdaterade rabattavtalsrad " + u.ToString(),
                                        MessageType.ACTION, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.Update, u.Key));
                            // Recorded so the create pass below skips this row. A row that fails
                            // to update is not added here and will be tried as a new record.
                            updated.Add(u);
                        }
                        catch (Exception e2)
                        {
                            Logging.LogController.Instance.ItemDebug("Unable to update discount agreement row " + u.ToString(), e2);
                            r.Add(new SaveToVismaResultsModelItem("Kunde inte uppdatera rabattavtalsrad " + u.ToString(),
                                        MessageType.ERROR, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.Update, u.Key));
                        }

                    }
                }
            }

            // Create new
            IEnumerable<DiscountAgreementRowModel> remainingNew = d.Except(updated);
            using (BELNOLIO.Adk.Models.CustomerDiscountRow f = new BELNOLIO.Adk.Models.CustomerDiscountRow())
            {
                foreach (var n in remainingNew)
                {
                    // Called before each row. Empty values are skipped below, so any field not
                    // cleared here would keep what the previous row set.
                    f.ResetStruct();
                    try
                    {
                        // Null or empty fields are not assigned, so the ADK record keeps whatever
                        // ResetStruct leaves in them.
                        if (string.IsNullOrEmpty(n.Code) == false)
                            f.Code = n.Code;
                        if (string.IsNullOrEmpty(n.Pricelist) == false)
                            f.Pricelist = n.Pricelist;
                        if (string.IsNullOrEmpty(n.ArticleNumber) == false)
                            f.ArticleNumber = n.ArticleNumber;
                        if (string.IsNullOrEmpty(n.ArticleGroup) == false)
                            f.ArticleGroup = n.ArticleGroup;
                        if (n.Rowdiscount.HasValue)
                        {
                            double rd = Math.Round(n.Rowdiscount.Value, 1);
                            f.Rowdiscount = rd;
                        }
                        // A failing AddRecord is caught below and reported as an error for this
                        // row only. The remaining rows are still processed.
                        f.AddRecord();
                        r.Add(new SaveToVismaResultsModelItem("Skapade rabattavtalsrad " + n.Key,
                                    MessageType.ACTION, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.New, n.Key));
                    }
                    catch (Exception e2)
                    {
                        Logging.LogController.Instance.ItemDebug("Unable to create discount agreement row " + n.ToString(), e2);
                        r.Add(new SaveToVismaResultsModelItem("Kunde inte skapa rabattavtalsrad " + n.ToString(),
                                    MessageType.ERROR, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.New, n.Key));
                    }
                }
            }

            return r.ToArray();
        }

        // CreateFrom
        internal static DiscountAgreementRowModel CreateFrom(BELNOLIO.Adk.Models.CustomerDiscountRow m)
        {
            // Builds a new model from an ADK record through ReflectionHelper.ReflectObject, with
            // the source record first and the new model second.
            DiscountAgreementRowModel r = new DiscountAgreementRowModel();
            Helpers.ReflectionHelper.ReflectObject(m, r);
            return r;
        }

        // CreateFrom DataRow
        public void CreateFrom(DataRow dr)
        {
            // Same helper, with this model passed first and the DataRow second.
            Helpers.ReflectionHelper.ReflectObject(this, dr);
        }

        // CreateFrom
        void IDiscountAgreementModelRow.CreateFrom(BELNOLIO.Adk.Models.CustomerDiscountRow a)
        {
            // Copies six fields by hand. ArticleGroupDiscount and ArticleGroupName are not set by
            // this path.
            Pricelist = a.Pricelist;
            Rowdiscount = a.Rowdiscount;
            Timestamp = a.Timestamp;
            Code = a.Code;
            ArticleNumber = a.ArticleNumber;
            ArticleGroup = a.ArticleGroup;
        }

        // Remove
        public static SaveToVismaResultsModelItem[] Remove(DiscountAgreementRowModel[] d)
        {
            List<SaveToVismaResultsModelItem> r = new List<SaveToVismaResultsModelItem>();
            if (d == null || d.Length == 0)
                return r.ToArray();

            using (BELNOLIO.Adk.Models.CustomerDiscountRow f = new BELNOLIO.Adk.Models.CustomerDiscountRow())
            {
                foreach (var i in d)
                {
                    // Cleared before each row so key fields from the previous delete do not carry
                    // over.
                    f.ResetStruct();
                    try
                    {
                        // Without the flag the sort order and key field cannot be chosen, so the
                        // row gets an error result and no delete is tried.
                        if (i.ArticleGroupDiscount.HasValue == false)
                        {
                            // Missing value
                            r.Add(new SaveToVismaResultsModelItem("Raderade inte radera rabattavtalsrad " + i.ToString() + ", saknar typ",
                                        MessageType.ERROR, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.Remove, i.Key));
                            continue;
                        }


                        // A group discount is located by article group, and any other discount by
                        // article number. Code is set for both, and Pricelist is never set here.
                        if (i.ArticleGroupDiscount.Value)
                        {
                            f.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLEGROUP;
                            f.ArticleGroup = i.ArticleGroup;
                        }
                        else
                        {
                            f.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_CUSTOMERDISCOUNTROW_CODE_ARTICLENUMBER;
                            f.ArticleNumber = i.ArticleNumber;
                        }
                        f.Code = i.Code;
                        // A throw from Delete is caught below and reported as an error for this
                        // row, and the loop continues with the next row.
                        f.Delete();
                        r.Add(new SaveToVismaResultsModelItem("Raderade rabattavtalsrad " + i.ToString(),
                                MessageType.ACTION, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.Remove, i.Key));
                    }
                    catch (Exception e2)
                    {
                        Logging.LogController.Instance.ItemDebug("Unable to delete discount agreement row " + i.ToString(), e2);
                        r.Add(new SaveToVismaResultsModelItem("Kunde inte ta bort rabattavtalsrad " + i.ToString(),
                                MessageType.ERROR, ExcelPadRegistrys.GRP_DISCOUNT_AGREEMENT_ROW, AddUpdateAction.Remove, i.Key));
                    }
                }
            }

            return r.ToArray();
        }
    }
}
