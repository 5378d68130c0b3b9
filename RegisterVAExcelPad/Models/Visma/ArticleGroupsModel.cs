/*
 * Holds article groups for Visma and writes them back through the ADK. A lazily created shared
 * instance keeps a code-keyed lookup cache built from an ADK ArticleGroup, and DisposeInstance
 * drops it so the next Instance access rebuilds the cache. Save is static and does not use that
 * instance. It walks the given groups and looks each one up by code on a single reused ADK record.
 * It then copies changed fields with SetReflectionHelper and updates or adds the record,
 * collecting result entries as it goes.
 */
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Extensions;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class ArticleGroupsModel : IVisma
    {
        public List<ArticleGroupItemModel> Items { get; set; }
        /// <summary>
        /// Lookup built by the ToDictCode extension when Instance first runs; it is kept apart from
        /// Items.
        /// </summary>
        public Dictionary<string, ArticleGroupLookupModel> Cache { get; set; }
        private static ArticleGroupsModel instance;
        public static ArticleGroupsModel Instance
        {
            get
            {
                // The first access creates the instance and fills Cache; the ADK object used for
                // that is disposed right after.
                if (instance == null)
                {
                    instance = new ArticleGroupsModel();
                    using (BELNOLIO.Adk.Models.ArticleGroup vismagroup = new BELNOLIO.Adk.Models.ArticleGroup())
                    {
                        instance.Cache = vismagroup.ToDictCode();
                    }
                }
                return instance;
            }

        }
        public ArticleGroupsModel()
        {
            Items = new List<ArticleGroupItemModel>();
        }

        public void LoadAllBySQL()
        {
            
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

        public void LoadAllChildren()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing both sides, so "ab" finds "AB", and returns
        /// null when nothing matches; code must not be null. LoadAllBySQL is called first only when
        /// Items is null or empty.
        /// </summary>
        public ArticleGroupItemModel GetByCode(string code)
        {
            if (this.Items == null || Items.Count == 0)
                LoadAllBySQL();

            return Items.Where(x => x.Code.ToUpper() == code.ToUpper()).FirstOrDefault();
        }

        internal static Models.Results.SaveToVismaResultsModelItem[] Save(ArticleGroupItemModel[] gr)
        {
            List<Models.Results.SaveToVismaResultsModelItem> retut = new List<Results.SaveToVismaResultsModelItem>();

            // Null or empty input returns an empty array without opening an ADK record.
            if (gr == null || gr.Length == 0) return retut.ToArray();

            // One helper maps model properties to ADK fields for the whole batch; SetValue reports
            // whether it changed the target and is handed the results list.
            SetReflectionHelper reflectionHelper = new SetReflectionHelper(typeof(ArticleGroupItemModel), typeof(BELNOLIO.Adk.Models.ArticleGroup));
            using (BELNOLIO.Adk.Models.ArticleGroup articleGroup = new BELNOLIO.Adk.Models.ArticleGroup())
            {
                // Set once before the loop, so every key lookup on the reused record uses
                // field-only sort order.
                articleGroup.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_BY_FIELD_ONLY;

                foreach (var item in gr)
                {
                    bool changed = false;
                    bool existingGroup = false;
                    try
                    {
                        // A failed lookup adds a result carrying the exception message for this
                        // code and moves on to the next group instead of aborting the batch.
                        existingGroup = articleGroup.MatchOnKeyField(item.Code);
                    }
                    catch (Exception ex)
                    {
                        retut.Add(new Results.SaveToVismaResultsModelItem("Söker artikelgrupp " + item.Code + ", fel: " + ex.Message, E.MessageType.ACTION, RegisterVACommon.E.ExcelPadRegistrys.NONE, RegisterVACommon.E.ExcelPadAddUpdateAction.UNKNOWN, item.Code));
                        LogController.Instance.ItemDebug("Kunde inte söka artikelgrupp i Visma för artikelgrupp " + item.Code, ex);
                        continue;
                    }

                    // For a new group the record is cleared so no fields linger from the previous
                    // group, then Code is written; a new group always counts as changed.
                    if (!existingGroup)
                    {
                        changed = true;
                        articleGroup.ResetStruct();
                        reflectionHelper.SetValue(item, articleGroup, "Code", retut);
                    }

                    // Text is compared and copied for every group; an existing group whose Text
                    // already matches is not written and gets no result entry.
                    changed |= reflectionHelper.SetValue(item, articleGroup, "Text", retut);
                    if (changed)
                    {
                        if (existingGroup)
                        {
                            try
                            {
                                // A failed update or add is reported as an ERROR result without
                                // the exception details, and the loop continues.
                                articleGroup.UpdateRecord();
                                retut.Add(new Results.SaveToVismaResultsModelItem("Uppdaterade artikelgrupp " + item.Code, E.MessageType.ACTION, RegisterVACommon.E.ExcelPadRegistrys.NONE, RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATE, item.Code));
                            }
                            catch
                            {
                                retut.Add(new Results.SaveToVismaResultsModelItem("Kunde inte uppdatera artikelgrupp " + item.Code, E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.NONE, RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATE, item.Code));
                            }

                        }
                        else
                        {
                            try
                            {
                                // A new group with blank text takes its code as text, e.g. code
                                // "K1" with empty Text is added with Text "K1".
                                if (string.IsNullOrWhiteSpace(articleGroup.Text))
                                    articleGroup.Text = item.Code;
                                articleGroup.AddRecord();
                                retut.Add(new Results.SaveToVismaResultsModelItem("Skapade artikelgrupp " + item.Code, E.MessageType.ACTION, RegisterVACommon.E.ExcelPadRegistrys.NONE, RegisterVACommon.E.ExcelPadAddUpdateAction.INSERT, item.Code));
                            }
                            catch
                            {
                                retut.Add(new Results.SaveToVismaResultsModelItem("Kunde inte skapa artikelgrupp " + item.Code, E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys.NONE, RegisterVACommon.E.ExcelPadAddUpdateAction.INSERT, item.Code));
                            }
                        }
                    }
                }
            }
            return retut.ToArray();
        }

        internal static void DisposeInstance()
        {
            // Clears the shared instance so the next Instance access rebuilds Cache from the ADK.
            instance = null;
        }
    }
}
