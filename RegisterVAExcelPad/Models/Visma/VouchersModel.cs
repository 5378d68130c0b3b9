/*
 * Saves verifications read from a file into Visma. The rows are grouped by Key; the first row of
 * each group supplies the verification's series, date, text and year. The verification is added
 * first, and its rows then copy its year, series, number and date. Each group gives one action or
 * error result, and an exception in one group does not stop the next.
 */
using BELNOLIO.Adk.Models;
using RegisterVACommon.E;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>Verifications from the file, one row per verification row.</summary>
    public class VouchersModel
    {
        public List<VouchersModelItem> Items { get; set; } = new List<VouchersModelItem>();

        /// <summary>
        /// Creates one verification per Key with its rows; the verification gets the next number in the
        /// series. The amount is debit minus credit.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(VouchersModelItem[] items)
        {
            var list = new List<SaveToVismaResultsModelItem>();
            using (var ver = new Verification())
            using (var row = new VerificationRow())
            {
                // The group's Key is only used to group the rows and to name the result, while the
                // first row supplies the whole head; head values in later rows of the group are
                // not read.
                foreach (var voucher in items.GroupBy(x => x.Key))
                {
                    var head = voucher.First();
                    try
                    {
                        ver.ResetStruct();
                        ver.Aar_id = head.YearId;
                        ver.Ver_serie = head.HeadVerificationSeries;
                        // A missing transaction date makes Value throw, which the catch below
                        // reports as an error for this Key, and no verification is added for the
                        // group.
                        ver.Date1 = head.HeadTransactionDate.Value;
                        ver.Info = head.HeadText;
                        // The head must be added before the rows, because each row copies
                        // ver.Ver_nr after AddRecord has set it.
                        ver.AddRecord();
                        foreach (var item in voucher)
                        {
                            row.ResetStruct();
                            row.Aar_id = ver.Aar_id;
                            row.Ver_serie = ver.Ver_serie;
                            row.Ver_nr = ver.Ver_nr;
                            row.Date1 = ver.Date1;
                            row.Account = item.RowAccount;
                            // Example: debit 100 with an empty credit gives 100; an empty debit
                            // with credit 250 gives -250; both empty give 0.
                            row.Amount = item.RowDebet.GetValueOrDefault() - item.RowCredit.GetValueOrDefault();
                            // An empty quantity is saved as 0, and the empty text fields below are
                            // saved as empty strings instead of null.
                            row.Quantity = item.RowQty.GetValueOrDefault();
                            row.Profit_centre = item.RowProfitCentre ?? string.Empty;
                            row.Project = item.RowProject ?? string.Empty;
                            row.Sub_account = item.RowSubAccount ?? string.Empty;
                            row.Info = item.RowText ?? string.Empty;
                            row.AddRecord();
                        }
                        // The message joins series and number with no separator. Example: series
                        // "A" and number 12 give "Skapade verifikation A12".
                        list.Add(new SaveToVismaResultsModelItem($"Skapade verifikation {ver.Ver_serie}{ver.Ver_nr}", MessageType.ACTION, ExcelPadRegistrys.VOUCHER, ExcelPadAddUpdateAction.ADD, voucher.Key));
                    }
                    catch (Exception ex)
                    {
                        // An exception in the head or in any row ends this group; the remaining
                        // rows of the group are not added, and the group is reported by its Key.
                        list.Add(new SaveToVismaResultsModelItem($"Kunde inte skapa verifikation {voucher.Key}: {ex.Message}", MessageType.ERROR, ExcelPadRegistrys.VOUCHER, ExcelPadAddUpdateAction.ADD, voucher.Key));
                    }
                }
            }
            return list.ToArray();
        }
    }

    /// <summary>A verification row with its verification's head; rows with the same Key belong together.</summary>
    public class VouchersModelItem
    {
        [Visma(ExcelFields.VOUCHER_GROUP_ID)]
        public string Key { get; set; }

        [Visma(ExcelFields.VOUCHER_TRANS_DATE)]
        public DateTime? HeadTransactionDate { get; set; }

        [Visma(1, ExcelFields.VOUCHER_VERSERIES)]
        public string HeadVerificationSeries { get; set; }

        [Visma(60, ExcelFields.VOUCHER_TEXT)]
        public string HeadText { get; set; }

        /// <summary>
        /// YearId and ExcelRowNo have no Visma attribute, unlike the other fields.
        /// </summary>
        public string YearId { get; set; }

        [Visma(ExcelFields.VOUCHER_ROW_ORIGINAL_ROWNO)]
        public string RowNr { get; set; }

        [Visma(10, ExcelFields.VOUCHER_ROW_ACCOUNT)]
        public string RowAccount { get; set; }

        [Visma(14, ExcelFields.VOUCHER_ROW_DEBET, 2)]
        public double? RowDebet { get; set; }

        [Visma(14, ExcelFields.VOUCHER_ROW_CREDIT, 2)]
        public double? RowCredit { get; set; }

        [Visma(6, ExcelFields.VOUCHER_ROW_PROFITCENTRE)]
        public string RowProfitCentre { get; set; }

        [Visma(10, ExcelFields.VOUCHER_ROW_PROJECT)]
        public string RowProject { get; set; }

        [Visma(14, ExcelFields.VOUCHER_ROW_QTY, 4)]
        public double? RowQty { get; set; }

        [Visma(60, ExcelFields.VOUCHER_ROW_TEXT)]
        public string RowText { get; set; }

        [Visma(10, ExcelFields.VOUCHER_ROW_SUBACCOUNT)]
        public string RowSubAccount { get; set; }

        public int? ExcelRowNo { get; set; }

        /// <summary>
        /// Example: Key "V1" and RowNr "3" give "V1/3".
        /// </summary>
        public override string ToString()
        {
            return Key + "/" + RowNr;
        }
    }
}
