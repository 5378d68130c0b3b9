/*
 * Builds the column layout for customer price list spreadsheets from three field groups in a fixed
 * order. First come a chosen set of CUSTOMER fields with CUSTOMER_NUMBER at the front, then every
 * ARTICLE field with ARTICLE_NUMBER at the front, then every LANGUAGE field. The constructor
 * starts an empty row list and sets no template building rules. An exception anywhere in
 * AddDefaults is logged and leaves defaultFields as it was.
 */
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using RegisterVAExcelPad.Attributes;
namespace RegisterVAExcelPad.Models.Excel.ExcelModels
{
    public class ExcelCustomerPricelistModel: ExcelFileModel
    {
        public ExcelCustomerPricelistModel()
        {
            DataItems = new List<ExcelItems.ExcelDataItem>();
            AddDefaults();           
            buildingrules = new E.TemplateBuildingRules[] { };
        }

        private void AddDefaults()
        {
            try
            {
                List<E.ExcelFields> fields = new List<E.ExcelFields>();
                // Only these customer fields are kept, and they appear in the order EnumsHelper
                // returns them, not in this set's order.
                HashSet<E.ExcelFields> ctoinclude = new HashSet<E.ExcelFields>() {
                    E.ExcelFields.CUSTOMER_NAME,
                    E.ExcelFields.CUSTOMER_NUMBER,
                    E.ExcelFields.CUSTOMER_ORGNUMBER,
                    E.ExcelFields.CUSTOMER_PRICELIST,
                    E.ExcelFields.CUSTOMER_CURRENCY,
                    E.ExcelFields.CUSTOMER_CATEGORY,
                    E.ExcelFields.CUSTOMER_TIMESTAMP,
                    E.ExcelFields.CUSTOMER_SPECIFIC_PRICE,E.ExcelFields.CUSTOMER_SPECIFIC_PRICELIST,E.ExcelFields.CUSTOMER_SPECIFIC_PRICELIST_DEFINED,E.ExcelFields.CUSTOMER_SPECIFIC_MULTIPLIER,E.ExcelFields.CUSTOMER_SPECIFIC_DISCOUNT
                };

                var enumlist = EnumsHelper.GetExcelFields(Prefix);
                var relevant_customer_fields = enumlist.Where(x => ctoinclude.Contains(x)).ToArray();

                var topitem = relevant_customer_fields.Where(x => x == E.ExcelFields.CUSTOMER_NUMBER).FirstOrDefault();
                fields.Add(topitem);
                // Except also removes duplicates, so each remaining customer field appears once
                // after CUSTOMER_NUMBER.
                fields.AddRange(relevant_customer_fields.Except(new[] { topitem }));

                var enum_article = EnumsHelper.GetExcelFields("ARTICLE");
                var topitemarticle = enum_article.Where(x => x == E.ExcelFields.ARTICLE_NUMBER).FirstOrDefault();
                fields.Add(topitemarticle);
                // The article fields start right after the customer fields: for [ARTICLE_NAME,
                // ARTICLE_NUMBER] the list gains ARTICLE_NUMBER, then ARTICLE_NAME.
                fields.AddRange(enum_article.Except(new[] { topitemarticle }));


                // Language fields are added as returned, with no field moved to the front.
                E.ExcelFields[] languageFields = EnumsHelper.GetExcelFields("LANGUAGE").ToArray();
                fields.AddRange(languageFields);

                defaultFields = fields.ToArray();
            }
            catch (Exception e)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError("Unable to add defaults", e);
            }
        }

        public override string Prefix
        {
            get
            {
                return "CUSTOMER";
            }
        }

    }
}
