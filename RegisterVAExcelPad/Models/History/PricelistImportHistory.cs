/*
 * Records one price-list import for a history list; the constructor stores the save results and
 * local time, and ResultsDisplay reads the results for the Pricelists registry each time it is
 * shown.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using System.IO;

namespace RegisterVAExcelPad.Models.History
{
    public class PricelistImportHistory
    {
        public PricelistImportHistory(SaveToVismaResultsModel res, string path)
        {
            this.ResultModel = res;
            this.Timestamp = DateTime.Now;
            try
            {
                // A throw from GetFileName skips Path as well, leaving both null, and is only
                // logged.
                File = System.IO.Path.GetFileName(path);
                Path = path;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to set filename from path", e);
            }

        }

        [DisplayName("Tidpunkt")]
        public DateTime? Timestamp { get; private set; }


        [Browsable(false)]
        public SaveToVismaResultsModel ResultModel { get; private set; }

        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                // Makes four CountAction calls per read, for Add, Replace, Skip and Cancel;
                // ResultModel is stored unchecked and there is no null guard here. Counts 1, 0, 3,
                // 0 give "Skapade: 1, Uppdaterade: 0,Hoppade: 3, Avbrutna: 0".
                return $"Skapade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Add, RegisterVACommon.E.ExcelPadRegistrys.Pricelists)}, " +
                    $"Uppdaterade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Replace, RegisterVACommon.E.ExcelPadRegistrys.Pricelists)}," +
                    $"Hoppade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Skip, RegisterVACommon.E.ExcelPadRegistrys.Pricelists)}, " +
                    $"Avbrutna: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Cancel, RegisterVACommon.E.ExcelPadRegistrys.Pricelists)}";
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
