/*
 * Records one contact import for a history list: the save result, the local time and the file's
 * name and path. Grids show ResultsDisplay, which counts created, updated, skipped and failed
 * actions for the contact registry, while ResultModel stays hidden. Timestamp has a public setter,
 * so callers can replace the creation time.
 */
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using BELNOLIOCommonClasses.Logging;
using System.IO;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Models.History
{
    public class ContactImportHistory
    {
        public ContactImportHistory(RegisterVAExcelPad.Models.Results.SaveToVismaResultsModel res, string path)
        {
           ResultModel = res;
            Timestamp = DateTime.Now;
            // If GetFileName throws, File and Path both stay null and the error is logged only at
            // debug level.
            try
            {
                File = System.IO.Path.GetFileName(path);
                Path = path;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to set filename from path", e);
            }
        }

        [DisplayName("Tidpunkt")]
        public DateTime? Timestamp { get; set; }


        [Browsable(false)]
        public bool Success { get; private set; }


        [Browsable(false)]
        public RegisterVAExcelPad.Models.Results.SaveToVismaResultsModel ResultModel
        {
            get;
            private set;
        }

        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                // ResultModel must be non-null when this is read, as it is dereferenced with no
                // check; the counts appear as "Skapade: n, Uppdaterade: n,Hoppade: n, Avbrutna:
                // n".
                return
                       string.Format("Skapade: {0}, ", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.CREATED, RegisterVACommon.E.ExcelPadRegistrys.CONTACT))+
                       string.Format("Uppdaterade: {0},", ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATED, RegisterVACommon.E.ExcelPadRegistrys.CONTACT))+
                       string.Format("Hoppade: {0}, ", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.SKIP, RegisterVACommon.E.ExcelPadRegistrys.CONTACT))+
                       string.Format("Avbrutna: {0}", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.FAILED, RegisterVACommon.E.ExcelPadRegistrys.CONTACT));              
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
