/*
 * Pushes rows of agreement data from Excel into existing Visma agreements and reports what
 * happened. Each AgreementModel is a flat row that carries both agreement header fields and one
 * agreement row's fields. Save groups rows by agreement number and loads each matching agreement
 * and its rows. It copies the non-blank header values from the first row of the group, checks each
 * row against its Visma row by row number, type and article number, updates the fields that are
 * filled in, and saves the agreement once. Every outcome is both logged and returned as a
 * SaveToVismaResultsModelItem.
 */
using System.Collections.Generic;
using System.Linq;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Attributes;
using BELNOLIOCommonClasses.Logging;
using System;

namespace RegisterVAExcelPad.Models.Visma
{
    public class AgreementsModel
    {
        public List<AgreementModel> Agreements { get; set; } = new List<AgreementModel>();
        
        /// <summary>
        /// Returns one result item per warning, error or saved agreement, in processing order.
        /// Failures are reported as items and are not rethrown.
        /// </summary>
        public static SaveToVismaResultsModelItem[] Save(AgreementModel[] agreements)
        {
            var results = new List<SaveToVismaResultsModelItem>();

            // With no input, returns an empty array before any progress events are raised.
            if (agreements == null || agreements.Count() == 0)
            {
                return results.ToArray();
            }

            // Rows with a null or empty agreement number are dropped here without any result
            // entry.
            var agreementsByNumber = agreements.GroupBy(w => w.Number).Where(x => !string.IsNullOrEmpty(x.Key));

            LogController.Instance.ProgressStatusEvent("Uppdaterar avtal");
            // The progress total is the number of distinct non-empty agreement numbers, stepped
            // once per group below.
            LogController.Instance.ProgressEventBegin(agreementsByNumber.Count());
            foreach (var agreement in agreementsByNumber)
            {
                // Header fields (salesman, profit centre, project) come only from the first row of
                // each group; differing values on later rows of the same agreement are ignored.
                var acrow = agreement.First();
                try
                {
                    LogController.Instance.ProgressEventStep(1);
                    // The using block disposes the agreement object on every exit path, including
                    // the continue statements and exceptions.
                    using (var adkAgreement = new BELNOLIO.Adk.Models.Agreement())
                    {
                        // If no agreement has this number, a warning keyed by the number is
                        // recorded and the whole group is skipped.
                        bool success = adkAgreement.MatchOnKeyField(acrow.Number);
                        if (!success)
                        {
                            LogController.Instance.ItemError("Problem med att hitta avtal " + acrow.Number + " i Visma");
                            results.Add(new SaveToVismaResultsModelItem("Problem med att hitta avtal " + acrow.Number + " i Visma", E.MessageType.WARNING, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, acrow.Number));
                            continue;
                        }
                        // The rows must be loaded before they are looked up by row number below.
                        adkAgreement.LoadRows();
                        var items = adkAgreement.rows;
                        // Blank header values leave the Visma field unchanged, so this path cannot
                        // clear a field.
                        if (!string.IsNullOrWhiteSpace(acrow.Salesman)) { adkAgreement.Our_reference_name = acrow.Salesman ?? string.Empty; }
                        if (!string.IsNullOrWhiteSpace(acrow.ProfitCentre)) { adkAgreement.Profit_centre = acrow.ProfitCentre ?? string.Empty; }
                        if (!string.IsNullOrWhiteSpace(acrow.Project)) { adkAgreement.Project_code = acrow.Project ?? string.Empty; }
                        foreach (var modelRow in agreement)
                        {
                            // If several Excel rows share a row number, each one updates the same
                            // Visma row in turn, and the last non-blank value wins.
                            var item = items.FirstOrDefault(r => r.Rownumber == modelRow.RowNo);
                            if (item == null)
                            {
                                LogController.Instance.ItemError(string.Format("Problem med att hitta rad: {0} för avtal {1} i Visma", modelRow.RowNo, acrow.Number));
                                results.Add(new SaveToVismaResultsModelItem(string.Format("Problem med att hitta rad: {0} för avtal {1} i Visma", modelRow.RowNo, acrow.Number), E.MessageType.WARNING, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, string.Format("{0}:{1}", acrow.Number, modelRow.RowNo)));
                                continue;
                            }
                            // Normalises the row type to either "T" or empty. This writes back
                            // into the caller's model object.
                            if (modelRow.RowType == null || modelRow.RowType != "T")
                            {
                                modelRow.RowType = string.Empty; // set to empty if not T
                            }
                            // A type mismatch skips only this row; the remaining rows and the
                            // final save still go ahead.
                            if (item.Type_of_row != modelRow.RowType)
                            {
                                LogController.Instance.ItemError(string.Format("Rad: {0} med typ {1} för avtal {2} är inte densamma som i Visma", modelRow.RowNo, modelRow.RowType, acrow.Number));
                                results.Add(new SaveToVismaResultsModelItem(string.Format("Rad: {0} med typ {1} för avtal {2} är inte densamma som i Visma", modelRow.RowNo, modelRow.RowType, acrow.Number), E.MessageType.WARNING, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, string.Format("{0}:{1}", acrow.Number, modelRow.RowNo)));
                                continue;
                            }
                            else
                            {
                                // After normalisation, this branch covers non-"T" rows that have
                                // an article number. The else branch covers "T" rows and rows with
                                // a blank article number, and only their text can be changed.
                                if (!string.IsNullOrWhiteSpace(modelRow.ArticleNo) && modelRow.RowType != "T")
                                {
                                    // The article number is a guard, not an update: if it differs
                                    // from Visma, the row is left untouched and a warning keyed
                                    // "number:row" is recorded.
                                    if (item.Article_number != (modelRow.ArticleNo ?? string.Empty))
                                    {
                                        LogController.Instance.ItemError(string.Format("Rad: {0}med artikelnr {1} för avtal {2} är inte densamma som i", modelRow.RowNo, modelRow.ArticleNo, acrow.Number));
                                        results.Add(new SaveToVismaResultsModelItem(string.Format("Rad: {0} med artikelnr {1} för avtal {2} är inte densamma som i Visma", modelRow.RowNo, modelRow.ArticleNo, acrow.Number), E.MessageType.WARNING, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, string.Format("{0}:{1}", acrow.Number, modelRow.RowNo)));
                                        continue;
                                    }
                                    if (!string.IsNullOrWhiteSpace(modelRow.Text)) { item.Text = modelRow.Text ?? string.Empty; }
                                    // Quantity and price are written only when they differ from
                                    // the current Visma value; the discount below is written
                                    // whenever it is present.
                                    if (modelRow.Quantity.HasValue && !modelRow.Quantity.Equals(item.Quantity1)) { item.Quantity1 = modelRow.Quantity.Value; }
                                    if (!string.IsNullOrWhiteSpace(modelRow.Unit)) { item.Unit = modelRow.Unit ?? string.Empty; }
                                    if (modelRow.PriceEach.HasValue && !modelRow.PriceEach.Equals(item.Price_each_current_currency)) { item.Price_each_current_currency = modelRow.PriceEach.Value; }
                                    if (modelRow.RowDiscount.HasValue) { item.Discount = modelRow.RowDiscount.Value; }
                                    if (!string.IsNullOrWhiteSpace(modelRow.RowDiscountPercentage))
                                    {
                                        // Any non-blank value other than "%" sets the amount flag.
                                        // For example, " % " gives false and "kr" gives true.
                                        var isdiscountflag = modelRow.RowDiscountPercentage.Trim() != "%";
                                        if (isdiscountflag != item.Amount_discount_flag)
                                        {
                                            item.Amount_discount_flag = isdiscountflag;
                                        }
                                    }
                                    if (!string.IsNullOrWhiteSpace(modelRow.RowVatCode)) { item.Vat_code = modelRow.RowVatCode ?? string.Empty; }
                                    if (!string.IsNullOrWhiteSpace(modelRow.RowAccount)) { item.Account_number = modelRow.RowAccount ?? string.Empty; }
                                    if (!string.IsNullOrWhiteSpace(modelRow.RowProfitCentre)) { item.Profit_centre = modelRow.RowProfitCentre ?? string.Empty; }
                                    if (!string.IsNullOrWhiteSpace(modelRow.RowProject)) { item.Project = modelRow.RowProject ?? string.Empty; }
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(modelRow.Text)) { item.Text = modelRow.Text ?? string.Empty; }
                                }
                            }
                        }
                        // The agreement is saved once after all its rows are processed, even if
                        // some rows produced warnings. Skipped rows keep their Visma values.
                        try
                        {
                            adkAgreement.UpdateRecord();
                            results.Add(new SaveToVismaResultsModelItem("Uppdaterade avtal: " + acrow.Number, E.MessageType.ACTION, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, acrow.Number));
                            LogController.Instance.ItemInfo("Uppdaterade avtal " + acrow.Number);
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError("Problem med att uppdatera avtal " + acrow.Number + " i Visma: " + ex.Message);
                            results.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera avtal " + acrow.Number + " i Visma: " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, acrow.Number));
                        }
                    }
                }
                catch (Exception ex)
                {
                    results.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera avtal " + acrow.Number + " i Visma: " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.AGREEMENTS, E.ExcelPadAddUpdateAction.UPDATE, Guid.Empty.ToString()));
                    LogController.Instance.ItemError("Kunde inte uppdatera avtal: " + acrow.Number + " i Visma: " + ex.Message);
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Appends one flat row; rows are grouped by agreement number only when they are saved.
        /// </summary>
        internal void Add(AgreementModel arow)
        {
            this.Agreements.Add(arow);
        }

    }

    /// <summary>
    /// Each instance is one Excel row: the header fields repeat on every row of an agreement, and
    /// Save reads them only from the first row of each number group.
    /// </summary>
    public class AgreementModel
    {
        /// <summary>
        /// Avtalsnr
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_DOCUMENT_NO)]
        public string Number { get; set; }
        /// <summary>
        /// Säljare
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_SALESMAN)]
        public string Salesman { get; set; }
        /// <summary>
        /// Avdelning
        /// </summary>
        [Visma(10, E.ExcelFields.AGREEMENT_PROFIT_CENTRE)]
        public string ProfitCentre { get; set; }
        /// <summary>
        /// Header project code, copied to the agreement only when non-blank.
        /// </summary>
        [Visma(10, E.ExcelFields.AGREEMENT_PROJECT)]
        public string Project { get; set; }
        /// <summary>
        /// Radnr
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_NO)]
        public int? RowNo { get; set; }
        /// <summary>
        /// Radtyp
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_TYPE)]
        public string RowType { get; set; }
        /// <summary>
        /// Artikelnr
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_ARTICLE_NO)]
        public string ArticleNo { get; set; }
        /// <summary>
        /// Text
        /// </summary>
        [Visma(60, E.ExcelFields.AGREEMENT_ROW_TEXT)]
        public string Text { get; set; }
        /// <summary>
        /// Antal
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_QUANTITY)]
        public double? Quantity { get; set; }
        /// <summary>
        /// Enhet
        /// </summary>
        [Visma(4, E.ExcelFields.AGREEMENT_ROW_UNIT)]
        public string Unit { get; set; }
        /// <summary>
        /// St pris
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_PRICE_EACH)]
        public double? PriceEach { get; set; }
        /// <summary>
        /// Stkrabatt
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_DISCOUNT)]
        public double? RowDiscount { get; set; }
        /// <summary>
        /// %
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_DISCOUNT_PERCENTAGE)]
        public string RowDiscountPercentage { get; set; }
        /// <summary>
        /// Belopp
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_AMOUNT)]
        public double? RowAmount { get; set; }
        /// <summary>
        /// Momskod
        /// </summary>
        [Visma(30, E.ExcelFields.AGREEMENT_ROW_VAT_CODE)]
        public string RowVatCode { get; set; }
        /// <summary>
        /// Konto
        /// </summary>
        [Visma(6, E.ExcelFields.AGREEMENT_ROW_ACCOUNT)]
        public string RowAccount { get; set; }
        /// <summary>
        /// Avdelning
        /// </summary>
        [Visma(10, E.ExcelFields.AGREEMENT_ROW_PROFIT_CENTRE)]
        public string RowProfitCentre { get; set; }
        /// <summary>
        /// Projekt
        /// </summary>
        [Visma(10, E.ExcelFields.AGREEMENT_ROW_PROJECT)]
        public string RowProject { get; set; }
        /// <summary>
        /// Internal row no
        /// </summary>
        public int? ExcelRowNo { get; internal set; }
    }
}
