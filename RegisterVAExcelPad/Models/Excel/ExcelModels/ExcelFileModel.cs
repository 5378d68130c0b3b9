/*
 * Article model whose fields come from the ARTICLE prefix and whose default field list depends on
 * access. In administrator mode, or when the Excel import/export licence enables the feature tied
 * to Modules.ALLA_FALT, AddDefaultsAll offers every field. Otherwise AddDefaultsLimited keeps only
 * fields whose name attribute has no Version or Version 0. Both put ARTICLE_NUMBER first, and the
 * constructor then sets the single ARTICLE_PRICELISTS_QTY_ALL building rule.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Exceptions;
using RegisterVAExcelPad.DataTypes;
using RegisterVAExcelPad.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Attributes;
using RegisterVACommon;

namespace RegisterVAExcelPad.Models.Excel.ExcelModels {
    public class ExcelFileModel : AbstractExcelModel {
        /// <summary>
        /// Length of the default list in mapping mode 2, with ARTICLE_NUMBER included.
        /// </summary>
        public const int NumberOfStandardFields = 34;

        public ExcelFileModel() {
            DataItems = new List<ExcelDataItem>();
            var licence = Globals.GetExcelImExportLicense();

            // Administrator mode short-circuits the condition, so the licence feature is not
            // checked in that mode.
            if (Globals.Instance.AdministratorMode || licence.GetFeatureAsBool(ExcelEnumHelper.GetAttribute<ModuleAttribute>((Enum)E.Modules.ALLA_FALT)?.Feature)) {
                AddDefaultsAll();
            } else  {
                AddDefaultsLimited();
            }
            buildingrules = new E.TemplateBuildingRules[] { E.TemplateBuildingRules.ARTICLE_PRICELISTS_QTY_ALL };
        }
        
        protected void AddDefaultsAll() {
            try {
                var fields = EnumsHelper.GetExcelFields(Prefix);
                var topitem = fields.Where(x => x == E.ExcelFields.ARTICLE_NUMBER).FirstOrDefault();
                var temp = new List<E.ExcelFields>();

                temp.Add(topitem);
                // In mapping mode 2 the other fields are sorted by their field order, and ties
                // keep their returned order because OrderBy is stable. The list is then cut to 34;
                // with 40 fields, ARTICLE_NUMBER plus the 33 lowest-ordered fields remain.
                if(Globals.Instance.Settings.ExportArticlesMappingMode == 2) {
                    temp = temp.Concat(fields.Where(x => x != topitem).OrderBy(q => GetOrder(q))).ToList();

                    var tmpArr = new E.ExcelFields[NumberOfStandardFields];
                    // CopyTo throws when fewer than 34 fields exist; the catch logs it and
                    // defaultFields is left unassigned.
                    temp.CopyTo(0,tmpArr, 0, NumberOfStandardFields);
                    
                    defaultFields = tmpArr;
                } else {
                    temp = temp.Concat(fields.Where(x => x != topitem)).ToList();
                    defaultFields = temp.ToArray();
                }
            }
            catch(Exception ex) {
                LogController.Instance.ItemError("Unable to add defaults", ex);
            }   
        }

        private int GetOrder(E.ExcelFields q) {
            return ExcelEnumHelper.GetExcelFieldOrder(q);
        }
        
        private void AddDefaultsLimited() {
            try {
                var fields = EnumsHelper.GetExcelFields(Prefix);
                // Fields whose attribute has a nonzero Version are dropped; a missing Version
                // counts as 0 through GetValueOrDefault.
                fields = fields.Select(x => new { Field = x, Attr = ExcelEnumHelper.GetExcelFieldNameAttribute(x) })
                    .Where(x => x.Attr.Version.GetValueOrDefault(0) == 0)
                    .Select(x => x.Field).ToList();
                var topitem = fields.Where(x => x == E.ExcelFields.ARTICLE_NUMBER).FirstOrDefault();
                var temp = new List<E.ExcelFields>();

                temp.Add(topitem);
                temp = temp.Concat(fields.Where(x => x != topitem)).ToList();
                defaultFields = temp.ToArray();
            }
            catch(Exception ex) {
                LogController.Instance.ItemError("Unable to add defaults", ex);
            }
        }

        public override string Prefix {
            get {
                return "ARTICLE";
            }
        }
    }
}
