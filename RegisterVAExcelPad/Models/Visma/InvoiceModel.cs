/*
 * Defines a flat data carrier for invoice records. Every property except ExcelRowNo carries a
 * Visma attribute that ties it to one E.ExcelFields value. The attribute is written in three
 * forms: the field alone, a number then the field, or a number, the field and true. Attributes do
 * nothing on their own; they take effect only through code that reads them by reflection, so
 * adding, removing or retagging a property changes what such code sees. Fields named INVOICE_ROW_
 * sit in the same class as the other invoice fields, so one instance holds both. InvoiceResultItem
 * is a separate small record pairing a sheet row number with a checksum and a key.
 */
using RegisterVAExcelPad.Attributes;
using System;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Getters are all public, but setters differ. Id, Number, Customer_number, the three dates
    /// after InvoiceType, and everything from RowNo through OriginalRowNo have public setters. The
    /// rest, including ExcelRowNo, have internal setters, so only code in this assembly can assign
    /// them.
    /// </summary>
    public class InvoiceModel
    {
        /// <summary>
        /// Id uses the field-only form of the attribute and passes no number; RowDeliveryDate and
        /// OriginalRowNo are the only other properties here written that way.
        /// </summary>
        [Visma(E.ExcelFields.INVOICE_DOCUMENT_ID)]
        public string Id { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_DOCUMENT_NO)]
        public string Number { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_CUSTOMER_NO)]
        public string Customer_number { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_DOCUMENT_TYPE)]
        public string InvoiceType { get; internal set; }

        /// <summary>
        /// The date properties are nullable DateTime, so a missing value can stay null rather than
        /// silently becoming DateTime's default value.
        /// </summary>
        [Visma(30, E.ExcelFields.INVOICE_DOCUMENT_DATE)]
        public DateTime? InvoiceDate { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ORDER_DOCUMENT_DATE)]
        public DateTime? OrderDate { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_DOCUMENT_DUE_DATE)]
        public DateTime? InvoiceDueDate { get; set; }

        [Visma(25, E.ExcelFields.INVOICE_CUSTOMER_ORDER_NO)]
        public string Customer_order_number { get; internal set; }

        [Visma(50, E.ExcelFields.INVOICE_CUSTOMER_REFERENCE_NAME)]
        public string Customer_reference_name { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_OUR_REFERENCE_NAME)]
        public string Our_reference_name { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_DELIVERY_DATE)]
        public DateTime? Head_DeliveryDate { get; internal set; }

        /// <summary>
        /// Plain bool flags such as this read false when never assigned, so an unset flag looks the
        /// same as an explicit false. Demand_fee, Do_not_create_backorder and RowDiscountFlag are
        /// bool? instead and stay null until set.
        /// </summary>
        [Visma(25, E.ExcelFields.INVOICE_NOT_DONE)]
        public bool Document_not_done { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_PRINTED)]
        public bool Document_printed { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_CANCELLED)]
        public bool Document_cancelled { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_ORDER_DELIVERED)]
        public bool Order_delivered { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_PICKLIST_PRINTED)]
        public bool Order_pick_printed { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_DELIVERY_NOTE_PRINTED)]
        public bool Order_delivery_note_printed { get; internal set; }

        [Visma(35, E.ExcelFields.INVOICE_MAILING_ADDRESS1)]
        public string Mailing_address1 { get; internal set; }

        [Visma(35, E.ExcelFields.INVOICE_MAILING_ADDRESS2)]
        public string Mailing_address2 { get; internal set; }

        [Visma(12, E.ExcelFields.INVOICE_ZIP)]
        public string Zipcode { get; internal set; }

        [Visma(24, E.ExcelFields.INVOICE_CITY)]
        public string City { get; internal set; }

        [Visma(50, E.ExcelFields.INVOICE_COUNTRY)]
        public string Country { get; internal set; }

        [Visma(4, E.ExcelFields.INVOICE_COUNTRY_CODE)]
        public string Code_of_country { get; internal set; }

        [Visma(50, E.ExcelFields.INVOICE_DELIVERY_NAME)]
        public string Delivery_name { get; internal set; }

        [Visma(35, E.ExcelFields.INVOICE_DELIVERY_ADDRESS1)]
        public string Delivery_mailing_address1 { get; internal set; }

        [Visma(35, E.ExcelFields.INVOICE_DELIVERY_ADDRESS2)]
        public string Delivery_mailing_address2 { get; internal set; }

        [Visma(12, E.ExcelFields.INVOICE_DELIVERY_ZIP)]
        public string Delivery_zipcode { get; internal set; }

        [Visma(24, E.ExcelFields.INVOICE_DELIVERY_CITY)]
        public string Delivery_city { get; internal set; }

        [Visma(50, E.ExcelFields.INVOICE_DELIVERY_COUNTRY)]
        public string Delivery_country { get; internal set; }

        [Visma(4, E.ExcelFields.INVOICE_DELIVERY_COUNTRY_CODE)]
        public string Delivery_code_of_country { get; internal set; }

        [Visma(16, E.ExcelFields.INVOICE_YOUR_REFERENCE_NUMBER)]
        public string CustomerReferenceNumber { get; internal set; }

        [Visma(8, E.ExcelFields.INVOICE_DISTRICT_CODE)]
        public string District_code { get; internal set; }

        [Visma(10, E.ExcelFields.INVOICE_SELLER_CODE)]
        public string Seller_code { get; internal set; }

        [Visma(4, E.ExcelFields.INVOICE_CURRENCY_CODE)]
        public string Currency_code { get; internal set; }

        [Visma(4, E.ExcelFields.INVOICE_LANGUAGE_CODE)]
        public string Language_code { get; internal set; }

        /// <summary>
        /// Currency_rates is a non-nullable double, so an unset rate reads as 0 rather than null,
        /// unlike the nullable Invoice_discount, Cargo_amount and Dispatch_fee.
        /// </summary>
        [Visma(4, E.ExcelFields.INVOICE_CURRENCY_RATE)]
        public double Currency_rates { get; internal set; }

        /// <summary>
        /// Currency_unit is int?, so it stays null when no unit was given, instead of defaulting to
        /// 0 like Currency_rates.
        /// </summary>
        [Visma(9, E.ExcelFields.INVOICE_CURRENCY_UNIT)]
        public int? Currency_unit { get; internal set; }

        [Visma(9, E.ExcelFields.INVOICE_REMINDER)]
        public bool Reminder { get; internal set; }

        [Visma(9, E.ExcelFields.INVOICE_DEMAND_FEE)]
        public bool? Demand_fee { get; internal set; }

        [Visma(9, E.ExcelFields.INVOICE_EXPORT)]
        public bool Export { get; internal set; }

        [Visma(9, E.ExcelFields.INVOICE_INCLUDING_VAT)]
        public bool Including_vat { get; internal set; }

        [Visma(9, E.ExcelFields.INVOICE_DONT_BACKORDER)]
        public bool? Do_not_create_backorder { get; internal set; }

        [Visma(8, E.ExcelFields.INVOICE_PRICE_LIST)]
        public string List_of_price_code { get; internal set; }

        /// <summary>
        /// Invoice_discount is a nullable double, so null (no value) and 0 (an explicit zero
        /// discount) remain distinct.
        /// </summary>
        [Visma(8, E.ExcelFields.INVOICE_INVOICE_DISCOUNT)]
        public double? Invoice_discount { get; internal set; }

        [Visma(16, E.ExcelFields.INVOICE_DISCOUNT_CODE)]
        public string Code_of_discount { get; internal set; }

        [Visma(8, E.ExcelFields.INVOICE_PAYMENT_TERMS)]
        public string Code_of_terms_of_payment { get; internal set; }

        [Visma(8, E.ExcelFields.INVOICE_DELIVERY_TERMS)]
        public string Code_of_terms_of_delivery { get; internal set; }

        [Visma(8, E.ExcelFields.INVOICE_DELIVERY_WAY)]
        public string Code_of_way_of_delivery { get; internal set; }

        [Visma(60, E.ExcelFields.INVOICE_TEXT1)]
        public string text1 { get; internal set; }

        [Visma(60, E.ExcelFields.INVOICE_TEXT2)]
        public string text2 { get; internal set; }

        /// <summary>
        /// The property is named tex3 while its sibling properties are text1 and text2; any lookup
        /// by property name must use tex3 exactly as written.
        /// </summary>
        [Visma(60, E.ExcelFields.INVOICE_TEXT3)]
        public string tex3 { get; internal set; }

        /// <summary>
        /// Cargo_amount and Dispatch_fee are double? and stay null until assigned.
        /// </summary>
        [Visma(60, E.ExcelFields.INVOICE_CARGO)]
        public double? Cargo_amount { get; internal set; }

        [Visma(60, E.ExcelFields.INVOICE_DISPATCH_FEE)]
        public double? Dispatch_fee { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_CUSTOMER_VATNO)]
        public string Customer_invoice_vat_number { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_EU_PERIODICAL)]
        public bool Eu_account_for_quarterly { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_EU_TRADE)]
        public bool Eu_third_part_trade { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_EXTRA_DOC_PRINTED)]
        public bool Extra_document_printed { get; internal set; }

        [Visma(120, E.ExcelFields.INVOICE_LOCAL_REMARK)]
        public string Local_remark { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_EAN_LOC)]
        public string EANLoc { get; internal set; }

        [Visma(20, E.ExcelFields.INVOICE_DELIVERY_EAN_LOC)]
        public string Delivery_eanloc { get; internal set; }

        [Visma(7, E.ExcelFields.INVOICE_DISPATCHER)]
        public string Dispatcher { get; internal set; }

        [Visma(25, E.ExcelFields.INVOICE_OCR)]
        public string Ocr_number { get; internal set; }

        [Visma(15, E.ExcelFields.INVOICE_CONTRACT_NUMBER)]
        public string Contractnr { get; internal set; }

        [Visma(35, E.ExcelFields.INVOICE_ELECTRONIC_REFERENCE)]
        public string Electronic_reference { get; internal set; }

        /// <summary>
        /// RowNo, Type_of_row and OriginalRowNo are the only three properties whose attribute
        /// passes true as a last argument. How that flag is used is decided by the attribute's
        /// readers, so setting it on another property changes how those readers treat that
        /// property.
        /// </summary>
        [Visma(30, E.ExcelFields.INVOICE_ROW_NO, true)]
        public int? RowNo { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_TYPE, true)]
        public string Type_of_row { get; set; }

        /// <summary>
        /// Profit_centre and Project have public setters and use the INVOICE_PROFIT_CENTRE and
        /// INVOICE_PROJECT fields. They are distinct from RowProfitCentre and RowProject further
        /// down, which use the INVOICE_ROW_ variants.
        /// </summary>
        [Visma(10, E.ExcelFields.INVOICE_PROFIT_CENTRE)]
        public string Profit_centre { get; set; }

        [Visma(10, E.ExcelFields.INVOICE_PROJECT)]
        public string Project { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_ARTICLE_NO)]
        public string Article_number { get; set; }

        /// <summary>
        /// The price, amount and three quantity properties are all double?, so each one can be left
        /// null independently of the others.
        /// </summary>
        [Visma(30, E.ExcelFields.INVOICE_ROW_PRICE_EACH)]
        public double? Price_each_current_currency { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_AMOUNT)]
        public double? Amount_current_currency { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_QUANTITY)]
        public double? Quantity { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_QUANTITY1)]
        public double? Quantity1 { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_QUANTITY2)]
        public double? Quantity2 { get; set; }

        [Visma(10, E.ExcelFields.INVOICE_ROW_PROFIT_CENTRE)]
        public string RowProfitCentre { get; set; }

        [Visma(10, E.ExcelFields.INVOICE_ROW_PROJECT)]
        public string RowProject { get; set; }

        [Visma(6, E.ExcelFields.INVOICE_ROW_ACCOUNT)]
        public string RowAccount { get; set; }

        /// <summary>
        /// RowDeliveryDate, like Id, carries only the field in its attribute and no number.
        /// </summary>
        [Visma(E.ExcelFields.INVOICE_ROW_DELIVERY_DATE)]
        public DateTime? RowDeliveryDate { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT)]
        public string Text { get; set; }

        [Visma(30, E.ExcelFields.INVOICE_ROW_DISCOUNT_AMOUNT)]
        public double? RowDiscount { get; set; }

        /// <summary>
        /// RowDiscountFlag is bool?, giving three states (true, false, unset) alongside the
        /// nullable RowDiscount amount.
        /// </summary>
        [Visma(30, E.ExcelFields.INVOICE_ROW_DISCOUNT_FLAG)]
        public bool? RowDiscountFlag { get; set; }

        [Visma(4, E.ExcelFields.INVOICE_ROW_UNIT)]
        public string Unit { get; set; }

        /// <summary>
        /// Vat_code is int?, unlike the other code properties in this class, which are strings; a
        /// non-numeric value cannot be stored here.
        /// </summary>
        [Visma(4, E.ExcelFields.INVOICE_ROW_VAT)]
        public int? Vat_code { get; set; }

        /// <summary>
        /// EText1 to EText5 map one-to-one to INVOICE_ROW_TEXT1 to INVOICE_ROW_TEXT5. Each passes
        /// the same number as the header text properties text1, text2 and tex3.
        /// </summary>
        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT1)]
        public string EText1 { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT2)]
        public string EText2 { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT3)]
        public string EText3 { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT4)]
        public string EText4 { get; set; }

        [Visma(60, E.ExcelFields.INVOICE_ROW_TEXT5)]
        public string EText5 { get; set; }

        /// <summary>
        /// OriginalRowNo combines the field-only form with the trailing true flag and passes no
        /// number, the only property written that way.
        /// </summary>
        [Visma(E.ExcelFields.INVOICE_ORIGINAL_ROWNO, true)]
        public int? OriginalRowNo { get; set; }

        /// <summary>
        /// Line number in excel sheet
        /// </summary>
        public int? ExcelRowNo { get; internal set; }
    }

    /// <summary>
    /// InvoiceResultItem has no access modifier, so it is internal and visible only inside this
    /// assembly. Its setters are internal as well, so it can only be filled from within this
    /// assembly.
    /// </summary>
    class InvoiceResultItem
    {
        /// <summary>
        /// CheckSum is a non-nullable double, so an item that was never given a checksum reads 0.
        /// </summary>
        public double CheckSum { get; internal set; }
        /// <summary>
        /// ExcelRowNo here has the same int? type and name as InvoiceModel.ExcelRowNo, which allows
        /// a result to be related to a model built from the same sheet line; it stays null when
        /// unset.
        /// </summary>
        public int? ExcelRowNo { get; internal set; }
        /// <summary>
        /// ResultKey is a string with no initializer, so it is null until assigned.
        /// </summary>
        public string ResultKey { get; internal set; }
    }
}
