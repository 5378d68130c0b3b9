/*
 * Records one supplier import for a history list: local construction time, the save results behind
 * the ResultsDisplay summary for the Suppliers registry, and the imported path with its file name.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using System.IO;

namespace RegisterVAExcelPad.Models.History
{
    public class SupplierImportHistory
    {
        public SupplierImportHistory(SaveToVismaResultsModel res, string path)
        {
            this.ResultModel = res;
            this.Timestamp = DateTime.Now;
            try
            {
                // File goes first, so an exception from GetFileName leaves File and Path null; it
                // is logged and the constructor returns normally.
                File = System.IO.Path.GetFileName(path);
                Path = path;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to set filename from path", e);
            }

        }

        /// <summary>
        /// The public setter means the construction time can be replaced or cleared.
        /// </summary>
        [DisplayName("Tidpunkt")]
        public DateTime? Timestamp { get; set; }

        [Browsable(false)]
        public bool Success { get; private set; }

        [Browsable(false)]
        public SaveToVismaResultsModel ResultModel { get; private set; }

        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                // Built afresh on every read from four CountAction calls, with no null check on
                // ResultModel; counts 6, 2, 0, 1 give "Skapade: 6, Uppdaterade: 2,Hoppade: 0,
                // Avbrutna: 1".
                return $"Skapade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Add, RegisterVACommon.E.ExcelPadRegistrys.Suppliers)}, " +
                    $"Uppdaterade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Replace, RegisterVACommon.E.ExcelPadRegistrys.Suppliers)}," +
                    $"Hoppade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Skip, RegisterVACommon.E.ExcelPadRegistrys.Suppliers)}, " +
                    $"Avbrutna: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Cancel, RegisterVACommon.E.ExcelPadRegistrys.Suppliers)}";
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
