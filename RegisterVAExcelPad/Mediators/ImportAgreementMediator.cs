/*
 * Imports agreement rows from an Excel sheet into Visma Administration. LoadFromExcel must run
 * first to fill ExcelModel. SaveToVisma then builds one AgreementModel per data row by reflection
 * over Visma attributes, and checks that the units, articles, projects and profit centres it
 * references exist in Visma. It then checks string lengths and finally saves every agreement in a
 * single call. A failed check sets CancelBeforeImport and returns the collected messages without
 * saving, and all of SaveToVisma's logging sits inside one log category opened at its start.
 */
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using BELNOLIO.Adk.Models;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace RegisterVAExcelPad.Mediators {
    public class ImportAgreementMediator : IMediator {

        #region Mediator code

        /// <summary>
        /// Replaced on every LoadFromExcel call; SaveToVisma reads its DataItems and throws when
        /// the model is null or holds no rows.
        /// </summary>
        public ExcelAgreementFileModel ExcelModel { get; set; }

        #region IMediator-implementation

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// Holds no resources of its own; Dispose() forwards here with true.
        /// </summary>
        public virtual void Dispose(bool deep) {
        }

        public IExcelFileModel GenerateExcelModel() {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Reads the sheet name from the global settings, so callers only supply the file path.
        /// </summary>
        public void LoadFromExcel(string path) {
            LoadFromExcel(path, Globals.Instance.Settings.AgreementsImportDataSheet);
        }

        /// <summary>
        /// A new model is assigned before loading, so after a failed load ExcelModel no longer
        /// holds an earlier file's rows; the exception is logged and rethrown to the caller.
        /// </summary>
        public void LoadFromExcel(string path, string sheet) {

            try {
                ExcelModel = new ExcelAgreementFileModel();
                ExcelModel.LoadFromExcel(path, sheet, false);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte ladda fakturor", ex);
                throw;
            }

        }

        public void LoadFromVisma() {
            throw new NotImplementedException();
        }

        public void LoadFromVisma(ICondition c) {
            throw new NotImplementedException();
        }

        public void SaveToExcel(string path) {
            throw new NotImplementedException();
        }

        public void SaveToExcel(string path, ExportTemplate template) {
            throw new NotImplementedException();
        }

        public void SerializeToXML() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the steps in a fixed order: load rows, transform, existence check, length
        /// validation, save. There are three early exits that set CancelBeforeImport and return
        /// without saving: no agreements could be built, a referenced registry entry is missing, or
        /// any VALIDATION message is found. Exceptions from the steps are logged at each level they
        /// pass through and rethrown.
        /// </summary>
        public SaveToVismaResultsModel SaveToVisma() {
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");
            try {
                AgreementsModel agreementmodel;
                SaveToVismaResultsModel returnmodel = new SaveToVismaResultsModel();
                ExistsVismaModel existsmodel = new ExistsVismaModel();

                // Guards the call order: a file with at least one data row must have been loaded
                // before importing.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0) {
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                }

                // Load from Excel
                try {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");
                    LoadDataFromItems(out agreementmodel);
                } catch (Exception ex) {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                    throw;
                }

                // Rows that fail to convert are skipped while loading, so every row can fail and
                // leave an empty list; this is reported as an ERROR result item rather than an
                // exception.
                if (agreementmodel == null || agreementmodel.Agreements == null || agreementmodel.Agreements.Count == 0) {
                    returnmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", E.MessageType.ERROR, E.ExcelPadRegistrys.ALL, "Inga rader", null));
                    returnmodel.CancelBeforeImport = true;
                    return returnmodel;
                }

                // Transform 
                try {
                    LogController.Instance.ItemInfo("Transformerar data i Excel-filen");
                    TransformFields(agreementmodel);
                } catch (Exception ex) {
                    LogController.Instance.ItemError("Kunde inte transformera data i Excel-filen.", ex);
                    throw;
                }

                try {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");
                    // The existence check runs before validation, so length problems are not
                    // reported while a registry entry is still missing.
                    existsmodel.Items.AddRange(ValidateSideregistryExistence(agreementmodel));
                    returnmodel.Exists = existsmodel;
                    if (existsmodel.Items.Any(x => x.ExistenceType == E.ExistenceType.DOES_NOT_EXIST)) {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");
                        returnmodel.Exists = existsmodel;
                        returnmodel.CancelBeforeImport = true;
                        // When anything is missing, every existence item, including those of type
                        // EXISTS, is copied into the results as an ERROR item.
                        returnmodel.Items.AddRange(existsmodel.Items.Select(x=>new SaveToVismaResultsModelItem(x.Message, E.MessageType.ERROR, x.Registry, x.Key, x.ToString())).ToArray());
                        return returnmodel;
                    }

                    // Validate
                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
                    // A failure inside Validate is logged and the result model is returned as it
                    // stands, without setting CancelBeforeImport and without saving.
                    try {
                        returnmodel.Items.AddRange(Validate(agreementmodel));
                    } catch (Exception ex) {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", ex);
                        return returnmodel;
                    }
                    // Only truncation mode 0 produces VALIDATION messages; the WARNING items from
                    // mode 1 do not stop the import.
                    if (returnmodel.HasMessageType(E.MessageType.VALIDATION)) {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
                        returnmodel.CancelBeforeImport = true;
                        return returnmodel;
                    }
                } catch (Exception ex) {
                    LogController.Instance.ItemError("Kunde inte validera data.", ex);
                    throw;
                }

                // Import
                try {
                    // An exception from saving is logged here and rethrown to the caller.
                    try {
                        ImportAgreements(returnmodel, agreementmodel);
                    } catch (Exception ex) {
                        LogController.Instance.ItemError("Misslyckades att importera avtal", ex);
                        throw;
                    }
                } catch (Exception ex) {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
                    throw;
                }
                return returnmodel;
            } catch (Exception ex) {
                LogController.Instance.ItemError("Problem vid import", ex);
                throw;
            } finally {
                // Closing in finally keeps the log category balanced on early returns and on
                // rethrown exceptions alike.
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Collects result items from the length check; an exception from it is logged and rethrown
        /// to SaveToVisma.
        /// </summary>
        private IEnumerable<SaveToVismaResultsModelItem> Validate(AgreementsModel agreementmodel) {
            var res = new List<SaveToVismaResultsModelItem>();

            // 1. Validate field lengths against the attributes
            try {
                ValidateData(agreementmodel, res);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att validera data", ex);
                throw;
            }

            return res;
        }

        /// <summary>
        /// Reads the attributes and public properties from the first agreement's runtime type,
        /// which requires a non-empty list; SaveToVisma returns earlier when the list is empty.
        /// Only string properties that are writable, have a MaxLength and have no decimals are
        /// checked. ArticlesLongTextMode decides the outcome: 1 truncates and warns, 0 adds a
        /// VALIDATION item, and any other value adds nothing. Example: MaxLength 30 and a
        /// 42-character value gives a 30-character value plus a WARNING in mode 1, or "Angivet 42
        /// får max vara 30" in mode 0.
        /// </summary>
        private void ValidateData(AgreementsModel agreementmodel, List<SaveToVismaResultsModelItem> res) {
            var vismaProperties = ExcelPadAttributeHelper.VismaAttributesDict(agreementmodel.Agreements.First().GetType());
            var properties = agreementmodel.Agreements.First().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in agreementmodel.Agreements) {
                // Each agreement gets a fresh map from property to the length of its text value; a
                // null value counts as length 0, so it never exceeds a limit.
                foreach (var pair in properties.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length)) {
                    if (vismaProperties.TryGetValue(pair.Key, out var attr)) {
                        if ((attr.NumDecimals ?? 0) <= 0 && attr.MaxLength.HasValue && !attr.ReadOnly && pair.Value > attr.MaxLength.GetValueOrDefault() && pair.Key.PropertyType == typeof(string)) {
                            if (Globals.Instance.Settings.ArticlesLongTextMode == 1) {
                                int maxlen = attr.MaxLength.Value;
                                try {
                                    // Substring cannot run past the end here, because the value is
                                    // known to be longer than maxlen.
                                    var adjustedvalue = pair.Key.GetValue(item).ToString().Substring(0, maxlen);
                                    pair.Key.SetValue(item, adjustedvalue);
                                    res.Add(new SaveToVismaResultsModelItem("Fält " + attr.Name + " är för långt. Kortades ner automatiskt.", E.MessageType.WARNING, RegisterVACommon.E.ExcelPadRegistrys.ALL, item.Number, item));
                                } catch (Exception ex) {
                                    // A failed truncation is only logged; no result item is added
                                    // and the long value stays.
                                    LogController.Instance.ItemError("Kunde inte korta ner fält " + attr.Name + " för artikel " + item.Number, ex);
                                }

                            } else if (Globals.Instance.Settings.ArticlesLongTextMode == 0) {
                                res.Add(new SaveToVismaResultsModelItem(string.Format("Fält {0} är för långt. Angivet {1} får max vara {2}", attr.Name, pair.Value, attr.MaxLength), E.MessageType.VALIDATION, E.ExcelPadRegistrys.ALL, item.Number, item));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has no body, so the transform step in SaveToVisma leaves the agreements unchanged.
        /// </summary>
        private void TransformFields(AgreementsModel agreementsmodel) {
        }

        /// <summary>
        /// Builds existence items for four registries, comparing codes in upper case on both sides
        /// so the checks ignore case. Units produce an item whether or not they exist; articles,
        /// projects and profit centres produce items only for missing codes. Blank codes are never
        /// checked.
        /// </summary>
        private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(AgreementsModel model) {
            var existsitems = new List<ExistsVismaModelItem>();
            // Grouping yields one item per distinct unit text; the key keeps its original casing,
            // so "st" and "ST" give separate items even though both are looked up as "ST" in the
            // unit cache.
            foreach (var item in model.Agreements.GroupBy(x => x.Unit).Where(x => !string.IsNullOrEmpty(x.Key))) {
                if (UnitsModel.Instance.Cache.TryGetValue(item.Key.ToUpper(), out var unit) == false) {
                    existsitems.Add(new ExistsVismaModelItem("Enhet " + item.Key + " existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.UNITS, item.Key, item));
                } else {
                    existsitems.Add(new ExistsVismaModelItem("Enhet " + item.Key + " existerar i Visma", E.ExistenceType.EXISTS, E.ExcelPadRegistrys.UNITS, item.Key, item));
                }
            }
            // Artiklar

            IEnumerable<string> articles = model.Agreements.Where(w => !string.IsNullOrWhiteSpace(w.ArticleNo)).Select(w => (w.ArticleNo ?? string.Empty).ToUpper()).Distinct();
            // Visma's article list is queried only when the file names at least one article.
            if (articles.Any()) {
                // All article numbers are read in one query and held in a set, instead of one
                // lookup per row.
                var vismaArticles = ArticleHelper<ArticleLM>.GetBySQL(" select artnr from art ").Select(w => w.ArticleNo.ToUpper()).Distinct().ToHashSet();

                // Except returns distinct values, so each missing article number is reported once,
                // in upper case.
                IEnumerable<string> missinginvisma = articles.Except<string>(vismaArticles);
                if (missinginvisma.Count() > 0) {
                    foreach (var item in missinginvisma) {
                        existsitems.Add(new ExistsVismaModelItem("Artikel " + item + " existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.ARTICLES, item, item));
                    }
                }
            }
            // Projekt
            HashSet<string> proj = model.Agreements.Select(w => (w.Project ?? string.Empty).ToUpper()).Union(model.Agreements.Select(r => (r.RowProject ?? string.Empty).ToUpper())).Where(w => !string.IsNullOrWhiteSpace(w)).Distinct().ToHashSet();
            // The set merges the header Project and the RowProject values, so a code used in
            // either place is checked.
            if (proj.Any()) {
                // Only active projects count, so an inactive project code is reported as missing.
                var projectsInVisma = ProjectHelper<ProjectLookupModel>.GetBySQL().Where(w => (w.Active)).Select(s => s.Code.ToUpper()).Distinct().ToHashSet();
                var missingInVisma = proj.Except(projectsInVisma);
                if (missingInVisma.Count() > 0) {
                    foreach (var item in missingInVisma) {
                        existsitems.Add(new ExistsVismaModelItem("Projekt " + item + " existerar inte i Visma eller är inte aktivt.", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.PROJECTS, item, item));
                    }
                }
            }
            // Resultatenheter
            HashSet<string> profitcentres = model.Agreements.Select(w => (w.ProfitCentre ?? string.Empty).ToUpper()).Union(model.Agreements.Select(r => (r.RowProfitCentre ?? string.Empty).ToUpper())).Where(w => !string.IsNullOrWhiteSpace(w)).Distinct().ToHashSet();
            if (profitcentres.Any()) {
                // Profit centres with blank codes are dropped before the set is built.
                var profitCentreInVisma = ProfitCentreHelper<ProfitCentreLM>.GetBySQL().Where(w => !string.IsNullOrWhiteSpace(w.Code)).Select(s => s.Code.ToUpper()).Distinct().ToHashSet();
                var missingInVisma = profitcentres.Except(profitCentreInVisma);
                if (missingInVisma.Count() > 0) {
                    foreach (var item in missingInVisma) {
                        existsitems.Add(new ExistsVismaModelItem("Resultatenhet " + item + " existerar inte i Visma eller är inte aktivt.", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.PROFIT_CENTRES, item, item));
                    }
                }
            }

            // Returned as an array, so SaveToVisma's Any check and AddRange work on a fixed list.
            return existsitems.ToArray();
        }


        /// <summary>
        /// The logged count is of distinct agreement numbers, not rows; for example, rows numbered
        /// A, A and B log "2 avtal". All rows then go to AgreementsModel.Save in one call, and its
        /// result items are appended to the caller's model.
        /// </summary>
        private void ImportAgreements(SaveToVismaResultsModel resmodel, AgreementsModel model) {
            try {
                LogController.Instance.ItemInfo(string.Format("{0} avtal att behandla", model.Agreements.GroupBy(w => w.Number).Count()));
                var res = AgreementsModel.Save(model.Agreements.ToArray());
                resmodel.Items.AddRange(res);
            } catch (Exception ex) {
                LogController.Instance.ItemError("Misslyckades med att spara avtal/rader", ex);
                throw;
            }

        }

        /// <summary>
        /// Walks the data rows in order, with counter as the 1-based position used in the log text.
        /// A row that throws during conversion is logged at debug level and skipped, so the
        /// remaining rows still load.
        /// </summary>
        private void LoadDataFromItems(out AgreementsModel agreementsmodel) {
            agreementsmodel = new AgreementsModel();
            var counter = 0;
            foreach (var header in ExcelModel.DataItems) {
                counter++;
                string id=header.GetValueAsString(E.ExcelFields.AGREEMENT_DOCUMENT_NO);

                try {
                    try {
                        CreateAgreementsModel(agreementsmodel, header, id);
                    } catch (Exception ex) {
                        LogController.Instance.ItemDebug(string.Format("Kunde inte ladda avtalsinformation från Excel-filen för rad {0}", counter), ex);
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Fills every writable, Visma-attributed property of a new AgreementModel from the cell
        /// its attribute names, choosing the typed getter by the property's underlying type.
        /// Because t is unwrapped from Nullable, a nullable int, double, bool or DateTime property
        /// takes the non-nullable branch and keeps its default when the cell gives null. Properties
        /// of any other type are left unset.
        /// </summary>
        private AgreementModel CreateAgreementsModel(AgreementsModel agreementsmodel, ExcelDataItem row, string id) {

            AgreementModel agreement = new AgreementModel();

            // The Excel row number is stored before any field is read, so it is set on the
            // returned object even when a field fails.
            agreement.ExcelRowNo = row.RowNr;

            try {
                foreach (var item in ExcelPadAttributeHelper.VismaAttributesDict(typeof(AgreementModel)).Where(x => !x.Value.ReadOnly)) {
                    if (item.Value != null) {
                        var excelfield = item.Value.ExcelField;
                        var t = Nullable.GetUnderlyingType(item.Key.PropertyType) ?? item.Key.PropertyType;
                        if (t == typeof(string))
                            item.Key.SetValue(agreement, row.GetValueAsString(excelfield));
                        else
                        if (t == typeof(int)) {
                            var val = row.GetValueAsInt(excelfield);
                            if (val != null)
                                item.Key.SetValue(agreement, val.Value);
                        } else
                        if (t == typeof(int?))
                            item.Key.SetValue(agreement, row.GetValueAsInt(excelfield));
                        else
                        if (t == typeof(double)) {
                            var val = row.GetValueAsDouble(excelfield);
                            if (val != null)
                                item.Key.SetValue(agreement, val.Value);
                        } else
                        if (t == typeof(double?))
                            item.Key.SetValue(agreement, row.GetValueAsDouble(excelfield));
                        else
                        if (t == typeof(bool)) {
                            var val = row.GetValueAsBoolean(excelfield);
                            if (val != null)
                                item.Key.SetValue(agreement, val.Value);
                        } else
                        if (t == typeof(bool?))
                            item.Key.SetValue(agreement, row.GetValueAsBoolean(excelfield));
                        else
                        if (t == typeof(DateTime)) {
                            var val = row.GetValueAsDateTime(excelfield);
                            if (val != null)
                                item.Key.SetValue(agreement, val.Value);
                        } else
                        if (t == typeof(DateTime?))
                            item.Key.SetValue(agreement, row.GetValueAsDateTime(excelfield));

                    }
                }

                // The agreement is added only after all fields are set. A failure skips the add
                // and is logged, but the half-filled object is still returned.
                agreementsmodel.Add(agreement);
            } catch (Exception ex) {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Kunde inte ladda avtalsdata från Excel-filen", ex);
            }
            return agreement;
        }


        #endregion

        #endregion


        #region Private helpers

        /// <summary>
        /// Reads the customer number from the KUNDNR column with trailing spaces removed, using an
        /// empty string for DBNull.
        /// </summary>
        private class CustomerLM : ICustomerCacheModel {
            public string CustomerNo { get; private set; }

            public void CreateFrom(Customer c) {
                throw new NotImplementedException();
            }

            public void CreateFrom(DataRow r) {
                CustomerNo = r["KUNDNR"] == DBNull.Value ? string.Empty : r["KUNDNR"].ToString().TrimEnd();
            }
        }
        /// <summary>
        /// Row type for the article query in ValidateSideregistryExistence; the DataRow overload
        /// reads the first column, which is artnr in that query.
        /// </summary>
        public class ArticleLM : IArticleCacheModel {
            public string ArticleNo { get; set; }

            public void CreateFrom(Article a) {
                ArticleNo = a.ArticleNumber;
            }

            public void CreateFrom(DataRow item) {
                ArticleNo = item[0].ToString();
            }
        }
        #endregion
    }


}
