/*
 * Data holder for one purchase price: article, supplier, quantity, price, new price, change flag
 * and date, and currency. Most fields carry Visma attributes that tie them to Excel fields. An
 * instance can be filled through ReflectionHelper from an ADK PurchasePrice or from a DataRow.
 */
using BelnolioAdkLib.Helpers;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using System;
using System.Data;
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PurchasePriceModel : IPurchasePriceItemModel
    {
        [Visma(40, E.ExcelFields.PURCHASEPRICES_ARTICLE_NUMBER, false)]
        public string ArticleNumber { get; set; }
        [Visma(ExcelFields.PURCHASEPRICES_BASE, true)]
        public bool? Base { get; set; }
        [Visma(10, E.ExcelFields.PURCHASEPRICES_PRICE, true, false)]
        public double? Price { get; set; }
        /// <summary>
        /// PricePercent is the only property here with no Visma attribute.
        /// </summary>
        public Double? PricePercent { get; set; }
        [Visma(40, E.ExcelFields.PURCHASEPRICES_SUPPLIER_ARTICLE_NUMBER, false)]
        public string SupplierArticleNumber { get; set; }
        [Visma(16, E.ExcelFields.PURCHASEPRICES_SUPPLIER_NUMBER, false)]
        public string SupplierNumber { get; set; }
        [Visma(12, E.ExcelFields.PURCHASEPRICES_QUANTITY, false)]
        public double? Quantity { get; set; }

        [Visma(1, E.ExcelFields.PURCHASEPRICES_CHANGED, false)]
        public bool? Changed { get; set; }

        [Visma(ExcelFields.PURCHASEPRICES_CHANGED_DATE, true)]
        public DateTime? Change_date { get; set; }

        [Visma(10, E.ExcelFields.PURCHASEPRICES_NEW_PRICE, false)]
        public double? Price_new { get; set; }
        [Visma(ExcelFields.PURCHASEPRICES_CURRENCY, true)]
        public string Currency { get; set; }
        public PurchasePriceModel()
        {
        }
        /// <summary>
        /// Composite key of article and supplier number, e.g. "A100, S7". Quantity is not part of
        /// it, so all tiers of the same pair share one key.
        /// </summary>
        public string Key { get { return ArticleNumber + ", " + SupplierNumber; } }

        public override string ToString()
        {
            return string.Format("Artikelnummer: {0}, Leverantörsnummer: {1}, Staffling: {2}, Pris: {3}", ArticleNumber, SupplierNumber, Quantity, Price);
        }

        public void CreateFrom(BELNOLIO.Adk.Models.PurchasePrice m)
        {
            ReflectionHelper.ReflectObject(this, m);
        }

        public void CreateFrom(DataRow dr)
        {
            ReflectionHelper.ReflectObject(this, dr);
        }
    }
}
