/*
 * Maps a contact person in table kontakt, keyed by the integer kontaktnr, with name, company,
 * postal address, phones, e-mail and notes. Customer_number and Supplier_number hold the kundnr
 * and levnr columns as strings; kundnr is also the key column of Customer, and nothing here checks
 * that a matching record exists.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of contacts (table kontakt).</summary>
    public class Contact : AdkRecord
    {
        public Contact() : base("kontakt") { }

        protected override string KeyColumn => "kontaktnr";

        /// <summary>
        /// Id is an int, while most other keys in these models are strings, so it is read and set
        /// as a number.
        /// </summary>
        [AdkField("kontaktnr")] public int Id { get; set; }
        [AdkField("namn")] public string Name { get; set; }
        [AdkField("foretag")] public string Company_name { get; set; }
        [AdkField("kundnr")] public string Customer_number { get; set; }
        [AdkField("levnr")] public string Supplier_number { get; set; }
        [AdkField("adress1")] public string Mailing_address { get; set; }
        [AdkField("adress2")] public string Mailing_address2 { get; set; }
        [AdkField("postnr")] public string Zip_code { get; set; }
        [AdkField("ort")] public string City { get; set; }
        [AdkField("landkod")] public string Code_of_country { get; set; }
        [AdkField("telefon")] public string Telephone { get; set; }
        [AdkField("telefon2")] public string Telephone2 { get; set; }
        [AdkField("mobil")] public string Mobile_phone { get; set; }
        [AdkField("epost")] public string Email { get; set; }
        [AdkField("anteckn")] public string Notes { get; set; }
        [AdkField("sortbegr")] public string Sort_order { get; set; }
        public string Sign { get; set; }
        public string Timestamp { get; set; }
    }
}
