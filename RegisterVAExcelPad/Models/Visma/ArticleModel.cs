/*
 * Holds one article as a flat set of nullable properties, each tagged with a Visma attribute that
 * binds it to an ExcelFields constant plus one or two numbers and flags. Instances are filled by
 * ReflectionHelper.ReflectObject, either from an Article (CreateFrom or AddFrom) or from a DataRow
 * (the internal CreateFrom). The attributes and property types therefore shape what each copy
 * sees. The constructor sets ExtendedFieldValues to an empty list before any copy runs, and
 * ToString gives a short label built from Number.
 */
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.E;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Properties are plain auto-properties with no checks of their own, so any value, including
    /// null on every nullable one, can be stored; the attribute arguments are data that is only
    /// read through reflection.
    /// </summary>
    public class ArticleModel
    {
        #region Properties

        /// <summary>
        /// The Visma attributes below use four constructor shapes: (field, flag), (number, field,
        /// flag), (number, field, number, flag) and (number, field, flag, flag). Changing a
        /// property's type or its attribute shape changes what the reflection-based copy sees for
        /// that field.
        /// </summary>
        [Visma(6, ExcelFields.ARTICLE_ACCOUNTINGCODE, false)]
        public string Accounting_code { get; set; }

        /// <summary>
        /// Every property from here through Accumulated_turnover_this_year uses the (field, true)
        /// shape; note that Accumulate_turnover_* and Accumulated_turnover_* are distinct
        /// spellings, so a search on one prefix misses the other.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_PARCEL_LAST_YEAR, true)]
        public double? Accumulate_turnover_parcel_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_PARCEL_THIS_YEAR, true)]
        public double? Accumulate_turnover_parcel_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_TOTAL_LAST_YEAR, true)]
        public double? Accumulate_turnover_total_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_TOTAL_THIS_YEAR, true)]
        public double? Accumulate_turnover_total_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_LAST_YEAR, true)]
        public double? Accumulated_quantity_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_PARCEL_LAST_YEAR, true)]
        public double? Accumulated_quantity_parcel_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_PARCEL_THIS_YEAR, true)]
        public double? Accumulated_quantity_parcel_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_THIS_YEAR, true)]
        public double? Accumulated_quantity_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_TOTAL_LAST_YEAR, true)]
        public double? Accumulated_quantity_total_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_QUANTITY_TOTAL_THIS_YEAR, true)]
        public double? Accumulated_quantity_total_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_LAST_YEAR, true)]
        public double? Accumulated_turnover_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_ACCUMULATED_TURNOVER_THIS_YEAR, true)]
        public double? Accumulated_turnover_this_year { get; set; }

        /// <summary>
        /// Bar_code is text, while Bar_code_type below is a double? using the four-argument form
        /// with 1 and 0; Bar_code_type_string near the end is a separate string with no Visma
        /// attribute.
        /// </summary>
        [Visma(32, ExcelFields.ARTICLE_BARCODE, false)]
        public string Bar_code { get; set; }

        [Visma(1, ExcelFields.ARTICLE_BARCODETYPE, 0, false)]
        public double? Bar_code_type { get; set; }

        [Visma(ExcelFields.ARTICLE_CLOSING_FLAG, false)]
        public bool? Closing_flag { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_LAST_YEAR, true)]
        public double? Contribution_degree_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_PARCEL_LAST_YEAR, true)]
        public double? Contribution_degree_parcel_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_PARCEL_THIS_YEAR, true)]
        public double? Contribution_degree_parcel_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_THIS_YEAR, true)]
        public double? Contribution_degree_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_TOTAL_LAST_YEAR, true)]
        public double? Contribution_degree_total_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_DEGREE_TOTAL_THIS_YEAR, true)]
        public double? Contribution_degree_total_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_LAST_YEAR, true)]
        public double? Contribution_margin_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_PARCEL_LAST_YEAR, true)]
        public double? Contribution_margin_parcel_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_PARCEL_THIS_YEAR, true)]
        public double? Contribution_margin_parcel_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_THIS_YEAR, true)]
        public double? Contribution_margin_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_TOTAL_LAST_YEAR, true)]
        public double? Contribution_margin_total_last_year { get; set; }

        [Visma(ExcelFields.ARTICLE_CONTRIBUTION_MARGIN_TOTAL_THIS_YEAR, true)]
        public double? Contribution_margin_total_this_year { get; set; }

        [Visma(ExcelFields.ARTICLE_DISPOSABLE_IN_STOCK, true)]
        public double? Disposable_in_stock { get; set; }

        [Visma(160, ExcelFields.ARTICLE_DOCUMENTPATH, false)]
        public string Document_path { get; set; }

        /// <summary>
        /// Estimated_cargo_fee, Estimated_other, Estimated_purchase_price and Price (with 12) are
        /// the only properties using the (number, field, flag, flag) shape, each passing true then
        /// false.
        /// </summary>
        [Visma(13, ExcelFields.ARTICLE_ESTIMATED_CARGO_FEE, true, false)]
        public double? Estimated_cargo_fee { get; set; }

        [Visma(13, ExcelFields.ARTICLE_ESTIMATED_OTHER, true, false)]
        public double? Estimated_other { get; set; }

        [Visma(13, ExcelFields.ARTICLE_ESTIMATED_PURCHASE_PRICE, true, false)]
        public double? Estimated_purchase_price { get; set; }

        [Visma(ExcelFields.ARTICLE_ESTIMATED_TOTAL_PURCHASE_PRICE, true)]
        public double? Estimated_total_purchase_price { get; set; }

        [Visma(10, ExcelFields.ARTICLE_EXPORTCODE, false)]
        public string Export_code { get; set; }

        [Visma(6, ExcelFields.ARTICLE_ARTICLEGROUP, false)]
        public string Group { get; set; }

        /// <summary>
        /// Image_path is a string with no leading number, unlike Document_path above, which carries
        /// 160.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_IMAGE_PATH, true)]
        public string Image_path { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_ACCUMULATE, true)]
        public double? Inventory_accumulate { get; set; }

        /// <summary>
        /// Inventory_date and Invoice_date are strings, while Price_calculation_date,
        /// Inventory_date_temp and Price_change_date further down are DateTime?, so code reading
        /// both groups must handle two types.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_INVENTORY_DATE, true)]
        public string Inventory_date { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_DIFFERENCE, true)]
        public double? Inventory_difference { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_QUANTITY, true)]
        public double? Inventory_quantity { get; set; }

        [Visma(ExcelFields.ARTICLE_INVOICE_DATE, true)]
        public string Invoice_date { get; set; }

        [Visma(24, ExcelFields.ARTICLE_LAND_OF_ORIGIN, false)]
        public string Land_of_origin { get; set; }

        [Visma(4, ExcelFields.ARTICLE_LAND_OF_ORIGIN_CODE, false)]
        public string Land_of_origin_code { get; set; }

        [Visma(ExcelFields.ARTICLE_LAST_PURCHASEPRICE, true)]
        public double? Last_purchase_price { get; set; }

        /// <summary>
        /// Maximum_order, Minimum_order, Order_point and Quantity_in_stock share the arguments 14
        /// and 4; Weight and Volume use 9 and 3, Time_of_delivery 3 and 0.
        /// </summary>
        [Visma(14, ExcelFields.ARTICLE_MAXORDER, 4, false)]
        public double? Maximum_order { get; set; }

        [Visma(14, ExcelFields.ARTICLE_MINORDER, 4, false)]
        public double? Minimum_order { get; set; }

        [Visma(60, ExcelFields.ARTICLE_NAME, false)]
        public string Name { get; set; }

        [Visma(60, ExcelFields.ARTICLE_NAMEX, false)]
        public string Name_x { get; set; }

        /// <summary>
        /// Bound to ARTICLE_DONOTCREATERESIDUALNOTE; the field constant, not the property name, is
        /// what ties it to its field.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_DONOTCREATERESIDUALNOTE, false)]
        public bool? Note_of_outstanding_articles { get; set; }

        /// <summary>
        /// Number has no leading number in its attribute and is the only value ToString shows.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_NUMBER, false)]
        public string Number { get; set; }

        [Visma(14, ExcelFields.ARTICLE_ORDER_POINT, 4, false)]
        public double? Order_point { get; set; }

        [Visma(ExcelFields.ARTICLE_ORDERED_QUANTITY, true)]
        public double? Ordered_quantity { get; set; }

        [Visma(ExcelFields.ARTICLE_PARCEL, true)]
        public string Parcel { get; set; }

        /// <summary>
        /// Place_in_stock maps to ARTICLE_STOCKLOCATION, as Group maps to ARTICLE_ARTICLEGROUP and
        /// Supplier_number to ARTICLE_MAIN_SUPPLIER_NR, so look fields up by the constant rather
        /// than by the property name.
        /// </summary>
        [Visma(25, ExcelFields.ARTICLE_STOCKLOCATION, false)]
        public string Place_in_stock { get; set; }

        [Visma(12, ExcelFields.ARTICLE_PRICE, true, false)]
        public double? Price { get; set; }

        [Visma(8, ExcelFields.ARTICLE_PRICELIST, false)]
        public string Price_list { get; set; }

        [Visma(14, ExcelFields.ARTICLE_QUANTITY_IN_STOCK, 4, false)]
        public double? Quantity_in_stock { get; set; }

        [Visma(ExcelFields.ARTICLE_QUANTITY_RESERVED, true)]
        public double? Quantity_reserved { get; set; }

        [Visma(60, ExcelFields.ARTICLE_REMARK1, false)]
        public string Remark1 { get; set; }

        [Visma(60, ExcelFields.ARTICLE_REMARK2, false)]
        public string Remark2 { get; set; }

        [Visma(16, ExcelFields.ARTICLE_SHORTNAME, false)]
        public string Short_name { get; set; }

        [Visma(8, ExcelFields.ARTICLE_SORT_ORDER, false)]
        public string Sort_order { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_GOODS, false)]
        public bool? Stock_goods { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE, true)]
        public double? Stock_value { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_INACTIVE, true)]
        public bool? Stock_value_inactive { get; set; }


        [Visma(16, ExcelFields.ARTICLE_MAIN_SUPPLIER_NR, false)]
        public string Supplier_number { get; set; }

        /// <summary>
        /// Main_supplier_price is a string, unlike Price and Last_purchase_price, which are
        /// double?.
        /// </summary>
        [Visma(16, ExcelFields.ARTICLE_MAIN_SUPPLIER_PRICE, true)]
        public string Main_supplier_price { get; set; }

        [Visma(40, ExcelFields.ARTICLE_MAIN_SUPPLIER_ARTICLE_NUMBER, true)]
        public string Main_supplier_artnr { get; set; }

        [Visma(16, ExcelFields.ARTICLE_SUPPLIER_NAME, true)]
        public string Main_supplier_name { get; set; }

        [Visma(3, ExcelFields.ARTICLE_TIMEOFDELIVERY, 0, false)]
        public double? Time_of_delivery { get; set; }

        [Visma(ExcelFields.ARTICLE_TIMESTAMP, true)]
        public string Timestamp { get; set; }

        [Visma(ExcelFields.ARTICLE_TURNOVER_RATE, true)]
        public string Turnover_rate { get; set; }

        [Visma(1, ExcelFields.ARTICLE_TYPE, false)]
        public string Type { get; set; }

        [Visma(ExcelFields.ARTICLE_TYPE_OF_ARTICLE, true)]
        public string Type_of_article { get; set; }

        [Visma(4, ExcelFields.ARTICLE_UNIT_CODE, false)]
        public string Unit_code { get; set; }

        [Visma(ExcelFields.ARTICLE_WEBSHOP, false)]
        public bool? Webshop { get; set; }

        [Visma(9, ExcelFields.ARTICLE_WEIGHT, 3, false)]
        public double? Weight { get; set; }

        [Visma(9, ExcelFields.ARTICLE_VOLUME, 3, false)]
        public double? Volume { get; set; }

        [Visma(ExcelFields.ARTICLE_INACTIVE, false)]
        public bool? Inactive { get; set; }

        [Visma(4, ExcelFields.ARTICLE_TAX_REDUCTION_TYPE, false)]
        public string Tax_reduction_types_id { get; set; }

        /// <summary>
        /// The internal setter lets code outside this assembly read VATPercentage but not assign it
        /// directly.
        /// </summary>
        [Visma(3, ExcelFields.ARTICLE_VAT_PERCENTAGE, true)]
        public double? VATPercentage { get; internal set; }


        /// <summary>
        /// From here to the end of the region every property uses only the (field, true) shape.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_TEMP, true)]
        public double? Stockvalue_temp { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_INVALID_FLAG, true)]
        public bool? Stockvalue_invalid_flag { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_QTY, true)]
        public double? Stockvalue_qty { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_QTY_TEMP, true)]
        public double? Stockvalue_qty_temp { get; set; }

        [Visma(ExcelFields.ARTICLE_STOCK_VALUE_BACK_DATED_VAL, true)]
        public double? Stockvalue_back_dated_val { get; set; }

        [Visma(ExcelFields.ARTICLE_BACK_DATED_QTY, true)]
        public double? Stockvalue_back_dated_qty { get; set; }

        [Visma(ExcelFields.ARTICLE_BACK_DATED, true)]
        public bool? Back_dated { get; set; }

        [Visma(ExcelFields.ARTICLE_ESTIMATED_PURCHASE_PRICE_NEW, true)]
        public double? Estimated_purchase_price_new { get; set; }

        [Visma(ExcelFields.ARTICLE_ESTIMATED_FREIGHT_NEW, true)]
        public double? Estimated_freight_new { get; set; }

        [Visma(ExcelFields.ARTICLE_ESTIMATED_OTHER_NEW, true)]
        public double? Estimated_other_new { get; set; }

        [Visma(ExcelFields.ARTICLE_PRICE_CALCULATION_DATE, true)]
        public DateTime? Price_calculation_date { get; set; }

        [Visma(ExcelFields.ARTICLE_PRICE_CALCULATION_FLAG, true)]
        public bool? Price_calculation_flag { get; set; }

        [Visma(ExcelFields.ARTICLE_IMAGE_DELETED, true)]
        public bool? Image_del { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_QTY_TEMP, true)]
        public double? Inventory_qty_temp { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_DATE_TEMP, true)]
        public DateTime? Inventory_date_temp { get; set; }

        [Visma(ExcelFields.ARTICLE_IN_STOCK_TEMP, true)]
        public double? In_stock_temp { get; set; }

        [Visma(ExcelFields.ARTICLE_INVENTORY_FLAG, true)]
        public bool? Inventory_flag { get; set; }

        [Visma(ExcelFields.ARTICLE_PRICE_CHANGE_DATE, true)]
        public DateTime? Price_change_date { get; set; }

        [Visma(ExcelFields.ARTICLE_INCOMING_QTY, true)]
        public double? Incoming_qty { get; set; }

        [Visma(ExcelFields.ARTICLE_INCOMING_DELIVERY_DELAY, true)]
        public double? Incoming_delivery_delay { get; set; }

        /// <summary>
        /// Notes is the only property that also carries a Description attribute.
        /// </summary>
        [Visma(ExcelFields.ARTICLE_NOTES, true)]
        [Description("Anteckningar")]
        public string Notes { get; set; }

        /// <summary>
        /// These four bind to CUSTOMER_* constants rather than ARTICLE_* ones and have internal
        /// setters, so outside code can read but not directly assign them.
        /// </summary>
        [Visma(ExcelFields.CUSTOMER_SPECIFIC_PRICE, true)]
        public double? CustomerPrice { get; internal set; }

        [Visma(ExcelFields.CUSTOMER_SPECIFIC_PRICELIST, true)]
        public double? GuiRequestedPricelistPrice { get; internal set; }

        [Visma(ExcelFields.CUSTOMER_SPECIFIC_DISCOUNT, true)]
        public double? CustomerDiscountAtDiscountAgreement { get; internal set; }

        [Visma(ExcelFields.CUSTOMER_SPECIFIC_PRICELIST_DEFINED, true)]
        public double? CustomerPricelistPriceDefined { get; internal set; }

        #endregion

        /// <summary>
        /// Sits outside the Properties region and has no Visma attribute; its internal setter keeps
        /// direct assignment inside this assembly.
        /// </summary>
        public string Bar_code_type_string { get; internal set; }

        /// <summary>
        /// The private setter means outside code can read and add to the list but cannot replace
        /// it; the constructor supplies an empty list so no null check is needed right after
        /// construction.
        /// </summary>
        public List<ExtendedFieldValue> ExtendedFieldValues { get; private set; }
        /// <summary>
        /// Both CreateFrom overloads go through this constructor, so models built either way start
        /// with an empty ExtendedFieldValues.
        /// </summary>
        public ArticleModel() : base()
        {
            this.ExtendedFieldValues = new List<ExtendedFieldValue>();
        }


        /// <summary>
        /// Builds a fresh model and passes the Article as first argument and the new model as
        /// second to ReflectObject.
        /// </summary>
        public static ArticleModel CreateFrom(Article vmodel)
        {
            ArticleModel model = new ArticleModel();
            ReflectionHelper.ReflectObject(vmodel, model);

            return model;
        }

        /// <summary>
        /// Runs the same copy as CreateFrom(Article) but into this existing instance, so references
        /// already held to it see the new values.
        /// </summary>
        public void AddFrom(Article vmodel)
        {
            ReflectionHelper.ReflectObject(vmodel, this);
        }


        /// <summary>
        /// Argument order here is model first, DataRow second, the reverse of the Article
        /// overloads; the compile-time argument types pick which ReflectObject overload runs, so
        /// swapping them would pick another overload or fail to compile.
        /// </summary>
        internal static ArticleModel CreateFrom(DataRow r)
        {
            ArticleModel model = new ArticleModel();
            ReflectionHelper.ReflectObject(model, r);
            return model;
        }



        /// <summary>
        /// String concatenation turns a null Number into an empty string, so an unfilled model
        /// prints as "ArtNr: " and one with Number "1001" as "ArtNr: 1001".
        /// </summary>
        public override string ToString()
        {
            return ("ArtNr: " + Number);
        }
    }
}
