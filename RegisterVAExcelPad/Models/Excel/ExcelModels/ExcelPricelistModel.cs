/*
 * Price list model using the fields returned for the PRICELIST prefix. Construction leaves the row
 * list empty and sets no building rules. The default order puts PRICELIST_CODE first and keeps the
 * returned order for every other field.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using BELNOLIOCommonClasses.Logging;
using System.Data;
using RegisterVAExcelPad.Models.Excel.ExcelItems;

namespace RegisterVAExcelPad.Models.Excel.ExcelModels {
    public class ExcelPricelistModel : AbstractExcelModel {

        public ExcelPricelistModel() {
            DataItems = new List<Excel.ExcelItems.ExcelDataItem>();
            AddDefaults();
            buildingrules = new E.TemplateBuildingRules[] {};
        }
        private void AddDefaults() {
            try {
                var fields = Helpers.EnumsHelper.GetExcelFields(Prefix);
                var topitem = fields.Where(x => x == E.ExcelFields.PRICELIST_CODE).FirstOrDefault();
                var temp = new List<E.ExcelFields>();

                temp.Add(topitem);
                // The lead field is filtered out of the remainder so it appears once; if anything
                // throws, the error is logged and defaultFields remains null.
                temp = temp.Concat(fields.Where(x => x != topitem)).ToList();
                defaultFields = temp.ToArray();
            } catch (Exception ex) {
                LogController.Instance.ItemError("Unable to add defaults", ex);
            }
        }

        public override string Prefix {
            get {
                return "PRICELIST";
            }
        }
    }
}
