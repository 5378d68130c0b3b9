/*
 * Gathers the head columns that invoices and orders share, and the row columns their rows share,
 * so Invoice and Order add only a date and a few fields of their own. SalesDocument<TRow> ties a
 * head type to its row type: Invoice uses InvoiceRow and Order uses OrderRow, each passing its own
 * table name up through the protected constructors.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>What invoices and orders have in common in the head and on the rows.</summary>
    public abstract class SalesDocument<TRow> : AdkDocument<TRow> where TRow : SalesDocumentRow, new()
    {
        /// <summary>
        /// The new() constraint on TRow lets generic code in the base create rows with new TRow(),
        /// which InvoiceRow and OrderRow allow through their public parameterless constructors.
        /// </summary>
        protected SalesDocument(string table) : base(table) { }

        /// <summary>
        /// Customer_number uses kundnr, the key column of Customer; the head stores it as a string
        /// and nothing here checks it against that register.
        /// </summary>
        [AdkField("kundnr")] public string Customer_number { get; set; }
        /// <summary>
        /// DeliveryDate maps levdat, the same column name as each row's Date2.
        /// </summary>
        [AdkField("levdat")] public DateTime DeliveryDate { get; set; }
        [AdkField("erorder")] public string Customer_order_number { get; set; }
        [AdkField("erref")] public string Customer_reference_name { get; set; }
        [AdkField("erref_nr")] public string Customer_reference_number { get; set; }
        [AdkField("vref")] public string Our_reference_name { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        /// <summary>
        /// The five status flags below are plain bools read and written independently; because they
        /// sit on the shared base, order-named flags exist on invoices too.
        /// </summary>
        [AdkField("ej_klar")] public bool Document_not_done { get; set; }
        [AdkField("utskriven")] public bool Document_printed { get; set; }
        [AdkField("makulerad")] public bool Document_cancelled { get; set; }
        [AdkField("levererad")] public bool Order_delivered { get; set; }
        [AdkField("fsedel_utskr")] public bool Order_delivery_note_printed { get; set; }
        [AdkField("adress1")] public string Mailing_address1 { get; set; }
        [AdkField("adress2")] public string Mailing_address2 { get; set; }
        [AdkField("postnr")] public string Zipcode { get; set; }
        [AdkField("ort")] public string City { get; set; }
        [AdkField("land")] public string Country { get; set; }
        [AdkField("landkod")] public string Code_of_country { get; set; }
        [AdkField("levnamn")] public string Delivery_name { get; set; }
        [AdkField("levadress1")] public string Delivery_mailing_address1 { get; set; }
        [AdkField("levadress2")] public string Delivery_mailing_address2 { get; set; }
        [AdkField("levpostnr")] public string Delivery_zipcode { get; set; }
        [AdkField("levort")] public string Delivery_city { get; set; }
        [AdkField("levland")] public string Delivery_country { get; set; }
        [AdkField("levlandkod")] public string Delivery_code_of_country { get; set; }
        [AdkField("distrikt")] public string District_code { get; set; }
        [AdkField("saljare")] public string Seller_code { get; set; }
        [AdkField("valutakod")] public string Currency_code { get; set; }
        [AdkField("sprakkod")] public string Language_code { get; set; }
        [AdkField("valutakurs")] public double Currency_rate { get; set; }
        [AdkField("valutaenhet")] public int Currency_unit { get; set; }
        [AdkField("paminnelse")] public bool Reminder { get; set; }
        [AdkField("kravavgift")] public bool Demand_fee { get; set; }
        public bool Export { get; set; }
        [AdkField("inklmoms")] public bool Including_vat { get; set; }
        [AdkField("ej_restorder")] public bool Do_not_create_backorder { get; set; }
        [AdkField("prisl")] public string List_of_price_code { get; set; }
        /// <summary>
        /// Invoice_discount and Code_of_discount hold the head discount columns fktrabatt and
        /// rabkod; row discounts are kept on each SalesDocumentRow.
        /// </summary>
        [AdkField("fktrabatt")] public double Invoice_discount { get; set; }
        [AdkField("rabkod")] public string Code_of_discount { get; set; }
        [AdkField("betvillk")] public string Code_of_terms_of_payment { get; set; }
        [AdkField("levvillk")] public string Code_of_terms_of_delivery { get; set; }
        [AdkField("levsatt")] public string Code_of_way_of_delivery { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        /// <summary>
        /// Cargo_amount and Dispatch_fee are double amounts here, although Customer maps expavgift
        /// as a bool switch.
        /// </summary>
        [AdkField("frakt")] public double Cargo_amount { get; set; }
        [AdkField("expavgift")] public double Dispatch_fee { get; set; }
        [AdkField("kundmomsnr")] public string Customer_invoice_vat_number { get; set; }
        [AdkField("eu_kvartal")] public bool Eu_account_for_quarterly { get; set; }
        [AdkField("eu_trepart")] public bool Eu_third_part_trade { get; set; }
        [AdkField("extra_utskr")] public bool Extra_document_printed { get; set; }
        [AdkField("lokal_anm")] public string Local_remark { get; set; }
        public string Eanloc { get; set; }
        [AdkField("leveanloc")] public string Delivery_eanloc { get; set; }
        [AdkField("speditor")] public string Dispatcher { get; set; }
        [AdkField("ocr")] public string Ocr_number { get; set; }
        [AdkField("avtalnr")] public string Contractnr { get; set; }
        [AdkField("elektref")] public string Electronic_reference { get; set; }
        [AdkField("exklmoms")] public double Excluding_of_vat { get; set; }
        public string Timestamp { get; set; }
    }

    /// <summary>
    /// Holds the row columns shared by invoice and order rows; subclasses only supply their table
    /// name.
    /// </summary>
    public abstract class SalesDocumentRow : AdkDocumentRow
    {
        protected SalesDocumentRow(string table) : base(table) { }

        [AdkField("radtyp")] public string Type_of_row { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Quantity1 and Quantity2 are two separate double quantities; Amount_current_currency is
        /// stored as read, not computed here from quantity, price and discount.
        /// </summary>
        [AdkField("antal1")] public double Quantity1 { get; set; }
        [AdkField("antal2")] public double Quantity2 { get; set; }
        [AdkField("enhet")] public string Unit { get; set; }
        [AdkField("apris")] public double Price_each_current_currency { get; set; }
        [AdkField("belopp")] public double Amount_current_currency { get; set; }
        /// <summary>
        /// Discount is a double, and Amount_discount_flag is a separate bool column, rabbelopp;
        /// this class does not combine them.
        /// </summary>
        [AdkField("rabatt")] public double Discount { get; set; }
        [AdkField("rabbelopp")] public bool Amount_discount_flag { get; set; }
        /// <summary>
        /// Vat_code is an int code read from momskod; this class does not turn it into a rate.
        /// </summary>
        [AdkField("momskod")] public int Vat_code { get; set; }
        [AdkField("konto")] public string Account_number { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        /// <summary>
        /// Date2 maps levdat, the same column name as the head's DeliveryDate, but nothing here
        /// keeps the two in step.
        /// </summary>
        [AdkField("levdat")] public DateTime Date2 { get; set; }
    }
}
