/*
 * Carries customer rows between the spreadsheet and Visma customer records reached through the
 * ADK, and reads customers back. Save splits the rows using the add, update and do-nothing number
 * sets from ImportActionsHelper. It updates matching Visma records in place, reports the
 * do-nothing numbers, and then passes the add rows to AddNewCustomer. Both write paths group rows
 * by customer number, keep the first row of each group and copy columns with SetFieldValues, which
 * reports whether any SetValue call saw a change. Each write path reuses one ADK record object for
 * its whole loop, so every row must run MatchOnKeyField, then the field copy, then UpdateRecord or
 * AddRecord, in that order. The two GetAll methods either build a model for every Visma customer
 * or narrow a list of numbers to those Visma finds.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.E;
using BELNOLIO.Adk.Models;
using RegisterVAExcelPad;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using BELNOLIO.Adk;
using RegisterVAExcelPad.Models.Results;
using BelnolioAdkLib.Helpers;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Holds one customer row from the sheet. Each property's Visma attribute ties it to an Excel
    /// column and the Description gives the column's display text. The flagged properties, such as
    /// turnover, timestamp and Ai_id, are never copied by SetFieldValues.
    /// </summary>
    public class CustomerModel : Interfaces.IVisma, ICustomerCacheModel
    {
        /// <summary>
        /// The customer number is the key the whole class works on. The action sets hold these
        /// numbers, both write paths group rows by it and look records up with MatchOnKeyField on
        /// it, and a null or empty value keeps the row out of both the update and the add results.
        /// </summary>
        [Description("§r")]
        [Attributes.Visma(ExcelFields.CUSTOMER_NUMBER, false)]
        public string Number { get; set; }

        /// <summary>
        /// OrgNumber is copied on update and create alike, and Ignore_orgno_check, declared much
        /// further down, is copied in the same SetFieldValues pass.
        /// </summary>
        [Description("Organisationsnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ORGNUMBER, false)]
        public string OrgNumber { get; set; }

        /// <summary>
        /// Name is the first column SetFieldValues hands to SetValue, ahead of OrgNumber even
        /// though OrgNumber is declared first. The order of calls in SetFieldValues, not the order
        /// of these declarations, decides the copy order.
        /// </summary>
        [Description("Namn")]
        [Attributes.Visma(ExcelFields.CUSTOMER_NAME, false)]
        public string Name { get; set; }

        /// <summary>
        /// The invoice address columns from Mailingadress1 to EANLoc are plain strings that
        /// SetFieldValues copies one after another in this declared order, on both update and
        /// create.
        /// </summary>
        [Description("Adress")]
        [Attributes.Visma(ExcelFields.CUSTOMER_MAILINGADRESS1, false)]
        public string Mailingadress1 { get; set; }

        [Description("Adress 2")]
        [Attributes.Visma(ExcelFields.CUSTOMER_MAILINGADRESS2, false)]
        public string Mailingadress2 { get; set; }

        [Description("Besöksadress")]
        [Attributes.Visma(ExcelFields.CUSTOMER_VISITINGADRESS, false)]
        public string Visitingadress { get; set; }

        [Description("Postnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ZIPCODE, false)]
        public string Zipcode { get; set; }

        [Description("Ort")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CITY, false)]
        public string City { get; set; }

        [Description("Land")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COUNTRY, false)]
        public string Country { get; set; }

        [Description("Landskod")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CODEOFCOUNTRY, false)]
        public string CodeOfCountry { get; set; }

        [Description("GLN. Faktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EANLOC, false)]
        public string EANLoc { get; set; }

        /// <summary>
        /// The delivery address block from DeliveryName to DeliveryEanLoc is copied straight after
        /// the invoice address. Its phone and fax columns are declared far below as Delivery_phone
        /// to Delivery_fax, yet SetFieldValues copies them right after DeliveryEanLoc.
        /// </summary>
        [Description("Leveransnamn")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYNAME, false)]
        public string DeliveryName { get; set; }

        [Description("Leveransadress1")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYMAILINGADRESS1, false)]
        public string DeliveryMailingadress1 { get; set; }

        [Description("Leveransadress2")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYMAILINGADRESS2, false)]
        public string DeliveryMailingadress2 { get; set; }

        [Description("Leveransbesöksadress")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYVISITINGADRESS, false)]
        public string DeliveryVisitingadress { get; set; }

        [Description("Leveranspostnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYZIPCODE, false)]
        public string DeliveryZipcode { get; set; }

        [Description("Leveransort")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYCITY, false)]
        public string DeliveryCity { get; set; }

        [Description("Leveransland")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYCOUNTRY, false)]
        public string DeliveryCountry { get; set; }

        [Description("Leveranslandkod")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYCODEOFCOUNTRY, false)]
        public string DeliveryCodeOfCountry { get; set; }

        [Description("GLN Leverans")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYEANLOC, false)]
        public string DeliveryEanLoc { get; set; }

        /// <summary>
        /// VATnr, the three phone columns, Fax, Shortname, Referens and Email are copied in this
        /// declared order, straight after Delivery_fax.
        /// </summary>
        [Description("Momsregnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_VATNR, false)]
        public string VATnr { get; set; }

        [Description("Telefon1")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PHONE1, false)]
        public string Phone1 { get; set; }

        [Description("Telefon2")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PHONE2, false)]
        public string Phone2 { get; set; }

        [Description("Telefon3")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PHONE3, false)]
        public string Phone3 { get; set; }

        [Description("Fax")]
        [Attributes.Visma(ExcelFields.CUSTOMER_FAX, false)]
        public string Fax { get; set; }

        [Description("Kortnamn")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SHORTNAME, false)]
        public string Shortname { get; set; }

        [Description("Referens")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFERENS, false)]
        public string Referens { get; set; }

        [Description("Epost")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EMAIL, false)]
        public string Email { get; set; }

        [Description("Categori")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CATEGORY, false)]
        public string Category { get; set; }

        [Description("Distrikt")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DISTRICT, false)]
        public string District { get; set; }

        [Description("Säljare")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SALESMAN, false)]
        public string Salesman { get; set; }

        /// <summary>
        /// Reminder, Dispatch_fee and Cargo_fee are nullable, as is every boolean column in this
        /// class. SetFieldValues copies Dispatch_fee and Cargo_fee before Reminder, the reverse of
        /// the order declared here.
        /// </summary>
        [Description("Påminnelse")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REMINDER, false)]
        public bool? Reminder { get; set; }

        [Description("Expeditionsavgift")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DISPATCH_FEE, false)]
        public bool? Dispatch_fee { get; set; }

        [Description("Frakt")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CARGO_FEE, false)]
        public bool? Cargo_fee { get; set; }

        /// <summary>
        /// Notes, Sortorder, Remark1 and Remark2 are copied in this order, right after Reminder.
        /// </summary>
        [Description("Anteckningar")]
        [Attributes.Visma(ExcelFields.CUSTOMER_NOTES, false)]
        public string Notes { get; set; }

        [Description("Sorteringsbegrepp")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SORTORDER, false)]
        public string Sortorder { get; set; }

        [Description("Anm1")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REMARK1, false)]
        public string Remark1 { get; set; }

        [Description("Anm2")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REMARK2, false)]
        public string Remark2 { get; set; }

        /// <summary>
        /// LastInvoice carries false in its Visma attribute like the copied columns, but
        /// SetFieldValues does not list it, so a value set here never reaches Visma through Save or
        /// AddNewCustomer.
        /// </summary>
        [Description("Senaste faktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_LASTINVOICE, false)]
        public string LastInvoice { get; set; }

        /// <summary>
        /// The flagged statistics from here through Customer_claim are non-nullable doubles. A
        /// model made with new therefore holds 0 in each of them, not null, until something assigns
        /// them.
        /// </summary>
        [Description("Accumulerad omsättning i fjol")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ACCUMULATEDTURNOVERLASTYEAR, true)]
        public double AccumulatedTurnoverLastYear { get; set; }

        [Description("Accumulerad omsättning i år")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ACCUMULATEDTURNOVERTHISYEAR, true)]
        public double AccumulatedTurnoverThisYear { get; set; }

        [Description("Betaltid i fjol")]
        [Attributes.Visma(ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTLASTYEAR, true)]
        public double AverageTimeOfPaymentLastYear { get; set; }

        [Description("Antal fakturor i fjol")]
        [Attributes.Visma(ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTLASTYEARINVOICECOUNT, true)]
        public double AverageTimeOfPaymentLastYearInvoiceCount { get; set; }

        [Description("Betaltid i år")]
        [Attributes.Visma(ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTTHISYEAR, true)]
        public double AverageTimeOfPaymentThisYear { get; set; }

        [Description("Antal fakturor i år")]
        [Attributes.Visma(ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTTHISYEARINVOICECOUNT, true)]
        public double AverageTimeOfPaymentThisYearInvoiceCount { get; set; }

        [Description("Täckningsbidrag i fjol")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CONTRIBUTIONMARGINLASTYEAR, true)]
        public double ContributionMarginLastYear { get; set; }

        [Description("Krav")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CUSTOMER_CLAIM, true)]
        public double Customer_claim { get; set; }

        /// <summary>
        /// This percentage, the next one and ContributionMarginThisYear carry false in their Visma
        /// attribute, unlike the statistics around them. None of the three is in the SetFieldValues
        /// list, so neither write path sends them to Visma.
        /// </summary>
        [Description("Täckningsbidrag procent i fjol")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CONTRIBUTIONMARGINPERCENTLASTYEAR, false)]
        public double ContributionMarginPercentLastYear { get; set; }

        [Description("Täckningsbidrag procent i år")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CONTRIBUTIONMARGINPERCENTTHISYEAR, false)]
        public double ContributionMarginPercentThisYear { get; set; }

        [Description("Täckningsbidrag i år")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CONTRIBUTIONMARGINTHISYEAR, false)]
        public double ContributionMarginThisYear { get; set; }

        /// <summary>
        /// LanguageCode is copied right after Remark2 and just before Inactive.
        /// </summary>
        [Description("Språkkod")]
        [Attributes.Visma(ExcelFields.CUSTOMER_LANGUAGECODE, false)]
        public string LanguageCode { get; set; }

        /// <summary>
        /// IsActive and the later Inactive are separate columns, and both go through SetValue.
        /// Inactive comes near the top of the SetFieldValues list and IsActive comes after the
        /// reference pairs, so a row that fills both has them passed to SetValue in that order,
        /// Inactive first.
        /// </summary>
        [Description("Aktiv")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ISACTIVE, false)]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Wscustomer is not in the SetFieldValues list, so neither Save nor AddNewCustomer writes
        /// it to Visma.
        /// </summary>
        [Description("Webshopskund")]
        [Attributes.Visma(ExcelFields.CUSTOMER_WSCUSTOMER, false)]
        public bool? Wscustomer { get; set; }

        [Description("Byggtjänst")]
        [Attributes.Visma(ExcelFields.CUSTOMER_BUILDSERVICE, false)]
        public bool? BuildService { get; set; }

        /// <summary>
        /// None of the EDI columns from Edi_Order down to Edi_Receiver_id_Ean is in the
        /// SetFieldValues list. The only EDI column either write path copies is
        /// Edi_Receiver_id_Other_id.
        /// </summary>
        [Description("EDI order")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_ORDER, false)]
        public bool? Edi_Order { get; set; }

        [Description("EDI faktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_INVOICE, false)]
        public bool? Edi_Invoice { get; set; }

        [Description("EDI kreditfaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_CREDITINVOICE, false)]
        public bool? Edi_Creditinvoice { get; set; }

        /// <summary>
        /// The three EDI print option columns are strings, while the plain PrintOption columns
        /// further down are nullable ints, and none of these three is copied.
        /// </summary>
        [Description("EDI utskriftsval order")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_PRINTOPTION_ORDER, false)]
        public string Edi_PrintOption_Order { get; set; }

        [Description("EDI utskriftsval faktura ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_PRINTOPTION_INVOICE, false)]
        public string Edi_PrintOption_Invoice { get; set; }

        [Description("EDI utskriftsval kreditfaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_PRINTOPTION_CREDITINVOICE, false)]
        public string Edi_PrintOption_Creditinvoice { get; set; }

        [Description("EDI mottagar orgnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_RECEIVER_ID_ORGNO, false)]
        public string Edi_Receiver_id_Orgno { get; set; }

        [Description("EDI mottagare EAN")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_RECEIVER_ID_EAN, false)]
        public string Edi_Receiver_id_Ean { get; set; }

        /// <summary>
        /// This is the one EDI column in the SetFieldValues list, copied right after BuildService.
        /// </summary>
        [Description("EDI mottagare övr.")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EDI_RECEIVER_ID_OTHER_ID, false)]
        public string Edi_Receiver_id_Other_id { get; set; }

        /// <summary>
        /// Mobile_phone and the two consent flags that follow are copied together, right after
        /// Edi_Receiver_id_Other_id and before Ignore_orgno_check.
        /// </summary>
        [Description("Mobiltelefon")]
        [Attributes.Visma(ExcelFields.CUSTOMER_MOBILE_PHONE, false)]
        public string Mobile_phone { get; set; }

        [Description("Godkänner e-post")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ACCEPT_COMMERCIAL_EMAIL, false)]
        public bool? Accept_commercial_email { get; set; }

        [Description("Godkänner SMS")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ACCEPT_COMMERCIAL_SMS, false)]
        public bool? Accept_commercial_sms { get; set; }

        [Description("Sign")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SIGN, true)]
        public string Sign { get; set; }

        [Description("Bortse från orgnrkontroll (API)")]
        [Attributes.Visma(ExcelFields.CUSTOMER_IGNORE_ORGNO_CHECK, false)]
        public bool? Ignore_orgno_check { get; set; }

        /// <summary>
        /// Timestamp is a non-nullable DateTime, so a model made with new holds DateTime.MinValue
        /// until something assigns it.
        /// </summary>
        [Description("Senast ändrad")]
        [Attributes.Visma(ExcelFields.CUSTOMER_TIMESTAMP, true)]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Profit_centre and Project are copied right after Ignore_orgno_check and ahead of the
        /// reference pairs.
        /// </summary>
        [Description("Resultatenhet")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PROFIT_CENTRE, false)]
        public string Profit_centre { get; set; }

        [Description("Projekt")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PROJECT, false)]
        public string Project { get; set; }

        /// <summary>
        /// Each reference document has a typ column and an id column. For every pair that
        /// SetFieldValues copies, the id goes to SetValue before the typ, the reverse of the order
        /// declared here.
        /// </summary>
        [Description("Referens offert typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFOFF_TYP, false)]
        public string RefOff_typ { get; set; }

        [Description("Referens offert id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFOFF_ID, false)]
        public string RefOff_id { get; set; }

        [Description("Referens order typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFORD_TYP, false)]
        public string RefOrd_typ { get; set; }

        [Description("Referens order id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFORD_ID, false)]
        public string RefOrd_id { get; set; }

        [Description("Referens följesedel typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFFLJ_TYP, false)]
        public string RefFlj_typ { get; set; }

        [Description("Referens följesedel id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFFLJ_ID, false)]
        public string RefFlj_id { get; set; }

        [Description("Referens extra orderdokument typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFXORD_TYP, false)]
        public string RefXOrd_typ { get; set; }

        [Description("Referens extra orderdokument id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFXORD_ID, false)]
        public string RefXOrd_id { get; set; }

        /// <summary>
        /// The RefFkt pair is the one reference pair missing from SetFieldValues, so neither of its
        /// columns reaches Visma through either write path.
        /// </summary>
        [Description("Referens faktura typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFFKT_TYP, false)]
        public string RefFkt_typ { get; set; }

        [Description("Referens faktura id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFFKT_ID, false)]
        public string RefFkt_id { get; set; }

        [Description("Referens extra fakturadokument typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFXFKT_TYP, false)]
        public string RefXFkt_typ { get; set; }

        [Description("Referens extra fakturadokument id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFXFKT_ID, false)]
        public string RefXFkt_id { get; set; }

        [Description("Referens kravbrev typ")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFKRV_TYP, false)]
        public string RefKrv_typ { get; set; }

        [Description("Referens kravbrev id")]
        [Attributes.Visma(ExcelFields.CUSTOMER_REFKRV_ID, false)]
        public string RefKrv_id { get; set; }

        /// <summary>
        /// Delivery_id is a nullable int that SetFieldValues does not copy.
        /// </summary>
        [Description("Leveransid")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERY_ID, false)]
        public int? Delivery_id { get; set; }

        [Description("Inaktiv")]
        [Attributes.Visma(ExcelFields.CUSTOMER_INACTIVE, false)]
        public bool? Inactive { get; set; }

        /// <summary>
        /// The nine PrintOption columns and the nine Copy columns after them are nullable ints.
        /// SetFieldValues copies all eighteen in the order declared here, straight after IsActive.
        /// </summary>
        [Description("Utskriftval faktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_INVOICE, false)]
        public int? PrintOption_invoice { get; set; }

        [Description("Utskriftsval extradokument")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_INVOICE_EX, false)]
        public int? PrintOption_invoice_ex { get; set; }

        [Description("Utskriftsval order")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_ORDER, false)]
        public int? PrintOption_order { get; set; }

        [Description("Utskriftsval order extradokument")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_ORDER_EX, false)]
        public int? PrintOption_order_ex { get; set; }

        [Description("Utskriftsval leveransbesked")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_DELIVERYNOTE, false)]
        public int? PrintOption_deliverynote { get; set; }

        [Description("Utskriftsval offert")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_OFFER, false)]
        public int? PrintOption_offer { get; set; }

        [Description("Utskriftsval kreditfaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_CREDITNOTE, false)]
        public int? PrintOption_creditnote { get; set; }

        [Description("Utskriftsval räntefaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_INTERESTINVOICE, false)]
        public int? PrintOption_interestinvoice { get; set; }

        [Description("Utskriftsval kontantnota")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRINTOPTION_CASH_INVOICE, false)]
        public int? PrintOption_cash_invoice { get; set; }

        [Description("Fakturakopia")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_INVOICE, false)]
        public int? Copy_invoice { get; set; }

        [Description("Fakturakopia extradokument")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_INVOICE_EX, false)]
        public int? Copy_invoice_ex { get; set; }

        [Description("Fakturakopia kreditfaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_CREDITINVOICE, false)]
        public int? Copy_creditinvoice { get; set; }

        [Description("Fakturakopia räntefaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_INTERESTINVOICE, false)]
        public int? Copy_interestinvoice { get; set; }

        [Description("Kopia order")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_ORDER, false)]
        public int? Copy_order { get; set; }

        [Description("Kopia order extradokument")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_ORDER_EX, false)]
        public int? Copy_order_ex { get; set; }

        [Description("Kopia följesedel")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_DELIVERYNOTE, false)]
        public int? Copy_deliverynote { get; set; }

        [Description("Kopia offert")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_OFFER, false)]
        public int? Copy_offer { get; set; }

        [Description("Kopia kontantnota")]
        [Attributes.Visma(ExcelFields.CUSTOMER_COPY_CASH_INVOICE, false)]
        public int? Copy_cash_invoice { get; set; }

        /// <summary>
        /// Electronic_reference and Service_provider are copied right after Copy_cash_invoice, and
        /// Currency follows them. Ai_id, declared between them, is not copied.
        /// </summary>
        [Description("Er elektroniska referens")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ELECTRONIC_REFERENCE, false)]
        public string Electronic_reference { get; set; }

        [Description("Tjänsteleverantör")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SERVICE_PROVIDER, false)]
        public string Service_provider { get; set; }

        [Description("Autoinvoice ID")]
        [Attributes.Visma(ExcelFields.CUSTOMER_AI_ID, true)]
        public string Ai_id { get; set; }

        /// <summary>
        /// Currency is copied right after Service_provider and before the two credit limit columns.
        /// </summary>
        [Description("Valuta")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CURRENCY, false)]
        public string Currency { get; set; }

        [Description("Speditör")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DISPATCHER, false)]
        public string Dispatcher { get; set; }

        /// <summary>
        /// Credit_Limit and KreditLimt share the display text Kreditgräns but are tied to different
        /// ExcelFields constants. SetFieldValues passes both to SetValue, Credit_Limit first, then
        /// Dispatcher.
        /// </summary>
        [Description("Kreditgräns")]
        [Attributes.Visma(ExcelFields.CUSTOMER_CREDIT_LIMIT, false)]
        public double? Credit_Limit { get; set; }

        [Description("Kreditgräns")]
        [Attributes.Visma(ExcelFields.CUSTOMER_KREDITLIMT, false)]
        public double? KreditLimt { get; set; }

        /// <summary>
        /// DeliveryWay, TermsOfDelivery and TermsOfPayment are copied in this order just before
        /// Discount_agreement, so they have already gone through SetValue when the discount
        /// agreement test runs.
        /// </summary>
        [Description("Leveranssätt")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERYWAY, false)]
        public string DeliveryWay { get; set; }

        [Description("Leveransvillkor")]
        [Attributes.Visma(ExcelFields.CUSTOMER_TERMSOFDELIVERY, false)]
        public string TermsOfDelivery { get; set; }

        [Description("Betalvillkor")]
        [Attributes.Visma(ExcelFields.CUSTOMER_TERMSOFPAYMENT, false)]
        public string TermsOfPayment { get; set; }

        /// <summary>
        /// Whether PriceList is copied at all depends on the Visma record's Discount_agreement,
        /// which SetFieldValues tests after that column has been applied. So PriceList is not
        /// copied in declaration order.
        /// </summary>
        [Description("Prislista")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PRICELIST, false)]
        public string PriceList { get; set; }

        /// <summary>
        /// This column gates PriceList and Invoice_discount in SetFieldValues. If its SetValue call
        /// moved below that test, the test would read the record's agreement as it was before this
        /// row was applied.
        /// </summary>
        [Description("Rabattavtal")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DISCOUNT_AGREEMENT, false)]
        public string Discount_agreement { get; set; }

        /// <summary>
        /// BGiro and PGiro are the first columns copied after the discount agreement block, so they
        /// are passed to SetValue whether or not PriceList was.
        /// </summary>
        [Description("BankGiro")]
        [Attributes.Visma(ExcelFields.CUSTOMER_BGIRO, false)]
        public string BGiro { get; set; }

        [Description("PlusGiro")]
        [Attributes.Visma(ExcelFields.CUSTOMER_PGIRO, false)]
        public string PGiro { get; set; }

        [Description("Leveransadress - telefon1")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERY_PHONE, false)]
        public string Delivery_phone { get; set; }

        [Description("Leveransadress - telefon2")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERY_PHONE2, false)]
        public string Delivery_phone2 { get; set; }

        [Description("Leveransadress - telefon3")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERY_PHONE3, false)]
        public string Delivery_phone3 { get; set; }

        [Description("Leveransadress - fax")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DELIVERY_FAX, false)]
        public string Delivery_fax { get; set; }

        /// <summary>
        /// Demand_fee, Interest_invoice, Note_of_outstanding_orders, Export, Summary_invoice and
        /// Eu_customer are copied in this declared order. Invoice_discount, declared among them, is
        /// copied only inside the discount agreement block.
        /// </summary>
        [Description("Kravgift")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DEMAND_FEE, false)]
        public bool? Demand_fee { get; set; }

        [Description("Räntefaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_INTEREST_INVOICE, false)]
        public bool? Interest_invoice { get; set; }

        [Description("Ingen restnotering")]
        [Attributes.Visma(ExcelFields.CUSTOMER_NOTE_OF_OUTSTANDING_ORDERS, false)]
        public bool? Note_of_outstanding_orders { get; set; }

        [Description("Export")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EXPORT, false)]
        public bool? Export { get; set; }

        [Description("Fakturarabatt")]
        [Attributes.Visma(ExcelFields.CUSTOMER_INVOICE_DISCOUNT, false)]
        public double? Invoice_discount { get; set; }

        [Description("Samlingsfaktura")]
        [Attributes.Visma(ExcelFields.CUSTOMER_SUMMARY_INVOICE, false)]
        public bool? Summary_invoice { get; set; }

        [Description("EU Kund")]
        [Attributes.Visma(ExcelFields.CUSTOMER_EU_CUSTOMER, false)]
        public bool? Eu_customer { get; set; }

        /// <summary>
        /// Document_path and Address_to_booking are copied after Eu_customer and before the two tax
        /// reduction columns.
        /// </summary>
        [Description("Dokument - sökväg")]
        [Attributes.Visma(ExcelFields.CUSTOMER_DOCUMENT_PATH, false)]
        public string Document_path { get; set; }

        [Description("Överför adress till beställning")]
        [Attributes.Visma(ExcelFields.CUSTOMER_ADDRESS_TO_BOOKING, false)]
        public bool? Address_to_booking { get; set; }

        /// <summary>
        /// The two tax reduction columns are the last ones SetFieldValues copies, with
        /// Tax_reduction_description_of_property going before this one, the reverse of the order
        /// declared here.
        /// </summary>
        [Description("Bostadsrättsföreningens organisationsnr")]
        [Attributes.Visma(ExcelFields.CUSTOMER_TAX_REDUCTION_HOUSING_COOPERATIVE_IDENTITY_NUMBER, false)]
        public string Tax_reduction_housing_cooperative_identity_number { get; set; }

        [Description("Fastighetsbetäckning/lägenhetsnummer")]
        [Attributes.Visma(ExcelFields.CUSTOMER_TAX_REDUCTION_DESCRIPTION_OF_PROPERTY, false)]
        public string Tax_reduction_description_of_property { get; set; }

        /// <summary>
        /// Spreadsheet row the values came from. It is null for models built from a Visma record.
        /// </summary>
        public int? ExcelRowNo { get; internal set; }

        /// <summary>
        /// Fills this model from an ADK customer by reflection, property by property.
        /// </summary>
        public void CreateFrom(BELNOLIO.Adk.Models.Customer c)
        {
            // ReflectObject takes the ADK customer as source and this model as target. GetAll
            // calls this on a new model inside the lambda it gives AdkWalk.All.
            ReflectionHelper.ReflectObject(c, this);
        }

        /// <summary>
        /// Only the ADK customer source is supported. This and the other IVisma load and save
        /// members throw, and saving goes through the static Save method.
        /// </summary>
        public void CreateFrom(DataRow r)
        {
            throw new NotSupportedException();
        }

        public void LoadAllBySQL()
        {
            throw new NotSupportedException();
        }

        public void LoadAllChildren()
        {
            throw new NotSupportedException();
        }

        public void LoadMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void LoadSingle(string key)
        {
            throw new NotSupportedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotSupportedException();
        }

        public void SaveMany(string[] keys)
        {
            throw new NotSupportedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Applies the import settings to the rows, matching them by customer number. Existing
        /// customers in the update set are updated, do-nothing numbers are reported, and the add
        /// set is created through AddNewCustomer. The method returns one result item per handled
        /// customer and returns an empty array for null or empty input.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] Save(CustomerModel[] customerModel, ImportActionsHelper actionsHelper)
        {
            // All three sets are read from actionsHelper before customerModel is checked for null
            // or emptiness, so actionsHelper is consulted on every call.
            HashSet<string> add = actionsHelper.Get(ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Add);
            HashSet<string> update = actionsHelper.Get(ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Update);
            // The doNothing set is not matched against the rows, and the loop further down reports
            // its numbers directly.
            HashSet<string> doNothing = actionsHelper.Get(ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.DoNothing);

            // grouped stays null when no row's number is in the update set, and that null is what
            // skips the whole update block below.
            IEnumerable<IGrouping<string, CustomerModel>> grouped = null;
            // Items are appended in a fixed sequence: update outcomes first, then the do-nothing
            // warnings, then whatever AddNewCustomer returns.
            List<SaveToVismaResultsModelItem> navResults = new List<SaveToVismaResultsModelItem>();

            // Returning early avoids reading the action sets for an empty import and gives callers
            // an empty array, never null.
            if (customerModel == null || customerModel.Count() == 0)
            {
                return navResults.ToArray();
            }

            // A row is routed by its customer number alone, through the sets that
            // ImportActionsHelper holds. A number found in both the update set and the add set is
            // processed by both paths, update first.
            List<CustomerModel> dc = customerModel.ToList().Where(x => update.Contains(x.Number)).ToList();
            // Example: with rows numbered 10, 11 and 12, an update set of {10} and an add set of
            // {11, 12}, dc holds the row numbered 10 and AddNew holds the rows numbered 11 and 12.
            // A fourth row numbered 13 is in neither list and produces no result item.
            List<CustomerModel> AddNew = customerModel.ToList().Where(x => add.Contains(x.Number)).ToList();

            // dc comes from ToList and so is a list, possibly empty, and Any decides whether
            // grouping happens.
            if (dc != null && dc.Any())
            {
                // Rows with a null or empty customer number are dropped here, so they never appear
                // in the results.
                grouped = dc.GroupBy(x => x.Number)
                    .Where(x => !string.IsNullOrEmpty(x.Key));
            }

            if (grouped != null)
            {
                //Update customers
                LogController.Instance.ProgressStatusEvent(string.Format("Uppdaterar {0} kunder", grouped.Count()));
                // grouped is a deferred LINQ query, so this Count(), the one on the line above and
                // the foreach below each regroup dc. They agree because dc is not changed in
                // between.
                LogController.Instance.ProgressEventBegin(grouped.Count());

                // The helper is built once per Save call for the CustomerModel to ADK Customer
                // pair and handed to SetFieldValues for every row.
                SetReflectionHelper rflh = new SetReflectionHelper(typeof(CustomerModel), typeof(BELNOLIO.Adk.Models.Customer));

                // One ADK record object is reused for every customer in the loop and is disposed
                // when the loop ends. Its state carries over from one iteration to the next.
                using (BELNOLIO.Adk.Models.Customer vismaCustomer = new BELNOLIO.Adk.Models.Customer())
                {
                    // Key-field lookups rely on the sort order being set to the customer number
                    // before the first MatchOnKeyField call.
                    vismaCustomer.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.SORT_NUMBER;

                    foreach (IGrouping<string, CustomerModel> group in grouped)
                    {
                        // When several rows share a customer number, only the first row of the
                        // group is written. Later rows with that number are ignored without any
                        // message.
                        CustomerModel item = group.First();
                        // The step is sent before the try and before any continue, so the number
                        // of steps always equals the count given to ProgressEventBegin.
                        LogController.Instance.ProgressEventStep();

                        try
                        {
                            // Finding the customer positions the shared vismaCustomer on that
                            // record, so SetFieldValues and UpdateRecord act on it. If it is not
                            // found, the row is skipped, and a NotFound warning is recorded only
                            // when RulesNotExistsCustomer is 3.
                            if (!vismaCustomer.MatchOnKeyField(item.Number))
                            {
                                if (RegisterVACommon.Globals.Instance.Settings.RulesNotExistsCustomer == 3)
                                {
                                    LogController.Instance.ItemError("Problem med att hitta kund " + item.Number + " i Visma");
                                    navResults.Add(new SaveToVismaResultsModelItem("Problem med att hitta kund " + item.Number + " i Visma", MessageType.WARNING, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.NotFound, item.Number));
                                }
                                continue;
                            }

                            // UpdateRecord is called only when at least one SetValue call reports
                            // a change, so a row that matches Visma exactly produces no update and
                            // no result entry.
                            if (SetFieldValues(item, vismaCustomer, rflh, navResults))
                            {
                                try
                                {
                                    vismaCustomer.UpdateRecord();
                                    // The ACTION item and the info log come only after
                                    // UpdateRecord returns. When it throws, the catch below
                                    // records a single ERROR item that still carries the customer
                                    // number.
                                    navResults.Add(new SaveToVismaResultsModelItem("Uppdaterade kundnr: " + item.Number, MessageType.ACTION, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Update, item.Number));
                                    LogController.Instance.ItemInfo("Uppdaterade kund " + item.Number);
                                }
                                catch (Exception e)
                                {
                                    LogController.Instance.ItemError("Problem med att uppdatera kund " + item.Number + " i Visma: " + e.Message);
                                    navResults.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera kund " + item.Number + " i Visma: " + e.Message, MessageType.ERROR, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Update, item.Number));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The record id is Guid.Empty here, unlike the per-step failures that
                            // carry the customer number. This separates failures in lookup or
                            // field copying from failures in UpdateRecord itself.
                            navResults.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera kund " + item.Number + " i Visma: " + e.Message, MessageType.ERROR, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Update, Guid.Empty.ToString()));
                            LogController.Instance.ItemError("Kunde inte uppdatera avtal: " + item.Number + " i Visma: " + e.Message);
                        }
                    }
                }
            }

            //Do Nothing
            foreach (var c in doNothing)
            {
                // Every number in the doNothing set is reported, whether or not any row carried
                // it. HashSet enumeration order is not defined, so these warnings need not follow
                // the sheet's row order.
                navResults.Add(new SaveToVismaResultsModelItem("Gör inget med kund:" + c + " i enlighet med inställningarna", MessageType.WARNING, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.DoNothing, c));
            }


            // Creation runs after updates and skip messages, so newly added customers appear last
            // in the results.
            if (AddNew.Any())
            {
                // AddNewCustomer gets only the add rows and repeats its own null, empty and
                // grouping steps.
                navResults.AddRange(AddNewCustomer(AddNew.ToArray()));
            }

            return navResults.ToArray();
        }

        /// <summary>
        /// Creates Visma customers for the given rows, one per distinct non-empty customer number.
        /// A failure for one customer is recorded in the results and does not stop the others.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] AddNewCustomer(CustomerModel[] customerModel)
        {
            List<SaveToVismaResultsModelItem> navResults = new List<SaveToVismaResultsModelItem>();

            // Null or empty input returns an empty array and sends no progress events.
            if (customerModel == null || customerModel.Count() == 0)
            {
                return navResults.ToArray();
            }

            // Example: rows numbered 20, 20 and 21 give two groups, so the first row numbered 20
            // and the row numbered 21 are created, while the second 20 is dropped without a
            // message. A row with an empty number forms a group that the Where removes. grouped is
            // deferred, so each Count() below regroups the array.
            IEnumerable<IGrouping<string, CustomerModel>> grouped = customerModel.GroupBy(w => w.Number)
                .Where(x => !string.IsNullOrEmpty(x.Key));

            // The status text has a plural and a singular form. When no group is left after
            // filtering, no status is shown, but the progress bar still starts with zero steps.
            if (grouped.Count() > 1)
            {
                // Example: three groups show the text with 3 in it, and one group shows the
                // singular text.
                LogController.Instance.ProgressStatusEvent(string.Format("Skapar {0} nya kunder", grouped.Count()));
            }
            else if (grouped.Count() == 1)
            {
                LogController.Instance.ProgressStatusEvent("Skapar ny kund");
            }

            LogController.Instance.ProgressEventBegin(grouped.Count());

            // One helper serves the Number copy and SetFieldValues for every new customer in this
            // call.
            SetReflectionHelper rflh = new SetReflectionHelper(typeof(CustomerModel), typeof(BELNOLIO.Adk.Models.Customer));

            using (BELNOLIO.Adk.Models.Customer vismaCustomer = new BELNOLIO.Adk.Models.Customer())
            {
                // As in Save, the sort order is set once, before the first MatchOnKeyField in the
                // loop below.
                vismaCustomer.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.SORT_NUMBER;

                foreach (IGrouping<string, CustomerModel> group in grouped)
                {
                    // Stepping before the try keeps the step count equal to the group count, even
                    // for customers that already exist or fail.
                    LogController.Instance.ProgressEventStep();
                    // GroupBy keeps source order within a group, so item is the earliest row in
                    // the input with this number.
                    CustomerModel item = group.First();

                    try
                    {
                        bool dirty = false;
                        // A number that already exists in Visma is never overwritten by the add
                        // path. It gets a warning and no record is written.
                        if (vismaCustomer.MatchOnKeyField(item.Number))
                        {
                            LogController.Instance.ItemError("Kunden " + item.Number + " finns redan i Visma");
                            navResults.Add(new SaveToVismaResultsModelItem("Problem att skapa ny kund " + item.Number + " i Visma", MessageType.WARNING, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Add, item.Number));
                            continue;
                        }

                        // The buffer is cleared here because the failed key match above leaves the
                        // previous customer's values in the shared object. Without the reset, a
                        // new customer would inherit the fields of the customer handled before it.
                        vismaCustomer.ResetStruct();
                        // On create, the customer number comes from the row. On update it is never
                        // copied, because MatchOnKeyField has already positioned the record on
                        // that number.
                        dirty |= rflh.SetValue(item, vismaCustomer, "Number", navResults);
                        // The copied fields are written onto the buffer that ResetStruct just
                        // cleared, so any field this row does not set is left at its reset value
                        // in the new record.
                        dirty = SetFieldValues(item, vismaCustomer, rflh, navResults);

                        try
                        {
                            // Unlike Save, which writes only when SetFieldValues reports a change,
                            // this path calls AddRecord for every customer that was not found and
                            // whose fields were copied without an exception.
                            vismaCustomer.AddRecord();
                            // The reported number is read back from the ADK record after
                            // AddRecord, so it reflects the value Visma stored.
                            navResults.Add(new SaveToVismaResultsModelItem("Skapade ny kund: " + item.Number, MessageType.ACTION, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Add, vismaCustomer.Number));
                            LogController.Instance.ItemInfo("Skapade kund " + vismaCustomer.Number);
                        }
                        catch (Exception e)
                        {
                            LogController.Instance.ItemError("Problem med att skapa kund " + item.Number + " i Visma: " + e.Message);
                            navResults.Add(new SaveToVismaResultsModelItem("Problem med att skapa kund " + item.Number + " i Visma: " + e.Message, MessageType.ERROR, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Add, item.Number));
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures in the existence check, ResetStruct or the field copy land here
                        // with Guid.Empty as the id, as in the update path. A failing AddRecord is
                        // recorded by the inner catch under the customer number.
                        navResults.Add(new SaveToVismaResultsModelItem("Problem med att skapa kund " + item.Number + " i Visma: " + e.Message, MessageType.ERROR, ExcelPadRegistrys.ExcelPadCustomerCard, ExcelPadAddUpdateAction.Add, Guid.Empty.ToString()));
                        LogController.Instance.ItemError("Kunde inte skapa kund " + item.Number + " i Visma: " + e.Message);
                    }
                }

                // The return is inside the using block, so the array is built before the record
                // object is disposed.
                return navResults.ToArray();
            }
        }

        /// <summary>
        /// Every customer in Visma, in customer number order, read through the ADK.
        /// </summary>
        internal static List<CustomerModel> GetAll()
        {
            // One record object serves the whole walk and is disposed after AdkWalk.All has
            // returned its list.
            using (BELNOLIO.Adk.Models.Customer vismaCustomer = new BELNOLIO.Adk.Models.Customer())
            {
                vismaCustomer.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.SORT_NUMBER;
                // The lambda makes a new CustomerModel for each record object it is handed and
                // fills it with CreateFrom, so no two returned models share an instance.
                return AdkWalk.All(vismaCustomer, c =>
                {
                    var item = new CustomerModel();
                    item.CreateFrom(c);
                    return item;
                });
            }
        }

        /// <summary>
        /// Returns the customer numbers from the given list that exist in Visma, in input order.
        /// Numbers that are not found are left out. An ADK failure is logged and rethrown, so the
        /// caller gets no partial list.
        /// </summary>
        internal static List<string> GetAll(IEnumerable<string> lcustomers)
        {
            // Example: for the input 100, 999, 100, where only 100 matches, the result holds the
            // matched record's number twice. Duplicates are kept because each string is looked up
            // on its own.
            List<string> items = new List<string>();
            try
            {
                // A null lcustomers throws at this foreach, and the catch below logs and rethrows
                // it. An empty sequence returns an empty list after the debug log.
                foreach (string s in lcustomers)
                {
                    // Each lookup uses its own ADK record object, which is disposed after that
                    // single number is checked.
                    using (BELNOLIO.Adk.Models.Customer vismaCustomer = new BELNOLIO.Adk.Models.Customer())
                    {
                        // The sort order is set on every new object, since each lookup here starts
                        // from a fresh record object.
                        vismaCustomer.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.SORT_NUMBER;
                        // A number that does not match is skipped with no log entry and no marker
                        // in the result.
                        if (!vismaCustomer.MatchOnKeyField(s))
                        {
                            continue;
                        }
                        // The number is taken from the matched Visma record rather than from the
                        // input string.
                        items.Add(vismaCustomer.Number);
                    }
                }

                // This is logged only after every input string has been checked.
                LogController.Instance.ItemDebug("Done loading customers");
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to load articles", e);
                // throw without an operand keeps the original exception and its stack trace.
                throw;
            }

            return items;
        }

        /// <summary>
        /// Copies the mapped fields from the row onto the positioned ADK record. Returns true if
        /// any SetValue call reports a change. Messages from the individual fields go into l. The
        /// customer number is not copied here, so this method cannot move an update onto a
        /// different key.
        /// </summary>
        internal static bool SetFieldValues(CustomerModel item, Customer vismaCustomer, SetReflectionHelper rflh, List<SaveToVismaResultsModelItem> l)
        {
            // Every call uses |=, so later calls still run after the first change is found.
            // Replacing this with || would stop copying at the first changed field.
            bool dirty = false;

            // Each call names a property by string, so the compiler does not catch a rename here
            // or on the ADK Customer. The order of these calls, not the declaration order, sets
            // the order in which SetValue sees the columns, and the Discount_agreement test
            // further down depends on it.
            dirty |= rflh.SetValue(item, vismaCustomer, "Name", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "OrgNumber", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Mailingadress1", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Mailingadress2", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Visitingadress", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Zipcode", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "City", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Country", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "CodeOfCountry", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "EANLoc", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryName", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryMailingadress1", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryMailingadress2", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryVisitingadress", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryZipcode", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryCity", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryCountry", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryCodeOfCountry", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryEanLoc", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Delivery_phone", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Delivery_phone2", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Delivery_phone3", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Delivery_fax", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "VATnr", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Phone1", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Phone2", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Phone3", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Fax", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Shortname", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Referens", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Email", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Category", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "District", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Salesman", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Dispatch_fee", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Cargo_fee", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Reminder", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Notes", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Sortorder", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Remark1", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Remark2", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "LanguageCode", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Inactive", l);

            // BuildService is copied between Inactive and the EDI and contact columns, while
            // Wscustomer, declared next to it, is not.
            dirty |= rflh.SetValue(item, vismaCustomer, "BuildService", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Edi_Receiver_id_Other_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Mobile_phone", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Accept_commercial_email", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Accept_commercial_sms", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Ignore_orgno_check", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Profit_centre", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Project", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefOff_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefOff_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefOrd_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefOrd_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefFlj_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefFlj_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefXOrd_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefXOrd_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefXFkt_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefXFkt_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefKrv_id", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "RefKrv_typ", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "IsActive", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_invoice_ex", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_order", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_order_ex", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_deliverynote", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_offer", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_creditnote", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_interestinvoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PrintOption_cash_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_invoice_ex", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_creditinvoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_interestinvoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_order", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_order_ex", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_deliverynote", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_offer", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Copy_cash_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Electronic_reference", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Service_provider", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Currency", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Credit_Limit", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "KreditLimt", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Dispatcher", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "DeliveryWay", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "TermsOfDelivery", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "TermsOfPayment", l);
            // Example: if this row's agreement leaves vismaCustomer.Discount_agreement non-blank,
            // the test below fails and PriceList and Invoice_discount are never passed to
            // SetValue. If the agreement stays blank, both are passed.
            dirty |= rflh.SetValue(item, vismaCustomer, "Discount_agreement", l);
            // PriceList and Invoice_discount are copied only when the customer's discount
            // agreement is blank after the agreement column has been applied. This test reads the
            // Visma record, not the row, so a customer that already has an agreement keeps its
            // price list unless this row clears the agreement. Keep the Discount_agreement call
            // above this check.
            if (string.IsNullOrWhiteSpace(vismaCustomer.Discount_agreement))
            {
                // When the test fails, these two calls are skipped outright, so they neither
                // affect dirty nor add any message to l.
                dirty |= rflh.SetValue(item, vismaCustomer, "PriceList", l);
                dirty |= rflh.SetValue(item, vismaCustomer, "Invoice_discount", l);
            }
            dirty |= rflh.SetValue(item, vismaCustomer, "BGiro", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "PGiro", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Demand_fee", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Interest_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Note_of_outstanding_orders", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Export", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Summary_invoice", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Eu_customer", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Document_path", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Address_to_booking", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Tax_reduction_description_of_property", l);
            dirty |= rflh.SetValue(item, vismaCustomer, "Tax_reduction_housing_cooperative_identity_number", l);

            // Example: if only the Email call reports a change, dirty turns true there and stays
            // true through every later false result, so Save calls UpdateRecord. If no call
            // reports a change, Save writes nothing for that row.
            return dirty;
        }
    }
}
