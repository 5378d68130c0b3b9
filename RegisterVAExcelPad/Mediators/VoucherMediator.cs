/*
 * Turns the rows of an Excel workbook into accounting vouchers and imports them into the
 * accounting system, stopping before the save when any check fails. LoadFromExcel fills
 * ExcelModel, the only state shared between calls, and SaveToVisma must run after it. SaveToVisma
 * builds VouchersModelItem objects from the rows, derives each booking year from the transaction
 * date, checks that every referenced account, project, profit centre, series and year exists, then
 * applies field and per-account rules before saving. Data problems are collected as items in a
 * SaveToVismaResultsModel, while exceptions in loading, transforming and the existence lookups are
 * logged and rethrown. MapFile is a separate step that reshapes a sheet, whose cell positions come
 * from settings, into a temporary workbook in the layout ExcelVoucherModel reads.
 */
using BELNOLIOCommonClasses.Logging;
using OfficeOpenXml;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using RegisterVACommon.E;
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BelnolioAdkLib.Helpers;
using BELNOLIOCommonClasses.Utils;
using BELNOLIOCommonClasses.Helpers;

namespace RegisterVAExcelPad.Mediators
{
    /// <summary>
    /// Mediates between data models and Excel data file.
    /// </summary>
    public class VoucherMediator : IMediator, IDisposable
    {
        #region Properties

        /// <summary>
        /// Model holding data from Excel file.
        /// This is the mapping model between the other source/target models.
        /// </summary>
        public ExcelVoucherModel ExcelModel { get; set; }

        #endregion

        #region Dispose-related methods

        /// <summary>
        /// Releases all resources used by this instance.
        /// Meant to be called from an out of scope using(){} statement.
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) is virtual and empty here, so a subclass that owns resources overrides
            // it and receives true from this explicit call.
            Dispose(true);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// We don't implement desctructor in this instance, therefore we
        /// don't need to suppress finalize.
        /// </summary>
        /// <param name="deep"></param>
        public virtual void Dispose(bool deep)
        {
            // just here to keep the pattern
        }

        #endregion
        #region Create-related methods

        /// <summary>
        /// Generate an accompanying model for Excel export, based on the current data
        /// model.
        /// This method is not yet implemented.
        /// </summary>
        /// <returns></returns>
        public IExcelFileModel GenerateExcelModel()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region CRUD-related methods

        /// <summary>
        /// Loads excel file from Excel.
        /// </summary>
        /// <param name="path"></param>
        public void LoadFromExcel(string path)
        {
            // Takes the sheet name from the settings value InvoicesDefaultPathImportDataSheet;
            // callers that need another sheet use the two-argument overload.
            LoadFromExcel(path, Globals.Instance.Settings.InvoicesDefaultPathImportDataSheet);
        }

        /// <summary>
        /// Replaces ExcelModel with a model loaded from the named sheet. The new model is assigned
        /// before loading, so when the load throws, ExcelModel no longer holds the earlier data but
        /// a new, unfilled or partly filled model. The exception is logged and passed on to the
        /// caller.
        /// </summary>
        public void LoadFromExcel(string path, string sheet)
        {
            try
            {
                ExcelModel = new ExcelVoucherModel();
                ExcelModel.LoadFromExcel(path, sheet, false);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda verifikat", ex);
                throw;
            }
        }

