/*
 * Imports spreadsheet invoice lines into Visma Administration as orders. Save first checks that
 * every article number exists, then groups the lines, by Id or by customer number depending on a
 * setting, and turns each group into one order. The order's head comes from the group's first
 * line, and each line becomes one order row plus one text row for each extra text. A single Order
 * instance is reused for every group. Each outcome is added to one result list, which is returned:
 * skips, failures, rounding warnings, checksums and created order numbers.
 */
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Validators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class OrdersModel
    {
        public List<InvoiceModel> Invoices { get; set; } = new List<InvoiceModel>();

        public OrdersModel()
        {
        }

        public static SaveToVismaResultsModelItem[] Save(InvoiceModel[] orders)
        {
            List <SaveToVismaResultsModelItem> errors = new List<SaveToVismaResultsModelItem>();
            //1. Validate all articles exists
            var (allIDentifiedOk,notIdendified)=ArticleValidator.ValidateAllArticlesExists(orders.Where(x => string.IsNullOrEmpty(x.Type_of_row) && !string.IsNullOrWhiteSpace(x.Article_number)).Select(x=>x.Article_number).ToList());
            // If any article is unknown, the import stops before any order is written, and the
            // list holds only this one validation error.
            if (!allIDentifiedOk)
            {
                errors.Add(new SaveToVismaResultsModelItem("Följande artiklnummer går ej att matcha med artiklar i Visma Administration: " + string.Join(", ", notIdendified), E.MessageType.ERROR, E.ExcelPadRegistrys.E803_InvoicesImport, E.ExcelPadAddUpdateAction.FAILED, "Validering misslyckades"));
                LogController.Instance.ItemDebug("Följande artiklnummer går ej att matcha med artiklar i Visma Administration: " + string.Join(", ", notIdendified));
                return errors.ToArray();
            } 
            if (orders == null || orders.Count()==0)
            {//Nothing to do
                return errors.ToArray();
            }
            // Settings fall back to these defaults when unset: zero-amount groups are kept, and
            // prices are rounded. Prices may carry 4 decimals when Visma's Price4Decimals is on,
            // otherwise 2.
            bool ignoreZeroInvoices = Globals.Instance.Settings.ImportInvoiceIgnoreZeroInvoices ?? false;
            bool roundToMaxDecimals = Globals.Instance.Settings.ImportInvoicesRoundToMaxDecimals??true;
            int numDecimals = VismaSettings.Instance.Price4Decimals ?? false ? 4 : 2;

            IEnumerable<IGrouping<string, InvoiceModel>> grouped=null;
            // Setting 0 gives one order per Id. CUSTOMER merges all of a customer's lines into one
            // order. Any other value throws before the loop starts and outside its try blocks, so
            // the exception leaves Save.
            switch (Globals.Instance.Settings.ImportInvoicesGroupBy??0)
            {
                case 0:
                    grouped = orders.GroupBy(w => w.Id);
                break;
                case E.InvoiceGroupBy.CUSTOMER:
                    grouped = orders.GroupBy(w => w.Customer_number);
                break;
                default:
                    throw new NotImplementedException($"ImportInvoicesGroupBy is not implemented for {Globals.Instance.Settings.ImportInvoicesGroupBy}");
            }
            LogController.Instance.ProgressStatusEvent("Skapar order");
            // The progress total is the number of groups, and each group advances it by one step,
            // even when that group is skipped or fails.
            LogController.Instance.ProgressEventBegin(grouped.Count());			


            // Both helpers are built once and reused for every group. The head helper maps
            // InvoiceModel properties onto Order, and the row helper maps them onto OrderRow.
            var HeadReflectionHelper = new SetReflectionHelper(typeof(InvoiceModel), typeof(Order));
            var RowsReflectionHelper = new SetReflectionHelper(typeof(InvoiceModel), typeof(OrderRow));

            using (Order vismaorder = new Order())
            {
                foreach (var secondItem in grouped)
                {//New AR
                    // The same Order instance is reused for every group, so it is reset before
                    // each one.
                    vismaorder.ResetStruct();
                    try
                    {                       
                        LogController.Instance.ProgressEventStep(1);
                        // The group total uses Amount_current_currency for lines without an
                        // article number. Lines with one use price times quantity, where quantity
                        // is Quantity, else Quantity1, else 0. Example: an article line of 100 × 2
                        // plus an amount line of -200 sums to 0.
                        double? AmountCurrent = secondItem.Sum(w=> string.IsNullOrWhiteSpace(w.Article_number)? w.Amount_current_currency??0: (w.Price_each_current_currency??0)* (w.Quantity??w.Quantity1??0));
                        // A total strictly between -0.01 and 0.01 counts as zero. With the setting
                        // on, the group is skipped and recorded as SKIPPED under the group key.
                        if (ignoreZeroInvoices && AmountCurrent > -0.01 && AmountCurrent < 0.01)
                        {//Else no, lets insert
                            errors.Add(new SaveToVismaResultsModelItem("Skippade " + secondItem.Key + ", nollbelopp", E.MessageType.ACTION, E.ExcelPadRegistrys.E804_OrdersImport, E.ExcelPadAddUpdateAction.SKIPPED, secondItem.Key));
                            continue;
                        };
                        //Add lines and refresh
                        int numRows = secondItem.Count() + secondItem.Where(w => !string.IsNullOrWhiteSpace(w.EText1)).Count() + secondItem.Where(w => !string.IsNullOrWhiteSpace(w.EText2)).Count() + secondItem.Where(w => !string.IsNullOrWhiteSpace(w.EText3)).Count() + secondItem.Where(w => !string.IsNullOrWhiteSpace(w.EText4)).Count() + secondItem.Where(w => !string.IsNullOrWhiteSpace(w.EText5)).Count(); ;
                        // The row count is one per line plus one per non-blank EText1 to EText5.
                        // For example, 3 lines where one line has EText1 and EText2 give 5 rows.
                        // SetRowFieldValues advances its offset by exactly these amounts, so the
                        // two counts must stay in step or row indexing runs past the array. The
                        // rows are added, then loaded, before vismaorder.rows is filled.
                        vismaorder.AddRows(numRows);
                        vismaorder.LoadRows();
                        int offsetIdx = 0;
                        // Head fields, the status flags and the Id used in messages all come from
                        // the first line of the group only.
                        var item = secondItem.First();
                        var createError = SetHeadFieldValues(item, vismaorder, HeadReflectionHelper, errors);
                        //01 Head and lines
                        foreach (var subItem in secondItem)
                        {
                            // offsetIdx is shared across the whole group. Each call writes at the
                            // current offset and moves it past the rows it used.
                            createError &= SetRowFieldValues(subItem, vismaorder.rows, RowsReflectionHelper, errors, ref offsetIdx, roundToMaxDecimals, numDecimals);
                        }
                        //02
                        try
                        {                                                        
                            // The order is inserted first, and Document_number is read only
                            // afterwards, for the log and the result entries.
                            vismaorder.AddRecord();                            
                            long docno = vismaorder.Document_number;
                            LogController.Instance.ItemInfo($"Skapade order: {docno}, kundnr: {vismaorder.Customer_number}, Exkl moms: {vismaorder.Excluding_of_vat}");

                            secondItem.ToList().ForEach(w =>
                            {
                                // One CHECKSUM entry is added per spreadsheet line. It is keyed by
                                // ExcelRowNo, or "-1" when that is missing, and carries the new
                                // order number and the order's amount excluding VAT.
                                errors.Add(new SaveToVismaResultsModelItem("", E.MessageType.CHECKSUM, E.ExcelPadRegistrys.E804_OrdersImport, w.ExcelRowNo.GetValueOrDefault(-1).ToString(), new InvoiceResultItem() { ExcelRowNo=w.ExcelRowNo, ResultKey= docno.ToString(), CheckSum = vismaorder.Excluding_of_vat }) { Action = E.ExcelPadAddUpdateAction.HINT_MISSING_VALIDATION_DATA });
                            });

                            errors.Add(new SaveToVismaResultsModelItem($"Skapade order: {docno}", E.MessageType.ACTION, E.ExcelPadRegistrys.E804_OrdersImport, E.ExcelPadAddUpdateAction.ADD, docno.ToString()));

                            //Add the order no under the key-headers, used for maintenance
                            errors.Where(x => x.Key == item.Id).ToList().ForEach(x =>
                            {
                                // Entries already added under the first line's Id, such as
                                // rounding warnings, are re-keyed to the new order number. Entries
                                // keyed by other Ids in a customer group keep their keys.
                                x.Key = docno.ToString();
                            });

                        }
                        catch (Exception ex)
                        {
                            errors.Add(new SaveToVismaResultsModelItem("Problem med att skapa/uppdatera " + item.Id + "/" + item.Customer_number + ": " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.E804_OrdersImport, E.ExcelPadAddUpdateAction.FAILED, item.Id));
                            LogController.Instance.ItemDebug("Kunde inte spara order till Visma för order " + item.Id, ex);
                            // If the insert fails, there is no order, so the status update below
                            // is skipped for this group.
                            continue;
                        }

                        try
                        {
                            // Only one status branch applies, in this priority: cancelled, then
                            // not done, then printed/delivered. Each branch updates the order that
                            // was just inserted.
                            if (item.Document_cancelled)
                            {
                                vismaorder.Document_cancelled=item.Document_cancelled;
                                vismaorder.UpdateRecord();
                            }
                            else if (item.Document_not_done)
                            {
                                vismaorder.Document_not_done = item.Document_not_done;
                                vismaorder.UpdateRecord();
                            }
                            else if (item.Order_delivered || item.Document_printed)
                            {
                                vismaorder.Document_printed = item.Document_printed;
                                vismaorder.Order_delivered = item.Order_delivered;
                                vismaorder.UpdateRecord();
                            }
                        }
                        catch (Exception ex)
                        {
                            errors.Add(new SaveToVismaResultsModelItem($"Problem med att uppdatera order med utskriven / levererad / makulerad för: {vismaorder.Document_number}/{item.Customer_number}: {ex.Message}", E.MessageType.ERROR, E.ExcelPadRegistrys.E804_OrdersImport, E.ExcelPadAddUpdateAction.FAILED, item.Id));
                            LogController.Instance.ItemDebug($"Problem med att uppdatera order med utskriven / levererad /makulerad för:  {item.Id}", ex);
                            continue;
                        }

                    }
                    catch (Exception ex)
                    {
                        // This catches failures outside the inner try blocks, such as setting head
                        // or row values. The group has no known Id here, so the message and key
                        // use an empty Guid.
                        errors.Add(new SaveToVismaResultsModelItem("Problem med att skapa/uppdatera " + System.Guid.Empty + "/N/A: " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.E804_OrdersImport, E.ExcelPadAddUpdateAction.FAILED, System.Guid.Empty.ToString()));
                        LogController.Instance.ItemDebug("Kunde inte spara order till Visma för order " + System.Guid.Empty, ex);
                    }
                }
            }


            // The returned array mixes errors, warnings, skips, checksums and success entries.
            // Callers distinguish them by MessageType and Action.
            return errors.ToArray();

        }

        /// <summary>
        /// Appends one line to Invoices. The static Save works on the array it is given and does
        /// not read this list.
        /// </summary>
        internal void Add(InvoiceModel arow)
        {
            Invoices.Add(arow);
        }

        #region Private methods
        /// <summary>
        /// Copies the order head field by field from one spreadsheet line. Where the source
        /// property name differs, it is passed as the last argument, for example Currency_rates to
        /// Currency_rate and tex3 to Text3. Messages from the helper go into l. The result is true
        /// if any SetValue call returned true.
        /// </summary>
        internal static bool SetHeadFieldValues(InvoiceModel item, Order vismaOrder, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l)
        {
            bool ret = false;

            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Customer_number), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.OrderDate), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Customer_order_number), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Customer_reference_name), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Our_reference_name), l);

            // DeliveryDate comes from the Head_DeliveryDate column; the row model has no
            // DeliveryDate, so the second call sets nothing.
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.DeliveryDate), l, "Head_DeliveryDate");
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Profit_centre), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.DeliveryDate), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Order_pick_printed), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Order_delivery_note_printed), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Mailing_address1), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Mailing_address2), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Zipcode), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.City), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Country), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Code_of_country), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_name), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_mailing_address1), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_mailing_address2), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_zipcode), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_city), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_country), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_code_of_country), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Customer_reference_number), l, nameof(InvoiceModel.CustomerReferenceNumber));
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.District_code), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Seller_code), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Currency_code), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Language_code), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Currency_rate), l, nameof(InvoiceModel.Currency_rates));
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Currency_unit), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Reminder), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Demand_fee), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Export), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Including_vat), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Do_not_create_backorder), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.List_of_price_code), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Invoice_discount), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Code_of_discount), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Code_of_terms_of_payment), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Code_of_terms_of_delivery), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Code_of_way_of_delivery), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Text1), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Text2), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Text3), l, nameof(InvoiceModel.tex3));
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Cargo_amount), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Dispatch_fee), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Customer_invoice_vat_number), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Eu_account_for_quarterly), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Eu_third_part_trade), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Extra_document_printed), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Local_remark), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Eanloc), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Delivery_eanloc), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Dispatcher), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Ocr_number), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Contractnr), l);
            ret |= rflh.SetValue(item, vismaOrder, nameof(vismaOrder.Electronic_reference), l);


            return ret;
        }

        /// <summary>
        /// Fills the row at vismaRows[offset], then one text row for each non-blank EText1 to
        /// EText5, moving offset past each row it writes. A line with a non-blank article number
        /// and a Type_of_row other than "T" becomes an article row. Any other line becomes a text
        /// or amount row that copies Type_of_row, Text and Amount_current_currency. The result is
        /// true if any SetValue call returned true or a text row was written.
        /// </summary>
        internal static bool SetRowFieldValues(InvoiceModel item, OrderRow[] vismaRows, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l, ref int offset, bool roundToMaxDecimals, int numDecimals)
        {
            bool ret = false;
            var vRow = vismaRows[offset];
            if (!string.IsNullOrWhiteSpace(item.Article_number) && item.Type_of_row!="T")
            {//Normal row, not an note row
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Article_number), l);
                if (item.Price_each_current_currency.HasValue)
                {
                    double dbl = item.Price_each_current_currency.Value;
                    if (roundToMaxDecimals)
                    {//Round to max X decimals
                        // The scale sits in byte 2 of the fourth element of decimal.GetBits, which
                        // is the flags word. Example: 12.3456 has scale 4, so with 2 allowed
                        // decimals it becomes 12.35.
                        int decimalCount = BitConverter.GetBytes(decimal.GetBits((decimal)dbl)[3])[2];
                        if (decimalCount > numDecimals)
                        {
                            dbl = Math.Round(dbl, numDecimals);
                            // The rounded price is written back to the line so that the reflected
                            // copy below uses it, and a warning records the change under the
                            // line's Id.
                            item.Price_each_current_currency = dbl;
                            l.Add(new SaveToVismaResultsModelItem($"Antal decimaler från fil: {decimalCount}. Max antal tillåtna: {numDecimals}. " + "Avrundar för artikel: " + item.Article_number + ", egenskap ápris", E.MessageType.WARNING, E.ExcelPadRegistrys.E804_OrdersImport, item.Id, item.Price_each_current_currency));
                        }
                    }

                    ret |= rflh.SetValue(item, vRow, nameof(vRow.Price_each_current_currency), l);
                }
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Text), l);
                if (item.Quantity.HasValue)
                {
                    // When Quantity is given, it overrides both Quantity1 and Quantity2.
                    item.Quantity1=(item.Quantity);
                    item.Quantity2=(item.Quantity);
                }

                // The last argument is false only when Quantity1 has a value of exactly 0.
                // Quantity2 is set without that argument.
                var ign = item.Quantity1.HasValue && item.Quantity1.Value == 0;
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Quantity1), l, !ign);
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Quantity2), l);
            }
            else
            {
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Type_of_row), l);

                ret |= rflh.SetValue(item, vRow, nameof(vRow.Text), l);
                ret |= rflh.SetValue(item, vRow, nameof(vRow.Amount_current_currency), l);
            }
            // Row-level values come from the Row-prefixed columns. That way one line can feed a
            // head Profit_centre and a different row profit centre from the same InvoiceModel.
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Account_number), l, "RowAccount");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Profit_centre), l, "RowProfitCentre");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Project), l, "RowProject");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Date2), l, "RowDeliveryDate");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Discount), l, "RowDiscount");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Amount_discount_flag), l, "RowDiscountFlag");
            ret |= rflh.SetValue(item, vRow, nameof(vRow.Vat_code), l);
            offset++;
            //Note row 1
            if (!string.IsNullOrWhiteSpace(item.EText1))
            {
                // Each text row is set directly rather than through the helper, so ret is forced
                // to true.
                ret = true;
                vRow = vismaRows[offset];
                // "T" marks a text row, the same marker that routes a line into the text branch
                // above.
                vRow.Type_of_row = "T";
                vRow.Text = item.EText1;
                offset++;
            }
            //Note row 2
            if (!string.IsNullOrWhiteSpace(item.EText2))
            {
                ret = true;
                vRow = vismaRows[offset];
                vRow.Type_of_row = "T";
                vRow.Text = item.EText2;
                offset++;
            }
            //Note row 3
            if (!string.IsNullOrWhiteSpace(item.EText3))
            {
                ret = true;
                vRow = vismaRows[offset];
                vRow.Type_of_row = "T";
                vRow.Text = item.EText3;
                offset++;
            }
            //Note row 4
            if (!string.IsNullOrWhiteSpace(item.EText4))
            {
                ret = true;
                vRow = vismaRows[offset];
                vRow.Type_of_row = "T";
                vRow.Text = item.EText4;
                offset++;
            }
            //Note row 5
            if (!string.IsNullOrWhiteSpace(item.EText5))
            {
                ret = true;
                vRow = vismaRows[offset];
                vRow.Type_of_row = "T";
                vRow.Text = item.EText5;
                offset++;
            }
            return ret;
        }
        #endregion
    }
}
