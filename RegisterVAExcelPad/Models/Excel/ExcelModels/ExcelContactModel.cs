/*
 * Sets up the column layout for contact spreadsheets, with an empty row list and no template
 * building rules. AddDefaults puts CONTACT_ID first, ahead of the other fields EnumsHelper returns
 * for the CONTACT prefix, which keep their order.
 */
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using System;
using System.Collections.Generic;
using System.Linq;
using RegisterVAExcelPad.Attributes;
namespace RegisterVAExcelPad.Models.Excel.ExcelModels
{
    public class ExcelContactModel : AbstractExcelModel
    {
        public ExcelContactModel()
        {
            DataItems = new List<ExcelItems.ExcelDataItem>();
            AddDefaults();
            buildingrules = new E.TemplateBuildingRules[] { };
        }

        private void AddDefaults()
        {
            try
            {
               var fields =  EnumsHelper.GetExcelFields(Prefix);
                var topitem = fields.Where(x => x == E.ExcelFields.CONTACT_ID).FirstOrDefault();
                List<E.ExcelFields> newfields = new List<E.ExcelFields>();
                newfields.Add(topitem);
                // For returned fields [A, CONTACT_ID, B], the result is [CONTACT_ID, A, B]; an
                // exception is logged and leaves defaultFields unchanged.
                newfields = newfields.Concat(fields.Where(x=>x!=topitem)).ToList();

                defaultFields = newfields.ToArray();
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
                return "CONTACT";
            }
        }

    }

}