        /// <summary>
        /// Loads excel file from Visma Business accounting system.
        /// This method is not yet implemented.
        /// </summary>
        public void LoadFromVisma()
        {
            // not implemented
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads excel file from Visma Business accounting system.
        /// This method is not yet implemented.
        /// </summary>
        /// <param name="c"></param>
        public void LoadFromVisma(ICondition c)
        {
            // not implemented
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves Ecel file in Excel.
        /// This method is not yet implemented.
        /// </summary>
        /// <param name="path"></param>
        public void SaveToExcel(string path)
        {
            // not implemented
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves Ecel file in Excel using the provided template.
        /// This method is not yet implemented.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="template"></param>
        public void SaveToExcel(string path, ExportTemplate template)
        {
            // not implemented
            throw new NotImplementedException();
        }

        #endregion

        #region Visma Business methods

        /// <summary>
        /// Save Excel model to Visma Business.
        /// </summary>
        /// <returns></returns>
        public SaveToVismaResultsModel SaveToVisma()
        {
            // Opens a log category that the finally block closes on every way out: a normal
            // return, an early cancel or an exception.
            LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

            try
            {
                var resmodel = new SaveToVismaResultsModel();

                var existsmodel = new ExistsVismaModel();

                // LoadFromExcel has to run first. An absent or empty model ends the call with an
                // exception before anything is read from the accounting system.
                if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
                {
                    throw new ArgumentNullException("Excelmodel needs to be loaded first");
                }

                VouchersModel vouchermodel;

                try
                {
                    LogController.Instance.ItemInfo("Laddar data från Excel-filen");

                    // Rows that fail to convert are skipped inside LoadDataFromItems rather than
                    // thrown, so this catch only sees failures outside that per-row handling.
                    LoadDataFromItems(out vouchermodel);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
                    throw;
                }

                // Reached when no row could be turned into a voucher, for example when every row
                // failed conversion. The run ends with one ERROR item and CancelBeforeImport set,
                // and the accounting system is never queried.
                if (vouchermodel == null || vouchermodel.Items == null || vouchermodel.Items.Count == 0)
                {
                    resmodel.Items.Add(
                        new SaveToVismaResultsModelItem(
                            "Inga rader som har nyckelvärde i filen.",
                            MessageType.ERROR,
                            ExcelPadRegistrys.VOUCHER, "Inga rader", null));
                    resmodel.CancelBeforeImport = true;
                    return resmodel;
                }

                try
                {
                    LogController.Instance.ItemInfo("Transformerar data i Excel-filen");

                    // Must run before the existence check and the validation, because both build
                    // lookup keys from YearId, and TransformFields derives YearId from each row's
                    // transaction date.
                    TransformFields(vouchermodel);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte transformera data i Excel-filen.", ex);
                    throw;
                }

                try
                {
                    LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");

                    // Gathers every missing account, project, profit centre, series and booking
                    // year in one pass, so the user sees all gaps at once.
                    existsmodel.Items.AddRange(ValidateSideregistryExistence(vouchermodel));
                    resmodel.Exists = existsmodel;

                    // A single missing reference cancels the whole import. Each existence entry is
                    // copied into the results as an ERROR carrying its registry and key, so it can
                    // be listed with the other messages.
                    if (existsmodel.Items.Any(x => x.ExistenceType == ExistenceType.DOES_NOT_EXIST))
                    {
                        LogController.Instance.ItemInfo("Det finns saknade sidoregister, avbryter.");

                        resmodel.Exists = existsmodel;
                        resmodel.CancelBeforeImport = true;
                        // x.ToString() is passed as the item's data, so each result keeps a text
                        // form of its existence entry.
                        resmodel.Items.AddRange(existsmodel.Items.Select(x => new SaveToVismaResultsModelItem(x.Message, MessageType.ERROR, x.Registry, x.Key, x.ToString())).ToArray());

                        return resmodel;
                    }  
                    
                    LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");

                    try
                    {
                        // Rule breaches come back as VALIDATION items, not exceptions. An
                        // exception here is logged, and the result is returned as it stands,
                        // before any import.
                        resmodel.Items.AddRange(Validate(vouchermodel));
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte validera, avbryter", ex);
                        return resmodel;
                    }

                    // Blocks the import when even one row breaks a rule, so no voucher is saved
                    // from a file with known errors.
                    if (resmodel.HasMessageType(MessageType.VALIDATION))
                    {
                        LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");

                        resmodel.CancelBeforeImport = true;
                        return resmodel;
                    }
                }
                catch (Exception ex)
                {
                    // Failures of the existence lookups themselves, such as a query error, land
                    // here and end the run with an exception instead of a result.
                    LogController.Instance.ItemError("Kunde inte validera data.", ex);
                    throw;
                }

                try
                {
                    try
                    {
                        // A save failure is logged and added to the result as an error item. The
                        // outer catch never sees it.
                        ImportVouchers(resmodel, vouchermodel);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is put into the message, so the cause appears in the
                        // result list and not only in the log.
                        LogController.Instance.ItemError("Misslyckades att importera verifikat", ex);
                        resmodel.Items.Add(
                            new SaveToVismaResultsModelItem(
                                "Misslyckades att importera verifikat: " + ex.Message,
                                MessageType.ERROR,
                                ExcelPadRegistrys.VOUCHER, "Import", null));
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
                    throw;
                }

                // Returned whether or not the save succeeded. Callers find a failed save through
                // its ERROR item rather than through an exception.
                return resmodel;
            }
            catch (Exception ex)
            {
                // Every exception rethrown by the inner steps passes through here once more, so it
                // is logged again at this level before it reaches the caller.
                LogController.Instance.ItemError("Problem vid import", ex);
                throw;
            }
            finally
            {
                // Pairs with the CategoryOpen at the start, keeping log categories balanced even
                // when an inner step throws.
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Validates the voucher data and, if the data is complete, the account rules.
        /// </summary>
        /// <param name="vouchermodel"></param>
        /// <returns></returns>
        private IEnumerable<SaveToVismaResultsModelItem> Validate(VouchersModel vouchermodel)
        {
            List<SaveToVismaResultsModelItem> results = new List<SaveToVismaResultsModelItem>();

            try
            {
                ValidateData(vouchermodel, results);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att validera kontoregler", ex);
                throw;
            }

            // Account rules are checked only on data that passed ValidateData.
            // ValidateAccountRules calls ToUpper on each RowAccount, and having no VALIDATION
            // items proves every account is non-empty.
            if (results.Any(x => x.MessageType == MessageType.VALIDATION))
            {
                return results;
            }

            try
            {
                ValidateAccountRules(vouchermodel, results);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att validera kontoregler", ex);
                throw;
            }

            return results;
        }

        /// <summary>
        /// Checks each item for the fields the save needs: transaction date, verification series,
        /// booking year, account, and at least one of debit or credit. One item can add several
        /// VALIDATION messages, each keyed by item.Key and naming the item through its ToString.
        /// </summary>
        private void ValidateData(VouchersModel vouchermodel, List<SaveToVismaResultsModelItem> res)
        {
            foreach (var item in vouchermodel.Items)
            {
                if (!item.HeadTransactionDate.HasValue)
                {
                    res.Add(
                        new SaveToVismaResultsModelItem(
                            "Verifikationen: " + item.ToString() + " saknar transaktionsdatum.",
                            MessageType.VALIDATION,
                            ExcelPadRegistrys.VOUCHER, item.Key, item));
                }
                if (string.IsNullOrEmpty(item.HeadVerificationSeries))
                {
                    res.Add(
                        new SaveToVismaResultsModelItem("Verifikationen: " + item.ToString() + " saknar serie.",
                       MessageType.VALIDATION,
                       ExcelPadRegistrys.VOUCHER, item.Key, item));
                }
                if (string.IsNullOrEmpty(item.YearId))
                {
                    res.Add(new SaveToVismaResultsModelItem("Verifikationen: " + item.ToString() + " saknar år.",
                        MessageType.VALIDATION,
                        ExcelPadRegistrys.VOUCHER, item.Key, item));
                }

                if (string.IsNullOrEmpty(item.RowAccount))
                {
                    res.Add(new SaveToVismaResultsModelItem("Verifikationen: " + item.ToString() + " saknar konto.",
                        MessageType.VALIDATION,
                        ExcelPadRegistrys.VOUCHER, item.Key, item));
                }

                // Only one of the two amounts is needed. A row with RowCredit 100 and no RowDebet
                // passes, and so does a row with a debit of 0; only a row with neither value is
                // reported.
                if (!item.RowDebet.HasValue)
                {
                    if (!item.RowCredit.HasValue)
                    {
                        res.Add(new SaveToVismaResultsModelItem("Verifikationen: " + item.ToString() + " saknar belopp.",
                            MessageType.VALIDATION,
                            ExcelPadRegistrys.VOUCHER, item.Key, item));
                    }
                }
            }
        }

        /// <summary>
        /// Cache model that keeps only an article number, taken either from an Article object or
        /// from a data row.
        /// </summary>
        public class ArticleLM : IArticleCacheModel
        {
            public string ArticleNo { get; set; }

            public void CreateFrom(Article a)
            {
                ArticleNo = a.ArticleNumber;
            }

            public void CreateFrom(System.Data.DataRow item)
            {
                // Reads the first column by position, so the query that fills the row has to
                // return the article number as its first column.
                ArticleNo = item[0].ToString();
            }
        }

        /// <summary>
        /// Cache model that holds only a customer number, read from the KUNDNR column of a data
        /// row.
        /// </summary>
        private class CustomerLM : ICustomerCacheModel
        {
            public string CustomerNo { get; private set; }

            public void CreateFrom(Customer c)
            {
                throw new NotImplementedException();
            }

            public void CreateFrom(System.Data.DataRow r)
            {
                // A database null becomes an empty string and trailing spaces are cut, so a padded
                // value such as "1001   " becomes "1001".
                CustomerNo = r["KUNDNR"] == System.DBNull.Value ? string.Empty : r["KUNDNR"].ToString().TrimEnd();
            }

        }

        /// <summary>
        /// Loads all account rows once and checks each voucher row against the flags of its
        /// account. Every flag works the same way: "A" requires the matching row field to be
        /// filled, "E" requires it to be empty, and any other value sets no rule. Five fields are
        /// covered: project, profit centre, quantity, transaction text and sub-account.
        /// </summary>
        private static void ValidateAccountRules(VouchersModel vouchermodel, List<SaveToVismaResultsModelItem> res)
        {
            // Keys are the year id, an underscore and the upper-cased account number; year "3" and
            // account "abc" give "3_ABC". Rows without an account number are dropped before the
            // key is built, and accounts sharing a key collapse to the first one returned.
            var accsall = BelnolioAdkLib.Helpers.AccountHelper<AccountLM>.GetBySQL("select AAR_ID, KONTO, RESENH, PROJEKT, SUBKONTO, KVANTINST, RADINFO from konto").Where(x => !string.IsNullOrEmpty(x.AccountNo)).GroupBy(x => x.YearId + "_" + x.AccountNo.ToUpper()).ToDictionary(x => x.Key, x => x.FirstOrDefault());

            var idx = 0;

            foreach (var vouch in vouchermodel.Items)
            {
                // idx is the 1-based position in the voucher list and appears beside RowNr in
                // messages, so the fourth item with RowNr 12 is reported as "rad:4/12".
                idx++;
                // Uses the same key shape as the dictionary. A row whose account is not found gets
                // no rule messages here; SaveToVisma has already cancelled on accounts the
                // existence check could not find.
                if (accsall.TryGetValue(vouch.YearId + "_" + vouch.RowAccount.ToUpper(), out AccountLM acc))
                {
                    // A missing project on an account flagged "A" and a given project on one
                    // flagged "E" are both reported; other flag values accept either case.
                    if (acc.AllowProj == "A" && string.IsNullOrEmpty(vouch.RowProject))
                    {
                        res.Add(
                            new SaveToVismaResultsModelItem(
                                string.Format("Konto {0} måste ha ett projekt, inget angivet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                MessageType.VALIDATION,
                                ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                    }

                    if (acc.AllowProj == "E" && !string.IsNullOrEmpty(vouch.RowProject))
                    {
                        res.Add(
                            new SaveToVismaResultsModelItem(
                                string.Format("Konto {0} får inte ha ett projekt för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                MessageType.VALIDATION,
                                ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                    }

                    if (acc.AllowProfit == "A" && string.IsNullOrEmpty(vouch.RowProfitCentre))
                    {
                        res.Add(
                            new SaveToVismaResultsModelItem(
                                string.Format("Konto {0} måste ha en resultatenhet, inget angivet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                MessageType.VALIDATION,
                                ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                    }

                    if (acc.AllowProfit == "E" && !string.IsNullOrEmpty(vouch.RowProfitCentre))
                    {
                        res.Add(
                            new SaveToVismaResultsModelItem(
                                string.Format("Konto {0} får inte ha en resultatenhet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                MessageType.VALIDATION,
                                ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                    }

                    // Quantity is tested with HasValue, so an explicit zero counts as given for
                    // "A" and counts as present for "E".
                    if (acc.AllowQty == "A")
                    {
                        if (!vouch.RowQty.HasValue)
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} måste ha en kvantitet, inget angivet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }

                    if (acc.AllowQty == "E")
                    {
                        if (vouch.RowQty.HasValue)
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} får inte ha en kvantitet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }

                    // Text and sub-account use IsNullOrEmpty, so an empty string counts as missing
                    // in the same way as null.
                    if (acc.AllowText == "A")
                    {
                        if (string.IsNullOrEmpty(vouch.RowText))
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} måste ha en transaktionsinfo, inget angivet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }

                    if (acc.AllowText == "E")
                    {
                        if (!string.IsNullOrEmpty(vouch.RowText))
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} får inte ha en transaktionsinfo för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }

                    if (acc.AllowSub == "A")
                    {
                        if (string.IsNullOrEmpty(vouch.RowSubAccount))
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} måste ha en subkonto, inget angivet för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }

                    if (acc.AllowSub == "E")
                    {
                        if (!string.IsNullOrEmpty(vouch.RowSubAccount))
                        {
                            res.Add(
                                new SaveToVismaResultsModelItem(
                                    string.Format("Konto {0} får inte ha en subkonto för rad:{1}/{2}", acc.AccountNo, idx, vouch.RowNr),
                                    MessageType.VALIDATION,
                                    ExcelPadRegistrys.VOUCHER, vouch.Key, vouch));
                        }
                    }
                }
            }
        }

        private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(VouchersModel model)
        {
            // model underlyiny data
            List<ExistsVismaModelItem> items = new List<ExistsVismaModelItem>();

            // accountkeys
            HashSet<string> rowProjects = new HashSet<string>(model.Items.Select(x=>new {Code=x.RowAccount,YearId = x.YearId}).Where(x=>!string.IsNullOrEmpty(x.Code) && !string.IsNullOrEmpty(x.YearId)).Select(x => x.Code + "_" + x.YearId));

            // All five checks follow one shape: collect the distinct keys the file uses, skip the
            // lookup when there are none, fetch the keys the accounting system holds, and report
            // each file key missing from that set as DOES_NOT_EXIST. Account keys are the code, an
            // underscore and the year id, for example "1930_3". Rows lacking either part are left
            // out, so a row with no booking year is never looked up here.
            if (rowProjects.Any())
            {
                // Only accounts with EJ_AKTIVT and EJ_MAN both 0 count as present, so an account
                // that exists but fails either condition is reported like an absent one. The match
                // is exact, with no case folding, unlike the upper-cased keys in
                // ValidateAccountRules.
                HashSet<string> fetchedAccounts = new HashSet<string>(BelnolioAdkLib.Helpers.AccountHelper<AccountLM>.GetBySQL("select AAR_ID, KONTO, RESENH, PROJEKT, SUBKONTO, KVANTINST, RADINFO from konto WHERE konto.EJ_AKTIVT = 0 AND konto.EJ_MAN = 0").Where(w => !string.IsNullOrWhiteSpace(w.AccountNo)).Select(s => s.AccountNo + "_" + s.YearId).Distinct());

                var excpsAccs = rowProjects.Except(fetchedAccounts);

                if (excpsAccs.Count() > 0)
                {
                    var yearId = string.Empty;
                    var theKey = string.Empty;
                    foreach (var itm in excpsAccs)
                    {
                        // Splitting recovers code and year for the message. A code that itself
                        // holds an underscore, such as "19_30_3", gives three parts, so the whole
                        // key is shown and the year appears as "N/A".
                        var splitted = itm.Split('_');
                        if (splitted.Length == 2)
                        {
                            theKey = splitted[0];
                            yearId = splitted[1];
                        }
                        else
                        {
                            theKey = itm;
                            yearId = "N/A";
                        }

                        items.Add(new ExistsVismaModelItem("Konto " + theKey + " för årid " + yearId + " och nyckel " + itm + " existerar inte, tillåter inte manuell kontering eller är ej aktivt i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.NONE, itm, itm));
                    }
                }
            }

            // projectkeys
            HashSet<string> rowProjectsUpperCase = new HashSet<string>(
                model.Items.Select(w => (w.RowProject ?? string.Empty).ToUpper())
                .Where(w => !string.IsNullOrWhiteSpace(w))
                );

            // Projects carry no year and are compared upper-cased on both sides, so "p1" in the
            // file matches "P1". Only projects whose Active flag is set count as present.
            if (rowProjectsUpperCase.Any())
            {
                HashSet<string> fetchedProjects = new HashSet<string>(BelnolioAdkLib.Helpers.ProjectHelper<ProjectLookupModel>.GetBySQL().Where(w => w.Active).Select(s => s.Code.ToUpper()).Distinct());

                var excps = rowProjectsUpperCase.Except(fetchedProjects);

                if (excps.Count() > 0)
                {
                    foreach (var itm in excps)
                    {
                        items.Add(new ExistsVismaModelItem("Projekt " + itm + " existerar inte i Visma eller är inte aktivt.", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.PROJECT, itm, itm));
                    }
                }
            }

            // profitcentres
            HashSet<string> rowProfitCentres = new HashSet<string>(model.Items.Select(x=>new {Code=x.RowProfitCentre,YearId=x.YearId}).Where(x=>!string.IsNullOrEmpty(x.Code)  && !string.IsNullOrEmpty(x.YearId)).Select(x => x.Code+"_"+x.YearId));

            // Profit centres use the same code, underscore and year key as accounts and the same
            // exact comparison. The fetched list is filtered here only for a non-blank code.
            if (rowProfitCentres.Any())
            {
                HashSet<string> fetchedProfitCentres = new HashSet<string>(ProfitCentreHelper<ProfitCentreLM>.GetBySQL().Where(w => !string.IsNullOrWhiteSpace(w.Code)).Select(s => s.Code + "_" + s.Year).Distinct());

                var excps = rowProfitCentres.Except(fetchedProfitCentres);

                if (excps.Count() > 0)
                {
                    var yearId = string.Empty;
                    var theKey = string.Empty;
                    foreach (var itm in excps)
                    {
                        // Same split as for accounts: "100_3" gives profit centre "100" and year
                        // "3", and a code with its own underscore falls back to the whole key and
                        // "N/A".
                        var splitted = itm.Split('_');
                        if (splitted.Length == 2)
                        {
                            theKey = splitted[0];
                            yearId = splitted[1];
                        }
                        else
                        {
                            theKey = itm;
                            yearId = "N/A";
                        }
                        items.Add(new ExistsVismaModelItem("Resultatenhet " + theKey + " för år med id " + yearId + " och nyckel " + itm + " inte i Visma eller är inte aktiv.", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.PROFITCENTRE, itm, itm));
                    }
                }
            }

            // Verification series are compared as exact strings with no year pairing. GroupBy only
            // makes the keys distinct, and an empty series is left out because ValidateData
            // reports it.
            HashSet<string> rowVerSeries = new HashSet<string>(model.Items.GroupBy(x => x.HeadVerificationSeries).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x=>x.Key));

            if(rowVerSeries.Any())
            {
                HashSet<string> fetchedVerifications = new HashSet<string>
                  (BelnolioAdkLib.Helpers.VerificateSeriesHelper<LMVerificateSeries>.GetAll().Where(w => !string.IsNullOrWhiteSpace(w.Verserie)).Select(s => s.Verserie).Distinct()
                   );

                var excps = rowVerSeries.Except(fetchedVerifications);
                if (excps.Count() > 0)
                {
                    foreach (var itm in excps)
                    {
                        items.Add(new ExistsVismaModelItem("Verserie " + itm + " existerar inte i Visma eller är inte aktivt.", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.VERIFICATESERIES, itm, itm));
                    }
                }
            }

            HashSet<string> rowBookkeepingYear = new HashSet<string>(model.Items.GroupBy(x => x.YearId).Where(x => !string.IsNullOrEmpty(x.Key)).Select(x => x.Key));

            if(rowBookkeepingYear.Any())
            {
                // Checks the YearId values set by TransformFields against all booking years that
                // have a non-blank Id.
                HashSet<string> fetchedBookkeepingYears = new HashSet<string>(BelnolioAdkLib.Helpers.BookingYearHelper<LMBookingYear>.GetAll().Where(w => !string.IsNullOrWhiteSpace(w.Id)).Select(s => s.Id).Distinct());
                var excps = rowBookkeepingYear.Except(fetchedBookkeepingYears);
                if(excps.Count() > 0)
                {
                    foreach (var itm in excps)
                    {
                        items.Add(new ExistsVismaModelItem("Bokföringsår " + itm + " existerar inte i Visma eller är inte aktivt.", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.BOOKKEEPINGYEAR, itm, itm));
                    }
                }
            }


            // Returned as an array, which SaveToVisma appends to its ExistsVismaModel.
            return items.ToArray();
        }


        /// <summary>
        /// Validates field lengths of the invoices against their Visma attributes.
        /// </summary>
        /// <param name="articlemodel"></param>
        /// <returns></returns>
		private IEnumerable<SaveToVismaResultsModelItem> ValidateInvoiceRules(InvoicesModel articlemodel)
        {
            // Needs at least one invoice: properties and attributes are read from the runtime type
            // of the first one, and First throws on an empty list.
            List<SaveToVismaResultsModelItem> results = new List<SaveToVismaResultsModelItem>();

            var props = articlemodel.Invoices.First().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var attPropsDict = ExcelPadAttributeHelper.VismaAttributesDict(articlemodel.Invoices.First().GetType());

            foreach (var item in articlemodel.Invoices)
            {
                // Pairs each public property with the length of its value's text, with null
                // counting as 0, so a 14-character string gives 14. Only string properties whose
                // attribute has no decimals, a MaxLength and no ReadOnly flag go on to the length
                // test.
                foreach (var prop in props.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length))
                {
                    if (attPropsDict.TryGetValue(prop.Key, out VismaAttribute attrib))
                    {
                        // verify if we have decimals, if so we can't handle that for the moment
                        if (attrib.NumDecimals.GetValueOrDefault(0) <= 0)
                        {
                            // no decimals, verify for max length if we have max length
                            if (attrib.MaxLength.HasValue && !attrib.ReadOnly)
                            {
                                // do we need to fix?
                                if (prop.Value > attrib.MaxLength.GetValueOrDefault() && attrib.MaxLength.HasValue)
                                {

                                    if (prop.Key.PropertyType == typeof(string))
                                    {
                                        // ArticlesLongTextMode selects the handling. Mode 1 cuts
                                        // the value to MaxLength and adds a WARNING, mode 0 adds a
                                        // VALIDATION item, and any other value lets the long text
                                        // through without a message. With MaxLength 10, a
                                        // 14-character value becomes its first 10 characters under
                                        // mode 1.
                                        if (Globals.Instance.Settings.ArticlesLongTextMode==1)
                                        {
                                            var maxlen = attrib.MaxLength.Value;
                                            try
                                            {
                                                var tmpval = prop.Key.GetValue(item, null).ToString().Substring(0, maxlen);
                                                prop.Key.SetValue(item, tmpval);
                                                results.Add(
                                        new SaveToVismaResultsModelItem(
                                            "Fält " + attrib.Name + " är för långt. Kortades ner automatiskt.",
                                            MessageType.WARNING,
                                            ExcelPadRegistrys.ARTICLE, item.Id, item));
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed cut is only logged, so the value keeps
                                                // its full length and no message is added for it.
                                                LogController.Instance.ItemError("Kunde inte korta ner fält " + attrib.Name + " för artikel " + item.Number, ex);
                                            }
                                        }
                                        else if (Globals.Instance.Settings.ArticlesLongTextMode == 0)
                                        {
                                            results.Add(
                                                new SaveToVismaResultsModelItem($"Fält {attrib.Name} är för långt. Angivet {prop.Value} får max vara {attrib.MaxLength}",
                                                MessageType.VALIDATION,
                                                ExcelPadRegistrys.ARTICLE, item.Id, item));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return results.ToArray();
        }

        #region Import Type-related methods


        /// <summary>
        /// Perform the actual importing of vouchers
        /// </summary>
        /// <param name="resmodel"></param>
        /// <param name="vmodel"></param>
        private void ImportVouchers(SaveToVismaResultsModel resmodel, VouchersModel vmodel)
        {
            try
            {
                // All items are saved in one call, and the per-voucher results that call returns
                // are appended to the caller's result model. A failure is logged here and rethrown
                // so SaveToVisma can turn it into an ERROR item.
                LogController.Instance.ItemInfo(string.Format("Verifikationer: Skapar {0}", vmodel.Items.Count));

                var resit = VouchersModel.Save(vmodel.Items.ToArray());

                resmodel.Items.AddRange(resit);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att spara verifikat/rader", ex);
                throw;
            }
        }
        #endregion

        #region Subroutines
        private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionHelper)
        {
        }

        /// <summary>
        /// Set default values, translate headers etc.
        /// </summary>
        private void TransformFields(VouchersModel vmodel)
        {
            // Nothing to do for an absent or empty model; SaveToVisma has already rejected that
            // case before it calls this.
            if (vmodel == null || vmodel.Items == null || vmodel.Items.Count == 0)
            {
                return;
            }

            try
            {
                // Booking year for today's date, used for rows that have no transaction date. If
                // that lookup fails, it stays empty and ValidateData later reports those rows as
                // lacking a year.
                var currentBookingYear = string.Empty;
                try
                {
                    currentBookingYear = AdkHelper.GetBookingYear(DateTime.Now);
                }
                catch
                {
                    // ignored
                }

                foreach (var itm in vmodel.Items)
                {
                    // Rows without a date still receive a year id, which gives them a key for the
                    // existence check. ValidateData reports their missing date separately.
                    if (!itm.HeadTransactionDate.HasValue)
                    {
                        itm.YearId = currentBookingYear;
                        continue;
                    }

                    try
                    {
                        var yearId = AdkHelper.GetBookingYear(itm.HeadTransactionDate.Value);

                        itm.YearId = yearId;
                    }
                    catch (Exception ex)
                    {
                        // The rethrow leaves the loop at the first date with no booking year. The
                        // outer catch logs it and goes on to the text step, so the rows after that
                        // one keep the YearId they were loaded with.
                        LogController.Instance.ItemError(string.Format("Hittade inget bokföringsår för datum: ${0}. Avbryter", itm.HeadTransactionDate), ex);
                        throw;
                    }
                }
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Failed to translate booking year", exc);
            }

            // emtpy text from null to string
            try
            {
                // Every null or empty HeadText becomes an empty string, so later steps see ""
                // rather than null.
                foreach (var itm in vmodel.Items)
                {
                    if (String.IsNullOrEmpty(itm.HeadText))
                    {
                        itm.HeadText = String.Empty;
                    }
                }
            }
            catch (Exception exc)
            {
                LogController.Instance.ItemError("Failed to set empty text", exc);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Converts ExcelModel's rows one by one into a new VouchersModel, handed back through the
        /// out parameter. idx counts from 1 for the log message, so the third data row is logged as
        /// row 3 whatever its number in the sheet.
        /// </summary>
        private void LoadDataFromItems(out VouchersModel vmodel)
        {
            vmodel = new VouchersModel();

            int idx = 0;
            foreach (ExcelDataItem datarow in ExcelModel.DataItems)
            {
                idx++;

                try
                {
                    try
                    {
                        // CreateVouchers catches its own errors, so an exception here comes from
                        // outside its try block. It is logged at debug level and the loop moves on
                        // to the next row.
                        CreateVouchers(vmodel, datarow);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug(string.Format("Kunde inte ladda verifikatsinformation från Excel-filen för rad {0}", idx), ex);
                    }
                }
                catch { } // catch all to avoid not reading entire excel file
            }
        }

        /// <summary>
        /// Checks data row items and creates corresponding voucher models
        /// </summary>
        /// <param name="row">data row from excel</param>
        /// <returns></returns>
        private VouchersModelItem CreateVouchers(VouchersModel vmodel, ExcelDataItem row)
        {
            // Keeps the spreadsheet row number so that messages about this voucher can point back
            // to its source row.
            var newvourchermodel = new VouchersModelItem()
            {
                ExcelRowNo = row.RowNr // original row no
            };

            try
            {
                // Every non-read-only property carrying the attribute is filled from the Excel
                // field named by its ExcelField, with the reader chosen by the property's type.
                var customerAttribs = ExcelPadAttributeHelper.VismaAttributesDict(typeof(VouchersModelItem)).Where(x => !x.Value.ReadOnly);
                foreach (var item in customerAttribs)
                {
                    if (item.Value != null)
                    {
                        var pad = item.Value.ExcelField;
                        // Nullable properties are unwrapped to their underlying type. A DateTime?
                        // property therefore goes through the DateTime branch and keeps null when
                        // the cell gives no value, just as a plain int keeps 0 in that case.
                        var nonNullableType = Nullable.GetUnderlyingType(item.Key.PropertyType);
                        var type = nonNullableType != null ? nonNullableType : item.Key.PropertyType;

                        // Strings are assigned as read, including null for an absent value.
                        // Property types not listed below, such as decimal, are left at their
                        // defaults.
                        if (type == typeof(string))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsString(pad));
                        }
                        else if (type == typeof(int))
                        {
                            var val = row.GetValueAsInt(pad);
                            if (val.HasValue)
                            {
                                item.Key.SetValue(newvourchermodel, val.Value);
                            }
                        }
                        else if (type == typeof(int?))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsInt(pad));
                        }
                        else if (type == typeof(long))
                        {
                            var val = row.GetValueAsLong(pad);
                            if (val.HasValue)
                            {
                                item.Key.SetValue(newvourchermodel, val.Value);
                            }
                        }
                        else if (type == typeof(long?))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsLong(pad));
                        }
                        else if (type == typeof(double))
                        {
                            var val = row.GetValueAsDouble(pad);
                            if (val.HasValue)
                            {
                                item.Key.SetValue(newvourchermodel, val.Value);
                            }
                        }
                        else if (type == typeof(double?))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsDouble(pad));
                        }
                        else if (type == typeof(bool))
                        {
                            var val = row.GetValueAsBoolean(pad);
                            if (val.HasValue)
                            {
                                item.Key.SetValue(newvourchermodel, val.Value);
                            }
                        }
                        else if (type == typeof(bool?))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsBoolean(pad));
                        }
                        else if (type == typeof(DateTime))
                        {
                            var val = row.GetValueAsDateTime(pad);
                            if (val.HasValue)
                            {
                                item.Key.SetValue(newvourchermodel, val.Value);
                            }
                        }
                        else if (type == typeof(DateTime?))
                        {
                            item.Key.SetValue(newvourchermodel, row.GetValueAsDateTime(pad));
                        }
                    }
                }


                // The item joins the model only when every assignment succeeded. After an
                // exception it is logged and left out, yet still returned.
                vmodel.Items.Add(newvourchermodel);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda verifikatsdata från Excel-filen", ex);
            }

            return newvourchermodel;
        }

        public void SerializeToXML()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Puts the file at ff.Filename in place of path and keeps the previous file as a backup
        /// with ".old" appended, so "data.xlsx" becomes "data.xlsx.old". An existing backup is
        /// deleted first so the move can succeed. Any error ends the method silently, possibly
        /// after the first move but before the second.
        /// </summary>
        private static void MoveFile(string path, FileResource ff)
        {
            try
            {
                var moveToPath = path + ".old";
                if (File.Exists(moveToPath))
                {
                    File.Delete(moveToPath);
                }

                File.Move(path, moveToPath);
                File.Move(ff.Filename, path);
            }
            catch { }
        }
        
        /// <summary>
        /// Holds one source row as raw cell text. The Description texts are the column headers
        /// MapFile looks for, compared upper-cased. Transdate, Serie, Text, RowNr and GroupId have
        /// no header and are filled by MapFile itself.
        /// </summary>
        private class IntermediateVoucher
        {
            public string Transdate { get; set; }
            public string Serie { get; set; }
            public string Text { get; set; }
            [Description("Konto")]
            public string RowAccount { get; set; }
            [Description("Kredit")]
            public string RowCredit { get; set; }
            [Description("Debet")]
            public string RowDebet { get; set; }
            [Description("Resenhet")]
            public string RowProfitCentre { get; set; }
            [Description("Projekt")]
            public string RowProject { get; set; }
            [Description("Kvantitet")]
            public string RowQty { get; set; }
            [Description("Text")]
            public string RowText { get; set; }
            public string RowNr { get; set; }
            public string GroupId { get; set; }
            [Description("Subkonto")]
            public string RowSubAccount { get; internal set; }
        }

        /// <summary>
        /// Map file
        /// </summary>
        internal string MapFile(string path, string sheet)
        {
            // Reads a voucher sheet whose layout comes from settings and writes its rows to a
            // temporary .xlsx in the layout ExcelVoucherModel reads, returning that file's path.
            // Transaction date, text and series each come from one fixed cell and are copied onto
            // every row. The row fields come from a header row located at VouchersRowsStart.
            LogController.Instance.CategoryOpen("Konverterar fil efter mappningsinställningar");

            try
            {
                // create temp file
                var outpath = Path.GetTempFileName();
                // ChangeExtension only alters the returned string, so a temporary name such as
                // "tmp1A2.tmp" becomes "tmp1A2.xlsx".
                outpath = Path.ChangeExtension(outpath, "xlsx");

                List<IntermediateVoucher> datarows = new List<IntermediateVoucher>();

                // open input file and convert
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The stream was opened with FileShare.ReadWrite, so the workbook can be read
                    // while another program has it open for writing.
                    using (ExcelPackage package = new ExcelPackage(fs))
                    {
                        // Cell addresses for the three head values and the top-left corner of the
                        // row table all come from settings, so one routine handles sheets with
                        // different layouts.
                        var transDateCell = Globals.Instance.Settings.VouchersTransDat;
                        var transTextCell = Globals.Instance.Settings.VouchersTransText;
                        var verSeriesCell = Globals.Instance.Settings.VouchersVerSeries;
                        var rowsStart = Globals.Instance.Settings.VouchersRowsStart;

                        ExcelWorksheet worksheet = package.Workbook.Worksheets[sheet];
                        // The start address gives both the header row and the first column; "B5"
                        // yields column 2 and row 5.
                        var fromcolNumb = worksheet.Cells[rowsStart].Start.Column;
                        var fromrowNumb = worksheet.Cells[rowsStart].Start.Row;
                        // tocolNumb starts six columns to the right and is then moved to the last
                        // consecutive non-empty header cell. If the first header cell is empty,
                        // the loop stops at once and the six-column default stays.
                        var tocolNumb = fromcolNumb + 6;
                        var torowNumb = worksheet.Dimension.Rows;

                        for (var col = fromcolNumb; col <= worksheet.Dimension.End.Column; col++)
                        {
                            if(string.IsNullOrEmpty(worksheet.Cells[fromrowNumb, col].Value?.ToString()))
                            {
                                break;
                            }

                            tocolNumb = col;
                        }

                        // The table ends at the first row whose first column is empty. With
                        // headers on row 5, values on rows 6 to 9 and row 10 blank in that column,
                        // torowNumb becomes 9.
                        for (var row = fromrowNumb; row <= worksheet.Dimension.End.Row; row++)
                        {
                            if (string.IsNullOrEmpty(worksheet.Cells[row, fromcolNumb].Value?.ToString()))
                            {
                                break;
                            }

                            torowNumb = row;
                        }

                        // Maps each upper-cased Description text to its property; when two
                        // properties share a text, the first one keeps it.
                        var pairsDict = new Dictionary<string, PropertyInfo>();
                        var properties = typeof(IntermediateVoucher).GetProperties(BindingFlags.Instance | BindingFlags.Public);

                        foreach (var itm in properties)
                        {
                            var desc =  EnumHelper.GetDescription(itm);
                            if(!string.IsNullOrEmpty(desc))
                            {
                                if(!pairsDict.ContainsKey(desc.ToUpper()))
                                {
                                    pairsDict.Add(desc.ToUpper(), itm);
                                }
                            }
                        }

                        var pairsDictFilled = new Dictionary<PropertyInfo,int>();

                        // Links each recognised header to its column after trimming and
                        // upper-casing it, so " kredit" matches "Kredit". When two columns carry
                        // the same header, the leftmost one is used.
                        for (var col = fromcolNumb; col <= tocolNumb; col++)
                        {
                            var headerValue = worksheet.Cells[fromrowNumb, col].Value.ToString();
                            if(!string.IsNullOrEmpty(headerValue) && pairsDict.TryGetValue(headerValue.ToUpper().Trim(), out PropertyInfo info))
                            {
                                if(!pairsDictFilled.ContainsKey(info))
                                {
                                    pairsDictFilled.Add(info, col);
                                }
                            }
                        }

                        // A single GroupId is created per call, so every row produced from this
                        // file carries the same value.
                        var groupId = Guid.NewGuid();

                        // row by row -> we expect a document header on each row
                        for (var row = fromrowNumb+1; row <= torowNumb; row++)
                        {
                            // Each row below the header becomes one entry even when reading a cell
                            // fails partway. The error is logged and the partly filled entry is
                            // still added, without its RowNr and GroupId.
                            var emd = new IntermediateVoucher();
                            try
                            {
                                foreach (var pair in properties)
                                {
                                    if(pairsDictFilled.TryGetValue(pair, out int col))
                                    {
                                        var val = worksheet.Cells[row, col].Value?.ToString();
                                        // Empty cells leave the property null rather than storing
                                        // an empty string.
                                        if(!string.IsNullOrEmpty(val))
                                        {
                                            pair.SetValue(emd, val);
                                        }
                                    }
                                }

                                // RowNr is the worksheet row number, 6 for the first data row
                                // under a header on row 5, and it is written to the output as the
                                // original row number.
                                emd.RowNr = row.ToString();
                                emd.GroupId = groupId.ToString();
                            }
                            catch(Exception ex)
                            {
                                LogController.Instance.ItemError(string.Format("Kunde inte hämta värden från rad: {0}", row), ex);
                            }
                            datarows.Add(emd);
                        }

                        // The three head values are read once from their configured cells and
                        // trimmed; an empty cell gives null on every row.
                        var transDateVal = worksheet.Cells[transDateCell].Value?.ToString()?.Trim();
                        var transTextVal = worksheet.Cells[transTextCell].Value?.ToString()?.Trim();
                        var verSeriesVal = worksheet.Cells[verSeriesCell].Value?.ToString()?.Trim();

                        datarows.ForEach(x => x.Transdate = transDateVal);
                        datarows.ForEach(x => x.Serie=verSeriesVal);
                        datarows.ForEach(x => x.Text=transTextVal);
                    }
                }

                // create mapping file
                var builder = ExcelBuilder.Create<ExcelVoucherModel>();
                builder.AddColumnsFromDefault(this);

                builder.ExcelModel.DataItems = new List<ExcelDataItem>();

                // The thousands separator from settings is removed from debit and credit text, so
                // with separator "." the text "1.250" becomes "1250". When the setting is empty,
                // the amounts pass through as read.
                var thousandSep = Globals.Instance.Settings.VoucherThousandsSeparator;

                foreach (var row in datarows)
                {
                    var credit = row.RowCredit;
                    if (!string.IsNullOrEmpty(thousandSep) && !string.IsNullOrEmpty(credit))
                    {
                        credit = credit.Replace(thousandSep, "");
                    }

                    var debet = row.RowDebet;
                    if (!string.IsNullOrEmpty(thousandSep) && !string.IsNullOrEmpty(debet))
                    {
                        debet = debet.Replace(thousandSep, "");
                    }

                    // Each value goes into the row's Src dictionary keyed by the static identifier
                    // of its ExcelFields entry. Add throws on a repeated key, so each field is
                    // added exactly once per row.
                    var df = new ExcelDataItem();
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_TRANS_DATE), row.Transdate);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_TEXT), row.Text);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_VERSERIES), row.Serie);

                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_TEXT), row.RowText);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_SUBACCOUNT), row.RowSubAccount);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_QTY), row.RowQty);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_PROJECT), row.RowProject);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_PROFITCENTRE), row.RowProfitCentre);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_ORIGINAL_ROWNO), row.RowNr);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_DEBET), debet);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_CREDIT), credit);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_ROW_ACCOUNT), row.RowAccount);
                    (df.Src as IDictionary<string, object>).Add(ExcelPadAttributeHelper.GetStaticIdentifier(ExcelFields.VOUCHER_GROUP_ID), row.GroupId);
                
                    builder.ExcelModel.DataItems.Add(df);
                }

                // save to file
                builder.ExcelModel.SaveToExcel(outpath);

                // everything ok
                return outpath;
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the caller receives no path when any step fails.
                LogController.Instance.ItemError("Misslyckades med att konvertera fil", ex);
                throw;
            }
            finally
            {
                // Closes the category opened at the start, whether the mapping succeeded or threw.
                LogController.Instance.CategoryClose(string.Empty);
            }
        }

        /// <summary>
        /// Cache model for a verification series. The existence check reads only Verserie, so the
        /// set of known series is built from this property.
        /// </summary>
        public class LMVerificateSeries : IVerSeriesCacheModel
        {
            public bool Active { get; private set; }
            public string Name { get; private set; }
            public string Verserie { get; private set; }

            public void CreateFrom(VerificateSeries a)
            {
                Active = a.Active;
                Name = a.Name;
                Verserie = a.VerSerie;
            }

            public void CreateFrom(System.Data.DataRow dataRow)
            {
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Cache model for a booking year with its date range; the existence check compares the
        /// file's year ids against Id.
        /// </summary>
        public class LMBookingYear : IBookingYearCacheModel
        {
            public DateTime End { get; private set; }
            public DateTime Start { get; private set; }

            public string Id { get; private set; }

            public void CreateFrom(BookingYear a)
            {
                End = a.End;
                Start = a.Start;
                Id = a.Id;
            }

            public void CreateFrom(System.Data.DataRow dataRow)
            {
                throw new NotImplementedException();
            }
        }
    }
}
