/*
 * Maps one supplier record of the table lev onto properties, and the base class receives the table
 * name through its constructor and the key column levnr through KeyColumn. Each property with an
 * AdkField attribute names its column, so the Swedish column names are kept apart from the English
 * property names. Eanloc, Fax, Www and Timestamp carry no AdkField attribute and so name no column
 * here. Most fields are strings, including codes and the last invoice date. InActive and
 * Ignore_organisation_number_check are booleans. Credit_limit, Debt and the two turnover totals
 * are doubles.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of suppliers (table lev).</summary>
    public class Supplier : AdkRecord
    {
        /// <summary>
        /// The table name lev is handed to the base class, which holds it for the record.
        /// </summary>
        public Supplier() : base("lev") { }

        /// <summary>
        /// Supplier records are keyed by their number, so Number and this column must agree.
        /// </summary>
        protected override string KeyColumn => "levnr";

        [AdkField("levnr")] public string Number { get; set; }
        [AdkField("namn")] public string Name { get; set; }
        [AdkField("orgnr")] public string Organisation_number { get; set; }
        [AdkField("adress1")] public string Mailing_address { get; set; }
        [AdkField("adress2")] public string Mailing_address2 { get; set; }
        [AdkField("besoksadr")] public string Visiting_address { get; set; }
        [AdkField("postnr")] public string Zipcode { get; set; }
        [AdkField("ort")] public string City { get; set; }
        [AdkField("land")] public string Country { get; set; }
        [AdkField("landkod")] public string Code_of_country { get; set; }
        /// <summary>
        /// Unlike its neighbours, this property names no column.
        /// </summary>
        public string Eanloc { get; set; }
        [AdkField("telefon")] public string Telephone { get; set; }
        [AdkField("telefon2")] public string Telephone2 { get; set; }
        public string Fax { get; set; }
        [AdkField("mobil")] public string Mobile_phone { get; set; }
        [AdkField("kortnamn")] public string Short_name { get; set; }
        [AdkField("erref")] public string Reference { get; set; }
        [AdkField("vref")] public string Our_reference { get; set; }
        [AdkField("vkundnr")] public string Our_customer_number { get; set; }
        [AdkField("epost")] public string Email { get; set; }
        public string Www { get; set; }
        [AdkField("anteckn")] public string Notes { get; set; }
        [AdkField("sortbegr")] public string Sort_order { get; set; }
        [AdkField("anm1")] public string Remark1 { get; set; }
        [AdkField("anm2")] public string Remark2 { get; set; }
        [AdkField("sprakkod")] public string Code_of_language { get; set; }
        [AdkField("valutakod")] public string Code_of_currency { get; set; }
        [AdkField("inaktiv")] public bool InActive { get; set; }
        [AdkField("ej_orgnrkontroll")] public bool Ignore_organisation_number_check { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("kreditgrans")] public double Credit_limit { get; set; }
        [AdkField("levsatt")] public string Code_of_way_of_delivery { get; set; }
        [AdkField("levvillk")] public string Code_of_terms_of_delivery { get; set; }
        [AdkField("betvillk")] public string Code_of_terms_of_payment { get; set; }
        [AdkField("bankgiro")] public string Bgiro { get; set; }
        [AdkField("plusgiro")] public string Pgiro { get; set; }
        [AdkField("dokument")] public string Document { get; set; }
        [AdkField("skuld")] public double Debt { get; set; }
        /// <summary>
        /// The date is held as text, not DateTime, so no conversion or check is made here.
        /// </summary>
        [AdkField("senfktdat")] public string Last_invoice_date { get; set; }
        [AdkField("ackoms_i_ar")] public double Accumulate_turnover_this_year { get; set; }
        [AdkField("ackoms_fg_ar")] public double Accumulate_turn_over_last_year { get; set; }
        public string Timestamp { get; set; }
    }
}
