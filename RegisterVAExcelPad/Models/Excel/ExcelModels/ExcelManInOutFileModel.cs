/*
 * Manual in/out model whose fields are those returned for the MANINOUT prefix. The constructor
 * creates an empty row list and an empty rule array. It places ARTICLE_NUMBER ahead of the other
 * fields, which keep their returned order, to form the defaults.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVAExcelPad.Models.Excel.ExcelModels {
    public class ExcelManInOutFileModel : AbstractExcelModel {

        public ExcelManInOutFileModel() {
            DataItems = new List<Excel.ExcelItems.ExcelDataItem>();
            AddDefaults();
            buildingrules = new E.TemplateBuildingRules[] {};
        }
        private void AddDefaults() {
            try {
                var fields = Helpers.EnumsHelper.GetExcelFields(Prefix);
                var topitem = fields.Where(x => x == E.ExcelFields.ARTICLE_NUMBER).FirstOrDefault();
                var temp = new List<E.ExcelFields>();

                temp.Add(topitem);
                // The lead field is excluded from the remainder so it is not listed twice; an
                // exception is logged and defaultFields stays null.
                temp = temp.Concat(fields.Where(x => x != topitem)).ToList();
                defaultFields = temp.ToArray();
            } catch (Exception ex) {
                LogController.Instance.ItemError("Unable to add defaults", ex);
            }
        }

        public override string Prefix {
            get {
                return "MANINOUT";
            }
        }
    }
}
