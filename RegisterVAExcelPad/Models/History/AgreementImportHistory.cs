/*
 * Records one agreement import for a history list: the save result, the local time the entry was
 * made, and the file's name and full path. The attributes set how bound grids show it, with
 * captions for Timestamp, ResultsDisplay and File, ResultModel hidden, and ResultsDisplay summing
 * the created, updated, skipped and failed counts for the agreement file registry.
 */
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using BELNOLIOCommonClasses.Logging;
using System.IO;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Models.History
{
    public class AgreementImportHistory
    {
        public AgreementImportHistory(RegisterVAExcelPad.Models.Results.SaveToVismaResultsModel res, string path)
        {
           ResultModel = res;
            Timestamp = DateTime.Now;
            // If GetFileName throws on an invalid path, File and Path both stay null, because Path
            // is set after it, and the error is only logged at debug level. A null path gives a
            // null file name without an exception.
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
        public DateTime? Timestamp
        {
            get;
            private set;
        }
     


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
                if (ResultModel == null)
                {
                    return "Okänt fel";
                }
                // Counts 3, 1, 0 and 2 give "Skapade: 3, Uppdaterade: 1,Hoppade: 0, Avbrutna: 2";
                // a null ResultModel gives a fixed text instead of reading counts.
                return
                       string.Format("Skapade: {0}, ", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.CREATED, RegisterVACommon.E.ExcelPadRegistrys.AGREEMENTFILE))+
                       string.Format("Uppdaterade: {0},", ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.UPDATED, RegisterVACommon.E.ExcelPadRegistrys.AGREEMENTFILE))+
                       string.Format("Hoppade: {0}, ", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.SKIP, RegisterVACommon.E.ExcelPadRegistrys.AGREEMENTFILE))+
                       string.Format("Avbrutna: {0}", ResultModel.CountAction( RegisterVACommon.E.ExcelPadAddUpdateAction.FAILED, RegisterVACommon.E.ExcelPadRegistrys.AGREEMENTFILE));              
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
