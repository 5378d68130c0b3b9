/*
 * Maps Visma's art table onto properties for ADK reads and writes, and adds SQL access to the
 * article's free-field values in extvarde. Those values are stored as text, one row per article
 * number and field id, and read back through typed helpers that parse or format that text. The
 * free-field methods use the static company connection from AdkUtils and the article's Number, so
 * the article must be loaded or numbered before they are called.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of articles (table art).</summary>
    public class Article : AdkRecord
    {
        public Article() : base("art") { }

        /// <summary>
        /// MatchOnKeyField looks articles up on artnr, the same column that Number maps to.
        /// </summary>
        protected override string KeyColumn => "artnr";

        // The free fields (extfalt) have their values in extvarde, per article; id is the field's id.

        public int GetExtFieldId(ExtendedField field)
        {
            // Returns the field's own id if the current session's data model lists it, otherwise
            // -1. This depends on AdminController.Instance having been set by ConnectToAdk.
            return AdminController.Instance.DataModelManager.ExtendedFields.Any(f => f.Id == field.Id) ? field.Id : -1;
        }

        /// <summary>
        /// This hides AdkRecord.AsString: here the argument is a free-field id, not a register
        /// field index. It reads from extvarde over SQL instead of from the ADK buffer.
        /// </summary>
        public new string AsString(int id)
        {
            using (var helper = AdkUtils.GetSQLHelper(true))
            using (var cmd = new OleDbCommand("select varde from extvarde where tabell = 'art' and nyckel = ? and faltid = ?", helper.Connection))
            {
                // OLE DB binds "?" placeholders by position, so the parameter order must match the
                // query: article number first, then field id.
                cmd.Parameters.Add(new OleDbParameter("p0", ArticleNumber));
                cmd.Parameters.Add(new OleDbParameter("p1", id));
                // With no matching row, ExecuteScalar returns null, which converts to an empty
                // string.
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Only the exact text "1" is true. SetAsBoolean writes "1" or "0", which round-trip
        /// through this check.
        /// </summary>
        public bool AsBoolean(int id) => AsString(id) == "1";
        /// <summary>
        /// Parses with the invariant culture, so "yyyy-MM-dd" text from SetAsDate reads back. Text
        /// that fails to parse gives DateTime.MinValue.
        /// </summary>
        public DateTime AsDateTime(int id) => DateTime.TryParse(AsString(id), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;
        /// <summary>
        /// Text that is not a whole number gives 0. For example, "2.5" written by SetAsDouble reads
        /// back as 0.
        /// </summary>
        public int AsInteger(int id) => int.TryParse(AsString(id), out var i) ? i : 0;

        public void SetAsString(int id, string value)
        {
            using (var helper = AdkUtils.GetSQLHelper(true))
            {
                // Deleting before inserting leaves at most one extvarde row for this article and
                // field, even if one already existed.
                foreach (var sql in new[] { "delete from extvarde where tabell = 'art' and nyckel = ? and faltid = ?", "insert into extvarde (nyckel, faltid, varde, tabell) values (?, ?, ?, 'art')" })
                {
                    using (var cmd = new OleDbCommand(sql, helper.Connection))
                    {
                        // The positional order matches both statements: nyckel, then faltid, then
                        // varde for the insert only.
                        cmd.Parameters.Add(new OleDbParameter("p0", ArticleNumber));
                        cmd.Parameters.Add(new OleDbParameter("p1", id));
                        if (sql.StartsWith("insert"))
                        {
                            cmd.Parameters.Add(new OleDbParameter("p2", value));
                        }
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Each typed setter formats its value as text, using the invariant culture where the
        /// format could differ by culture, so the readers above can parse it.
        /// </summary>
        public void SetAsBoolean(int id, bool value) => SetAsString(id, value ? "1" : "0");
        public void SetAsDate(int id, DateTime value) => SetAsString(id, value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        public void SetAsDouble(int id, double value) => SetAsString(id, value.ToString(CultureInfo.InvariantCulture));

        [AdkField("artnr")] public string Number { get; set; }
        /// <summary>
        /// ArticleNumber has no setter, so the field scan skips it. The free-field SQL uses it as
        /// the nyckel value.
        /// </summary>
        public string ArticleNumber => Number;
        [AdkField("benaemn")] public string Name { get; set; }
        [AdkField("benaemn_x")] public string Name_x { get; set; }
        [AdkField("kortnamn")] public string Short_name { get; set; }
        [AdkField("artgrp")] public string Group { get; set; }
        [AdkField("kontkod")] public string Accounting_code { get; set; }
        [AdkField("lagervara")] public bool Stock_goods { get; set; }
        [AdkField("enhkod")] public string Unit_code { get; set; }
        [AdkField("sortbegr")] public string Sort_order { get; set; }
        [AdkField("ilager")] public double Quantity_in_stock { get; set; }
        [AdkField("resant")] public double Quantity_reserved { get; set; }
        [AdkField("bestpkt")] public double Order_point { get; set; }
        [AdkField("minbestal")] public double Minimum_order { get; set; }
        [AdkField("maxniva")] public double Maximum_order { get; set; }
        [AdkField("inkbest")] public double Incoming_qty { get; set; }
        [AdkField("inklevtid")] public double Incoming_delivery_delay { get; set; }
        [AdkField("lagerpl")] public string Place_in_stock { get; set; }
        [AdkField("vikt")] public double Weight { get; set; }
        [AdkField("volym")] public double Volume { get; set; }
        [AdkField("levnr1")] public string Supplier_number { get; set; }
        /// <summary>
        /// These date columns are held as strings, so they go through AdkSetStr and AdkGetStr
        /// rather than the DateTime path.
        /// </summary>
        [AdkField("fktdat")] public string Invoice_date { get; set; }
        [AdkField("prisaendat")] public string Price_change_date { get; set; }
        [AdkField("invdat")] public string Inventory_date { get; set; }
        [AdkField("invantal")] public double Inventory_quantity { get; set; }
        [AdkField("invdiff")] public double Inventory_difference { get; set; }
        [AdkField("invdiffack")] public double Inventory_accumulate { get; set; }
        [AdkField("tmpinvant")] public double Inventory_qty_temp { get; set; }
        [AdkField("tmpinvdat")] public string Inventory_date_temp { get; set; }
        [AdkField("tmpilager")] public double In_stock_temp { get; set; }
        [AdkField("invflg")] public bool Inventory_flag { get; set; }
        [AdkField("seninkpris")] public double Last_purchase_price { get; set; }
        [AdkField("restn_ej")] public bool Note_of_outstanding_articles { get; set; }
        [AdkField("ursprland")] public string Land_of_origin { get; set; }
        [AdkField("urslandkod")] public string Land_of_origin_code { get; set; }
        [AdkField("exportkod")] public string Export_code { get; set; }
        [AdkField("anm1")] public string Remark1 { get; set; }
        [AdkField("anm2")] public string Remark2 { get; set; }
        [AdkField("dokument")] public string Document_path { get; set; }
        [AdkField("utgaaende")] public bool Closing_flag { get; set; }
        [AdkField("klk_inpris")] public double Estimated_purchase_price { get; set; }
        [AdkField("klk_frakt")] public double Estimated_cargo_fee { get; set; }
        [AdkField("klk_oevr")] public double Estimated_other { get; set; }
        [AdkField("lvaerde")] public double Stock_value { get; set; }
        [AdkField("lvaerdetmp")] public double Stockvalue_temp { get; set; }
        [AdkField("lvaerde_fl")] public bool Stockvalue_invalid_flag { get; set; }
        [AdkField("lvrdant")] public double Stockvalue_qty { get; set; }
        [AdkField("lvrdanttmp")] public double Stockvalue_qty_temp { get; set; }
        [AdkField("lvaerdebak")] public double Stockvalue_back_dated_val { get; set; }
        [AdkField("lvrdantbak")] public double Stockvalue_back_dated_qty { get; set; }
        [AdkField("bakdat")] public bool Back_dated { get; set; }
        [AdkField("arttyp")] public string Type_of_article { get; set; }
        [AdkField("kny_inpris")] public double Estimated_purchase_price_new { get; set; }
        [AdkField("kny_frakt")] public double Estimated_freight_new { get; set; }
        [AdkField("kny_oevr")] public double Estimated_other_new { get; set; }
        [AdkField("klk_datum")] public string Price_calculation_date { get; set; }
        [AdkField("klk_omr_fl")] public bool Price_calculation_flag { get; set; }
        [AdkField("streckkod")] public string Bar_code { get; set; }
        [AdkField("bild")] public string Image_path { get; set; }
        /// <summary>
        /// With no AdkField attribute, this maps to the column "webshop".
        /// </summary>
        public bool Webshop { get; set; }
        [AdkField("imagedel")] public bool Image_del { get; set; }
        [AdkField("typ")] public string Type { get; set; }
        /// <summary>
        /// Declared as double, so it is written with AdkSetDouble like the other numeric fields.
        /// </summary>
        [AdkField("strkodtyp")] public double Bar_code_type { get; set; }
        [AdkField("inaktiv")] public bool Inactive { get; set; }
        [AdkField("h_typid")] public string Tax_reduction_types_id { get; set; }
        /// <summary>
        /// With no attribute, this maps to the column "timestamp". Like any string property, it is
        /// written only when it is not null.
        /// </summary>
        public string Timestamp { get; set; }
        [AdkField("pris")] public double Price { get; set; }
        [AdkField("prisl")] public string Price_list { get; set; }
        [AdkField("levtid")] public double Time_of_delivery { get; set; }
        [AdkField("anteckn")] public string Notes { get; set; }
    }
}
