/*
 * Discount agreement model whose fields are those returned for the DISCOUNTAGREEMENT prefix. The
 * constructor starts with no data rows and sets no building rules. It orders the default fields
 * with DISCOUNTAGREEMENT_ROW_TYPE first and the rest in their returned order.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using BELNOLIOCommonClasses.Logging;
using System.Data;
using RegisterVAExcelPad.Models.Excel.ExcelItems;

namespace RegisterVAExcelPad.Models.Excel.ExcelModels {
    public class ExcelDiscountAgreementModel : AbstractExcelModel  {

        public ExcelDiscountAgreementModel() {
            DataItems = new List<Excel.ExcelItems.ExcelDataItem>();
            AddDefaults();
            buildingrules = new E.TemplateBuildingRules[] { };
        }
        private void AddDefaults() {
            try {
                var fields = Helpers.EnumsHelper.GetExcelFields(Prefix);
                // If that field is not among the returned ones, FirstOrDefault yields the enum's
                // default value, which then leads the array; a failure here is only logged and
                // leaves defaultFields null.
                var topitem = fields.Where(x => x == E.ExcelFields.DISCOUNTAGREEMENT_ROW_TYPE).FirstOrDefault();
                var temp = new List<E.ExcelFields>();

                temp.Add(topitem);
                temp = temp.Concat(fields.Where(x => x != topitem)).ToList();
                defaultFields = temp.ToArray();
            } catch (Exception ex) {
                LogController.Instance.ItemError("Unable to add defaults", ex);
            }
        }

        public override string Prefix {
            get {
                return "DISCOUNTAGREEMENT";
            }
        }
    }
}
