/*
 * Maps one customer in table kund, keyed by the string kundnr, which is also the column through
 * which contacts, customer articles, invoices and orders carry their customer number. Each
 * property with an AdkField attribute names its column; yes/no settings are bool, print choices
 * and copy counts are int and money amounts are double. The record holds postal and delivery
 * addresses side by side, default sales terms, EDI settings and per-document print and copy
 * settings, plus stored figures such as claim and turnover.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of customers (table kund).</summary>
    public class Customer : AdkRecord
    {
        public Customer() : base("kund") { }

        protected override string KeyColumn => "kundnr";

        /// <summary>
        /// Number is the key column named by KeyColumn; as a string it keeps the value exactly as
        /// text, including any leading zeros or letters.
        /// </summary>
        [AdkField("kundnr")] public string Number { get; set; }
        [AdkField("namn")] public string Name { get; set; }
        [AdkField("orgnr")] public string OrgNumber { get; set; }
        /// <summary>
        /// These postal address parts have a parallel lev-prefixed delivery set below; the two sets
        /// are independent and nothing here copies one into the other.
        /// </summary>
        [AdkField("adress1")] public string Mailingadress1 { get; set; }
        [AdkField("adress2")] public string Mailingadress2 { get; set; }
        [AdkField("besoksadr")] public string Visitingadress { get; set; }
        [AdkField("postnr")] public string Zipcode { get; set; }
        [AdkField("ort")] public string City { get; set; }
        /// <summary>
        /// Country and CodeOfCountry come from separate columns, land and landkod, and nothing in
        /// this class keeps them in step.
        /// </summary>
        [AdkField("land")] public string Country { get; set; }
        [AdkField("landkod")] public string CodeOfCountry { get; set; }
        public string EANLoc { get; set; }
        [AdkField("levnamn")] public string DeliveryName { get; set; }
        [AdkField("levadress1")] public string DeliveryMailingadress1 { get; set; }
        [AdkField("levadress2")] public string DeliveryMailingadress2 { get; set; }
        [AdkField("levbesoksadr")] public string DeliveryVisitingadress { get; set; }
        [AdkField("levpostnr")] public string DeliveryZipcode { get; set; }
        [AdkField("levort")] public string DeliveryCity { get; set; }
        [AdkField("levland")] public string DeliveryCountry { get; set; }
        [AdkField("levlandkod")] public string DeliveryCodeOfCountry { get; set; }
        [AdkField("leveanloc")] public string DeliveryEanLoc { get; set; }
        [AdkField("levtelefon")] public string Delivery_phone { get; set; }
        [AdkField("levtelefon2")] public string Delivery_phone2 { get; set; }
        [AdkField("levtelefon3")] public string Delivery_phone3 { get; set; }
        [AdkField("levfax")] public string Delivery_fax { get; set; }
        [AdkField("momsnr")] public string VATnr { get; set; }
        [AdkField("telefon")] public string Phone1 { get; set; }
        [AdkField("telefon2")] public string Phone2 { get; set; }
        [AdkField("telefon3")] public string Phone3 { get; set; }
        public string Fax { get; set; }
        [AdkField("mobil")] public string Mobile_phone { get; set; }
        [AdkField("kortnamn")] public string Shortname { get; set; }
        [AdkField("erref")] public string Referens { get; set; }
        [AdkField("epost")] public string Email { get; set; }
        [AdkField("kategori")] public string Category { get; set; }
        [AdkField("distrikt")] public string District { get; set; }
        [AdkField("saljare")] public string Salesman { get; set; }
        /// <summary>
        /// Dispatch_fee, Cargo_fee and Reminder are bool switches here, whereas a sales document
        /// maps expavgift as a double amount.
        /// </summary>
        [AdkField("expavgift")] public bool Dispatch_fee { get; set; }
        [AdkField("fraktavgift")] public bool Cargo_fee { get; set; }
        [AdkField("paminnelse")] public bool Reminder { get; set; }
        [AdkField("anteckn")] public string Notes { get; set; }
        [AdkField("sortbegr")] public string Sortorder { get; set; }
        [AdkField("anm1")] public string Remark1 { get; set; }
        [AdkField("anm2")] public string Remark2 { get; set; }
        [AdkField("sprakkod")] public string LanguageCode { get; set; }
        /// <summary>
        /// Inactive and IsActive read two separate columns, inaktiv and aktiv; setting one does not
        /// change the other.
        /// </summary>
        [AdkField("inaktiv")] public bool Inactive { get; set; }
        [AdkField("aktiv")] public bool IsActive { get; set; }
        [AdkField("byggtjanst")] public bool BuildService { get; set; }
        [AdkField("webbkund")] public bool Wscustomer { get; set; }
        public bool Edi_Order { get; set; }
        /// <summary>
        /// Edi_Invoice and Edi_Creditinvoice are bool, while the edi_utskr_ print options below are
        /// strings rather than the int print options further down.
        /// </summary>
        [AdkField("edi_fakt")] public bool Edi_Invoice { get; set; }
        [AdkField("edi_kred")] public bool Edi_Creditinvoice { get; set; }
        [AdkField("edi_utskr_ord")] public string Edi_PrintOption_Order { get; set; }
        [AdkField("edi_utskr_fkt")] public string Edi_PrintOption_Invoice { get; set; }
        [AdkField("edi_utskr_kred")] public string Edi_PrintOption_Creditinvoice { get; set; }
        [AdkField("edi_mott_orgnr")] public string Edi_Receiver_id_Orgno { get; set; }
        [AdkField("edi_mott_ean")] public string Edi_Receiver_id_Ean { get; set; }
        [AdkField("edi_mott_ovr")] public string Edi_Receiver_id_Other_id { get; set; }
        [AdkField("rekl_epost")] public bool Accept_commercial_email { get; set; }
        [AdkField("rekl_sms")] public bool Accept_commercial_sms { get; set; }
        [AdkField("ej_orgnrkontroll")] public bool Ignore_orgno_check { get; set; }
        public string Sign { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        /// <summary>
        /// Seven _typ/_id string pairs, for Off, Ord, Flj, XOrd, Fkt, XFkt and Krv, have no
        /// AdkField attribute, unlike the columns around them.
        /// </summary>
        public string RefOff_typ { get; set; }
        public string RefOff_id { get; set; }
        public string RefOrd_typ { get; set; }
        public string RefOrd_id { get; set; }
        public string RefFlj_typ { get; set; }
        public string RefFlj_id { get; set; }
        public string RefXOrd_typ { get; set; }
        public string RefXOrd_id { get; set; }
        public string RefFkt_typ { get; set; }
        public string RefFkt_id { get; set; }
        public string RefXFkt_typ { get; set; }
        public string RefXFkt_id { get; set; }
        public string RefKrv_typ { get; set; }
        public string RefKrv_id { get; set; }
        [AdkField("lev_id")] public int Delivery_id { get; set; }
        /// <summary>
        /// Nine int print options, one per document kind, are followed by nine int copy counts for
        /// the same suffixes in a different order; a new document kind needs an entry in both
        /// groups.
        /// </summary>
        [AdkField("utskr_fkt")] public int PrintOption_invoice { get; set; }
        [AdkField("utskr_fkt_ex")] public int PrintOption_invoice_ex { get; set; }
        [AdkField("utskr_ord")] public int PrintOption_order { get; set; }
        [AdkField("utskr_ord_ex")] public int PrintOption_order_ex { get; set; }
        [AdkField("utskr_fsedel")] public int PrintOption_deliverynote { get; set; }
        [AdkField("utskr_off")] public int PrintOption_offer { get; set; }
        [AdkField("utskr_kred")] public int PrintOption_creditnote { get; set; }
        [AdkField("utskr_rfkt")] public int PrintOption_interestinvoice { get; set; }
        [AdkField("utskr_kontant")] public int PrintOption_cash_invoice { get; set; }
        [AdkField("kopior_fkt")] public int Copy_invoice { get; set; }
        [AdkField("kopior_fkt_ex")] public int Copy_invoice_ex { get; set; }
        [AdkField("kopior_kred")] public int Copy_creditinvoice { get; set; }
        [AdkField("kopior_rfkt")] public int Copy_interestinvoice { get; set; }
        [AdkField("kopior_ord")] public int Copy_order { get; set; }
        [AdkField("kopior_ord_ex")] public int Copy_order_ex { get; set; }
        [AdkField("kopior_fsedel")] public int Copy_deliverynote { get; set; }
        [AdkField("kopior_off")] public int Copy_offer { get; set; }
        [AdkField("kopior_kontant")] public int Copy_cash_invoice { get; set; }
        [AdkField("elektref")] public string Electronic_reference { get; set; }
        [AdkField("tjanstelev")] public string Service_provider { get; set; }
        public string Ai_id { get; set; }
        /// <summary>
        /// Currency holds valutakod, the same column name used by PriceList.Currency and by the
        /// sales-document currency code.
        /// </summary>
        [AdkField("valutakod")] public string Currency { get; set; }
        [AdkField("kreditgrans")] public double Credit_Limit { get; set; }
        /// <summary>
        /// KreditLimt has no setter and no attribute; it returns Credit_Limit, so both names always
        /// read the same value and only Credit_Limit can be changed.
        /// </summary>
        public double KreditLimt => Credit_Limit;
        [AdkField("speditor")] public string Dispatcher { get; set; }
        [AdkField("levsatt")] public string DeliveryWay { get; set; }
        [AdkField("levvillk")] public string TermsOfDelivery { get; set; }
        [AdkField("betvillk")] public string TermsOfPayment { get; set; }
        /// <summary>
        /// Discount_agreement, PriceList and the terms codes are plain strings; rabavt and prisl
        /// match the table name of DiscountAgreement and the price-list column, but no lookup
        /// happens here.
        /// </summary>
        [AdkField("rabavt")] public string Discount_agreement { get; set; }
        [AdkField("prisl")] public string PriceList { get; set; }
        /// <summary>
        /// Invoice_discount is a double from fktrabatt, the same column DiscountAgreement and sales
        /// documents use.
        /// </summary>
        [AdkField("fktrabatt")] public double Invoice_discount { get; set; }
        [AdkField("bankgiro")] public string BGiro { get; set; }
        [AdkField("plusgiro")] public string PGiro { get; set; }
        [AdkField("kravavgift")] public bool Demand_fee { get; set; }
        [AdkField("rantefakt")] public bool Interest_invoice { get; set; }
        [AdkField("restorder")] public bool Note_of_outstanding_orders { get; set; }
        public bool Export { get; set; }
        [AdkField("samlingsfakt")] public bool Summary_invoice { get; set; }
        [AdkField("eukund")] public bool Eu_customer { get; set; }
        [AdkField("dokument")] public string Document_path { get; set; }
        [AdkField("adress_bokf")] public bool Address_to_booking { get; set; }
        [AdkField("husavdrag_fastighet")] public string Tax_reduction_description_of_property { get; set; }
        [AdkField("husavdrag_brforgnr")] public string Tax_reduction_housing_cooperative_identity_number { get; set; }
        /// <summary>
        /// LastInvoice keeps senfktdat as a string, not a DateTime, so any date parsing or
        /// comparison is up to the caller.
        /// </summary>
        [AdkField("senfktdat")] public string LastInvoice { get; set; }
        /// <summary>
        /// Customer_claim and the two accumulated-turnover figures are doubles read from fordran,
        /// ackoms_i_ar and ackoms_fg_ar; this class only holds them and computes nothing.
        /// </summary>
        [AdkField("fordran")] public double Customer_claim { get; set; }
        [AdkField("ackoms_i_ar")] public double AccumulatedTurnoverThisYear { get; set; }
        [AdkField("ackoms_fg_ar")] public double AccumulatedTurnoverLastYear { get; set; }
        public string Timestamp { get; set; }
    }
}
