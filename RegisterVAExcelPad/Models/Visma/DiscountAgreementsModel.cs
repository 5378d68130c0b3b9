/*
 * Reads discount agreements and their rows through SQL helpers and offers them in two forms: a
 * lazily built singleton with case-insensitive lookup caches, and an Items list that callers fill
 * themselves. LoadAllBySQL must run before LoadAllChildren, because LoadAllChildren returns early
 * while Items is empty. LoadAllChildren attaches each agreement's rows and then fills in article
 * group names. DisposeCache drops the singleton, so the next Instance access reloads both caches
 * from the database.
 */
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class DiscountAgreementsModel : IVisma
    {
        static DiscountAgreementsModel instance;

        public static DiscountAgreementsModel Instance
        {
            get
            {
                // The caches are built only on first access; later calls return the same object
                // until DisposeCache clears it.
                if (instance == null)
                {
                    instance = new DiscountAgreementsModel();
                    try
                    {
                        using (DiscountAgreement visma = new DiscountAgreement())
                        {
                            var agreements = GetAllBySQL();
                            // Codes are upper-cased before grouping, so "abc" and "ABC" share the
                            // key "ABC" and only the first agreement read is kept.
                            instance.AgreementCache = agreements.GroupBy(x => x.Code?.ToUpper()).ToDictionary(x => x.Key, x => x.First());

                            List<DiscountAgreementRowModel> rows = DiscountAgreemenRowHelper<DiscountAgreementRowModel>.GetFromDiscountAgreementRowsSQL();
                            // Rows are keyed by Key2, not by their agreement Code, and duplicates
                            // also keep only the first row.
                            instance.AgreementRowCache = rows.GroupBy(x => x.Key2?.ToUpper()).ToDictionary(x => x.Key, x => x.First());
                        }
                    }
                    catch (Exception e)
                    {
                        LogController.Instance.ItemError("Kunde inte hämta ut cache för rabattavtal", e);
                        // Clearing the field means the next access retries the load instead of
                        // returning an instance whose caches were never filled.
                        instance = null;
                        throw;
                    }                   

                }
                return instance;
            }
        }

        

        public DiscountAgreementsModel()
        {
            Items = new List<DiscountAgreementModel>();
        }

        public List<DiscountAgreementModel> Items;
        public Dictionary<string, DiscountAgreementModel> AgreementCache{ get; private set; }
        public Dictionary<string, DiscountAgreementRowModel> AgreementRowCache { get; private set; }

        public void LoadAllBySQL()
        {
            Items = GetAllBySQL().ToList();
        }

        /// <summary>
        /// Static so the Instance getter can call it; failures are logged and rethrown unchanged.
        /// </summary>
        private static DiscountAgreementModel[] GetAllBySQL()
        {
            try
            {
                return DiscountAgreementHelper<DiscountAgreementModel>.GetFromDiscountAgreementsSQL().ToArray();
                
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda rabattavtal", e);
                throw;
            }

        }

        public void LoadAllChildren()
        {
            try
            {
                
                List<DiscountAgreementRowModel> rows = DiscountAgreemenRowHelper<DiscountAgreementRowModel>.GetFromDiscountAgreementRowsSQL();

                // With no rows or no loaded agreements, nothing is changed and existing row lists
                // stay as they were.
                if (rows == null || rows.Count == 0 || Items == null || Items.Count == 0)
                {
                    return;
                }

                // Grouping by upper-cased Code lets the rows be matched to agreements regardless
                // of letter case.
                Dictionary<string, List<DiscountAgreementRowModel>> rowsByClub = rows.GroupBy(x => x.Code.ToUpper()).ToDictionary(x => x.Key, x => x.ToList());
                Dictionary<string, DiscountAgreementModel> discountsByCode = Items.GroupBy(x => x.Code.ToUpper()).ToDictionary(x => x.Key, x => x.FirstOrDefault());

                foreach (var item in rowsByClub)
                {
                    DiscountAgreementModel disc;
                    // Agreements without matching rows keep their previous Items; rows whose code
                    // has no agreement are ignored.
                    if (discountsByCode.TryGetValue(item.Key, out disc))
                    {
                        disc.Items = item.Value;
                    }

                }

                Dictionary<string, ArticleGroupLookupModel> groupsByCode;
                using (ArticleGroup group = new ArticleGroup())
                {
                    // Article group codes are upper-cased as keys so the lookup below also ignores
                    // case.
                    groupsByCode = ArticleGroupsHelper.GetAll(group).GroupBy(x => x.Code).ToDictionary(x => x.Key.ToUpper(), x => x.FirstOrDefault());
                }

                foreach (var item in Items.SelectMany(x => x.Items))
                {
                    ArticleGroupLookupModel temp;
                    // Rows whose article group is not found keep their current ArticleGroupName.
                    if (groupsByCode.TryGetValue(item.ArticleGroup.ToUpper(), out temp))
                    {
                        item.ArticleGroupName = temp.Text;
                    }

                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda rabattavtalsrader", e);
                throw;
            }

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

        internal void DisposeCache()
        {
            // Only the static reference is cleared; objects already handed out keep their caches.
            instance = null;
        }
    }
}
