/*
 * Turns imported invoice lines into invoices in Visma Administration through the ADK and reports
 * each outcome as a list of result items. Save first checks that every referenced article number
 * exists, then groups the lines by identifier or customer according to the settings, and turns
 * each group into one invoice. For each group it fills the head from the group's first line with
 * SetHeadFieldValues and fills one or more rows per line with SetRowFieldValues. It then adds the
 * record and applies the flags that need a second update. A single Invoice object is reset and
 * reused for every group. The two helper methods share a running row offset and the result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;

using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Validators;


using RegisterVACommon;
using RegisterVACommon.E;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Holds a collection of imported invoice lines and the static routines that write such lines
    /// to Visma as invoices.
    /// </summary>
    public class InvoicesModel
    {
        #region Properties

        /// <summary>
        /// Starts as an empty list, so Add and IsOrder work without setup unless the property is
        /// replaced with null.
        /// </summary>
        public List<InvoiceModel> Invoices { get; set; } = new List<InvoiceModel> ();
        /// <summary>
        /// True as soon as any line's InvoiceType, upper-cased, equals "O". Lines with a null
        /// InvoiceType are skipped by the null-conditional operator and never match.
        /// </summary>
        public bool IsOrder {  get => Invoices.Any(im => im.InvoiceType?.ToUpper() == "O"); }

        #endregion
        #region Methods
        
        /// <summary>
        /// Returns one result item per message, error, skip, checksum or created invoice, rather
        /// than throwing for most per-invoice failures. A failure in one group is recorded and the
        /// loop moves on to the next group.
        /// </summary>
        public static SaveToVismaResultsModelItem[] Save(InvoiceModel[] invoices)
        {

            var vismaResultItems = new List<SaveToVismaResultsModelItem>();

            // Only non-null article numbers are checked. If any number fails to match, the method
            // returns a single validation error and saves nothing from the whole batch.
            var (allArticlesExists, artNums) = ArticleValidator.ValidateAllArticlesExists(invoices.Where(x => x.Article_number != null).Select(x => x.Article_number).ToList());
            
            if (!allArticlesExists)
            {
                vismaResultItems.Add(
                    new SaveToVismaResultsModelItem(
                        $"Följande artiklnummer går ej att matcha med artiklar i Visma Administration: {string.Join(", ", artNums)}",
                        E.MessageType.ERROR,
                        E.ExcelPadRegistrys.TRNSHEAD,
                        E.ExcelPadAddUpdateAction.NEW,
                        "Validering misslyckades"));
                LogController.Instance.ItemDebug($"Följande artiklnummer går ej att matcha med artiklar i Visma Administration: {string.Join(", ", artNums)}");
                return vismaResultItems.ToArray();
            }

            if (invoices == null || invoices.Count() == 0) return vismaResultItems.ToArray();

            // Settings defaults: skipping zero-sum invoices is off, turning negative invoices into
            // credits is on, and price rounding is on. Prices allow 4 decimals when Price4Decimals
            // is set and 2 otherwise.
            var ignoreZeroInvoices = Globals.Instance.Settings.ImportInvoiceIgnoreZeroInvoices.GetValueOrDefault(false);
            var checkAmountForCredit = Globals.Instance.Settings.ImportInvoicesChangeToCreditOnNegative.GetValueOrDefault(true);
            var roundToMaxDecimals = Globals.Instance.Settings.ImportInvoicesRoundToMaxDecimals.GetValueOrDefault(true);
            int maxPriceDecimals = VismaSettings.Instance.Price4Decimals.GetValueOrDefault(false) ? 4 : 2;

            IEnumerable<IGrouping<string, InvoiceModel>> groupedInvoices = null;
            // Each group becomes one Visma invoice, so lines that share an Id, or a
            // Customer_number under CUSTOMER grouping, are merged. With no setting the grouping
            // falls back to IDENTIFIER, and any other enum value throws before anything is saved.
            switch (Globals.Instance.Settings.ImportInvoicesGroupBy.GetValueOrDefault(InvoiceGroupBy.IDENTIFIER))
            {
                case InvoiceGroupBy.IDENTIFIER:
                    groupedInvoices = from w in invoices group w by w.Id;
                    break;
                case InvoiceGroupBy.CUSTOMER:
                    groupedInvoices = from w in invoices group w by w.Customer_number;
                    break;
                default:
                    throw new NotImplementedException($"ImportInvoicesGroupBy is not implemented for {Globals.Instance.Settings.ImportInvoicesGroupBy}");
            }
            
            LogController.Instance.ProgressStatusEvent("Skapar fakturor");
            // The progress total is the number of groups, which matches the one ProgressEventStep
            // made per group inside the loop.
            LogController.Instance.ProgressEventBegin(groupedInvoices.Count());

            

            // The two reflection helpers are built once, for head fields and row fields, and
            // reused for every group.
            SetReflectionHelper rflh = new SetReflectionHelper(typeof(InvoiceModel), typeof(Invoice));
            SetReflectionHelper rflhRow = new SetReflectionHelper(typeof(InvoiceModel), typeof(InvoiceRow));

            // One Invoice instance serves all groups and is disposed after the loop. ResetStruct
            // at the start of each pass clears the previous group's values.
            using (Invoice vismainvoice = new Invoice())
            {
                foreach (var grp in groupedInvoices)
                {
                    vismainvoice.ResetStruct();
                    try
                    {
                        LogController.Instance.ProgressEventStep();
                        // For lines with an article number, the line's value is price times
                        // Quantity, falling back to Quantity1 and then 0. For lines without one,
                        // Amount_current_currency is used. Example: one article line at price 10
                        // with Quantity 2, plus one free line of -20, gives a sum of 0.
                        double sum = grp.Sum(w => string.IsNullOrWhiteSpace(w.Article_number) ? w.Amount_current_currency ?? 0 : (w.Price_each_current_currency ?? 0) * (w.Quantity ?? w.Quantity1 ?? 0));
                        // With the setting on, any sum strictly between -0.01 and 0.01 skips the
                        // group, so the 10×2 plus -20 example above is skipped. The skip is
                        // recorded with TRANSFORM_SKIPPED and keyed by the group key.
                        if (ignoreZeroInvoices && sum > -0.01 && sum < 0.01)
                        {
                            vismaResultItems.Add(new SaveToVismaResultsModelItem("Skippade " + grp.Key + ", nollbelopp", E.MessageType.ACTION, E.ExcelPadRegistrys.TRNSHEAD, E.ExcelPadAddUpdateAction.TRANSFORM_SKIPPED, grp.Key));
                            continue;
                        }
                        //set 1 row for each row + EText1 - EText5
                        int antRows = ( grp.Count() ) + grp.Count(w => !string.IsNullOrWhiteSpace(w.EText1))  + grp.Count(w => !string.IsNullOrWhiteSpace(w.EText2)) 
                                    + grp.Count(w => !string.IsNullOrWhiteSpace(w.EText3))  + grp.Count(w => !string.IsNullOrWhiteSpace(w.EText4)) + grp.Count(w => !string.IsNullOrWhiteSpace(w.EText5));
                        // Allocates the group's total row count before LoadRows exposes the rows
                        // array. SetRowFieldValues indexes that array by the running offset, so
                        // the count must equal the rows it fills.
                        vismainvoice.AddRows(antRows);
                        vismainvoice.LoadRows();

                        // The offset is shared across all lines of the group through ref. Each
                        // line advances it past its own main row and its extra text rows.
                        int rowOffset = 0;
                        // Only the first line of a group supplies head fields such as the customer
                        // and addresses. Head values on later lines are not read.
                        var headItem = grp.First();
                        //Huvud
                        var headStatus = SetHeadFieldValues(headItem, vismainvoice, rflh, vismaResultItems, checkAmountForCredit, sum);
                        //Rader
                        foreach (InvoiceModel im in grp)
                        {
                            // The boolean returned by SetRowFieldValues is combined into
                            // headStatus. Rows are filled in group order, so the rows in Visma
                            // follow the order of the input lines.
                            headStatus &= SetRowFieldValues(im, vismainvoice.rows, rflhRow, vismaResultItems, ref rowOffset, roundToMaxDecimals, maxPriceDecimals);
                        }

                        #region Spara fakturan

                        //Spara
                        try
                        {
                            
                            // AddRecord creates the invoice. Document_number is read only after
                            // that, so docno is the number of the saved invoice.
                            vismainvoice.AddRecord();
                            long docno = vismainvoice.Document_number;
                            LogController.Instance.ItemInfo(string.Format("Skapade faktura: {0}, kundnr: {1}, Exkl moms: {2}", docno, vismainvoice.Customer_number, vismainvoice.Excluding_of_vat));
                            // Writes one checksum result per input line, keyed by its Excel row
                            // number or "-1" when none is set. The checksum is the amount
                            // excluding VAT, kept positive for type "F" and negated for any other
                            // type, such as credits.
                            grp.ToList().ForEach(w => vismaResultItems.Add(
                                   new SaveToVismaResultsModelItem("", E.MessageType.CHECKSUM, E.ExcelPadRegistrys.TRNSHEAD, w.ExcelRowNo.GetValueOrDefault(-1).ToString(), new InvoiceResultItem
                                   {
                                       ExcelRowNo = w.ExcelRowNo,
                                       ResultKey = (docno).ToString(),
                                       CheckSum = vismainvoice.Type_of_invoice == "F" ? vismainvoice.Excluding_of_vat : vismainvoice.Excluding_of_vat * -1
                                   })
                                    { Action = E.ExcelPadAddUpdateAction.ADD_CHECKSUM }
                            ));
                            vismaResultItems.Add(new SaveToVismaResultsModelItem($"Skapade faktura: {docno}", E.MessageType.ACTION, E.ExcelPadRegistrys.TRNSHEAD, key: (docno).ToString()));
                            // Earlier result items that were keyed by the group's first Id, for
                            // example rounding warnings, are re-keyed to the new document number.
                            vismaResultItems.Where(x => x.Key == headItem.Id).ToList().ForEach(x => x.Key = (docno).ToString());
                        }
                        catch (Exception ex)
                        {
                            // When AddRecord fails, the error is keyed by the first line's Id and
                            // continue skips the follow-up flag updates for this group.
                            vismaResultItems.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera " + headItem.Id + "/" + headItem.Customer_number + ": " + ex.Message, E.MessageType.ERROR, key: headItem.Id));
                            LogController.Instance.ItemDebug($"Kunde inte spara faktura till Visma för faktura {headItem.Id}", ex);
                            continue;
                        }

                        #endregion
                        #region Make updates that are not possible tgo do in one batch

                        try
                        {
                            // These flags are set in a second UpdateRecord after the invoice
                            // exists. Document_not_done takes precedence: when it is set, the
                            // printed and cancelled flags are not applied.
                            if (headItem.Document_not_done)
                            {
                                vismainvoice.Document_not_done = headItem.Document_not_done;
                                vismainvoice.UpdateRecord();
                            }
                            else if (headItem.Document_printed || headItem.Document_cancelled)
                            {
                                vismainvoice.Document_printed = headItem.Document_printed;
                                vismainvoice.Document_cancelled = headItem.Document_cancelled;
                                vismainvoice.UpdateRecord();
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failure here is logged against an invoice that has already been
                            // created, so the invoice stays in Visma without the requested flags.
                            vismaResultItems.Add(new SaveToVismaResultsModelItem(string.Format("Problem med att uppdatera fakturanr: {0} med utskriven/makulerad/ej klar, kundnr:/{1}: {2}", vismainvoice.Document_number, headItem.Customer_number, ex.Message), E.MessageType.ERROR, E.ExcelPadRegistrys.TRNSROW, E.ExcelPadAddUpdateAction.UPDATE, headItem.Id));
                            LogController.Instance.ItemDebug(string.Format("Problem med att uppdatera fakturanr: {0} med utskriven/makulerad/ej klar, kundnr: {1}", vismainvoice.Document_number, headItem.Customer_number), ex);
                            continue;
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Catches failures outside the save steps, such as errors while filling
                        // the head or rows. The message and key use Guid.Empty instead of the
                        // group's own Id.
                        vismaResultItems.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera " + Guid.Empty.ToString() + "/N/A: " + ex.Message
                                   , E.MessageType.ERROR, E.ExcelPadRegistrys.TRNSHEAD, E.ExcelPadAddUpdateAction.NEW, Guid.Empty.ToString()));
                        LogController.Instance.ItemDebug($"Kunde inte spara faktura till Visma för faktura {Guid.Empty.ToString()}", ex);
                    }
                }
            }

            return vismaResultItems.ToArray();
        }

        /// <summary>
        /// Copies head fields from one line onto the invoice and sets its type. The result is the
        /// OR of each SetValue result. An explicit InvoiceType always wins. Otherwise, with
        /// checkAmountForCredit on, a sum that is negative after rounding to 2 decimals makes the
        /// invoice a credit, "K". Example: a sum of -0.004 rounds to 0 and stays unchanged, while
        /// -5 becomes "K".
        /// </summary>
        internal static bool SetHeadFieldValues(InvoiceModel item, Invoice vismainvoice, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l, bool checkAmountForCredit, double sum)
        {
            var statusOK = false;
            statusOK = statusOK | rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Customer_number), l);

            if (!string.IsNullOrWhiteSpace(item.InvoiceType))
            {
                vismainvoice.Type_of_invoice = item.InvoiceType;
            }
            else if (checkAmountForCredit && (Math.Round(sum, 2) < 0))
            {
                vismainvoice.Type_of_invoice = "K";
                LogController.Log.Warn("Vände faktura till kredit: " + item.Customer_number + " / " + item.Id);
            }

            // The non-short-circuit | operator makes every SetValue call run even after one has
            // returned true, so all head fields are copied.
            return statusOK |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.InvoiceDate), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Customer_order_number), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Customer_reference_name), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Our_reference_name), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.DeliveryDate), l, nameof(InvoiceModel.Head_DeliveryDate)) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Profit_centre), l) |

                rflh.SetValue(item, vismainvoice, nameof(Invoice.DeliveryDate), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Document_not_done), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Order_delivered), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Order_delivery_note_printed), l) |

                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Mailing_address1), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Mailing_address2), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Zipcode), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.City), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Country), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Code_of_country), l) |

                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_name), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_mailing_address1), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_mailing_address2), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_zipcode), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_city), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_country), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_code_of_country), l) |

                rflh.SetValue(item, vismainvoice, nameof(Invoice.Customer_reference_number), l, nameof(InvoiceModel.CustomerReferenceNumber)) |

                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.District_code), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Seller_code), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Currency_code), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Language_code), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.Currency_rate), l, nameof(InvoiceModel.Currency_rates)) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Currency_unit), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Reminder), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Demand_fee), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Export), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Including_vat), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Do_not_create_backorder), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.List_of_price_code), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Invoice_discount), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Code_of_discount), l) |

                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Code_of_terms_of_payment), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Code_of_terms_of_delivery), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Code_of_way_of_delivery), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.Text1), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.Text2), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.Text3), l, nameof(InvoiceModel.tex3)) |

                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Cargo_amount), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Dispatch_fee), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Customer_invoice_vat_number), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Eu_account_for_quarterly), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Eu_third_part_trade), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Extra_document_printed), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Local_remark), l) |
                rflh.SetValue(item, vismainvoice, nameof(Invoice.Eanloc), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Delivery_eanloc), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Dispatcher), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Ocr_number), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Contractnr), l) |
                rflh.SetValue(item, vismainvoice, nameof(InvoiceModel.Electronic_reference), l);
        }

        /// <summary>
        /// Fills vismaRows[offset] from one line, then writes one extra text row per non-blank
        /// EText1 to EText5. Offset ends up advanced by one plus the number of those texts.
        /// Example: a line with EText1 and EText3 starting at offset 0 fills rows 0 to 2 and leaves
        /// offset at 3.
        /// </summary>
        internal static bool SetRowFieldValues(InvoiceModel item, InvoiceRow[] vismaRows, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l, ref int offset, bool roundToMaxDecimals, int numDecimals)
        {
            var statusOK = false;

            var vrow = vismaRows[offset];

            // Treated as an article row only when an article number is present and the row type is
            // not "T". Everything else goes through the text-row branch.
            if (!string.IsNullOrWhiteSpace(item.Article_number) && item.Type_of_row != "T")
            {
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Article_number), l);
                if (item.Price_each_current_currency.HasValue)
                {
                    double price = item.Price_each_current_currency.Value;
                    if (roundToMaxDecimals)
                    {
                        int[] bits = decimal.GetBits((decimal)price);
                        // Byte 2 of the fourth element returned by decimal.GetBits is the
                        // decimal's scale, that is, its count of decimal digits. Example: 12.3456
                        // has a scale of 4, which is above a limit of 2, so it is rounded to
                        // 12.35.
                        int prices = BitConverter.GetBytes(bits[3])[2];
                        if (prices > numDecimals)
                        {
                            price = Math.Round(price, numDecimals);
                            // The rounded price is written back into the caller's line, so the
                            // SetValue call below reads it and the change also stays on the input
                            // model.
                            item.Price_each_current_currency = price;
                            l.Add(new SaveToVismaResultsModelItem($"Antal decimaler från fil: {prices}. Max antal tillåtna: {numDecimals}. " +
                                                                  $"Avrundar för artikel: {item.Article_number}, egenskap á" +
                                                                  $"pris", E.MessageType.WARNING, E.ExcelPadRegistrys.TRNSROW, item.Id, item.Price_each_current_currency));
                        }
                    }

                    statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Price_each_current_currency), l);
                }

                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Text), l);

                // A set Quantity overrides both Quantity1 and Quantity2 on the line before they
                // are copied.
                if (item.Quantity.HasValue) { item.Quantity1 = item.Quantity; item.Quantity2 = item.Quantity; }
                // The flag passed to SetValue is false only when Quantity1 holds exactly 0. A null
                // or non-zero Quantity1 passes true.
                var q1SkipEmptyZero = item.Quantity1.HasValue && item.Quantity1.Value == 0;
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Quantity1), l, !q1SkipEmptyZero);
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Quantity2), l);
                
            }
            else
            {
                //it is a text row
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Type_of_row), l);
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Text), l);
                // Lines without an article number, or typed "T", carry only the row type, the text
                // and a direct amount, with no price or quantity.
                statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Amount_current_currency), l);
            }
            // Account, profit centre, project, delivery date, discount, discount flag and VAT code
            // are set for both row kinds, mostly from the line's Row-prefixed properties.
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceRow.Account_number), l, nameof(InvoiceModel.RowAccount));
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Profit_centre), l, nameof(InvoiceModel.RowProfitCentre));
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Project), l, nameof(InvoiceModel.RowProject));
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceRow.Date2), l, nameof(InvoiceModel.RowDeliveryDate));
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceRow.Discount), l, nameof(InvoiceModel.RowDiscount));

            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceRow.Amount_discount_flag), l, nameof(InvoiceModel.RowDiscountFlag));
            statusOK |= rflh.SetValue(item, vrow, nameof(InvoiceModel.Vat_code), l);
            
            // Advances past the main row before any extra text rows, so they land directly after
            // it in the order EText1 to EText5.
            offset++;

            if (!string.IsNullOrWhiteSpace(item.EText1))
            {
                // Each non-blank extra text marks the result as true and fills the next row as a
                // text row of type "T". Its index relies on Save having counted that text when it
                // allocated rows.
                statusOK = true;
                vrow = vismaRows[offset];
                vrow.Type_of_row = "T";
                vrow.Text = item.EText1;
                offset++;
            }

            if (!string.IsNullOrWhiteSpace(item.EText2))
            {
                statusOK = true;
                vrow = vismaRows[offset];
                vrow.Type_of_row = "T";
                vrow.Text = item.EText2;
                offset++;

            }

            if (!string.IsNullOrWhiteSpace(item.EText3))
            {
                statusOK = true;
                vrow = vismaRows[offset];
                vrow.Type_of_row = "T";
                vrow.Text = item.EText3;
                offset++;

            }

            if (!string.IsNullOrWhiteSpace(item.EText4))
            {
                statusOK = true;
                vrow = vismaRows[offset];
                vrow.Type_of_row = "T";
                vrow.Text = item.EText4;
                offset++; 
            }

            if (!string.IsNullOrWhiteSpace(item.EText5))
            {
                statusOK = true;
                vrow = vismaRows[offset];
                vrow.Type_of_row = "T";
                vrow.Text = item.EText5;
                offset++;

            }

            return statusOK;
        }
        /// <summary>
        /// Appends one line to Invoices, which IsOrder then includes in its check.
        /// </summary>
        internal void Add(InvoiceModel arow)
        {
            Invoices.Add(arow);
        }

        #endregion
    }
}
