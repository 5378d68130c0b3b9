/*
 * Records one purchase-price import for a history list, keeping the save results and local
 * construction time; ResultsDisplay summarises the results as counts per action in the
 * PurchasePrices registry.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using System.IO;

namespace RegisterVAExcelPad.Models.History
{
    public class ImportPurchasePricesHistory
    {
        public ImportPurchasePricesHistory(SaveToVismaResultsModel res, string path)
        {
            this.ResultModel = res;
            this.Timestamp = DateTime.Now;
            try
            {
                // Because Path is set after File, a throw from GetFileName leaves both null; the
                // exception is logged, not rethrown.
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
               
        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                // Only this history type checks for a missing result: a null ResultModel shows
                // "Okänt fel" instead of calling CountAction.
                if (ResultModel == null) return "Okänt fel";

                // Counts are fetched anew on each read, one CountAction call per action; counts 2,
                // 4, 1, 0 give "Skapade: 2, Uppdaterade: 4,Hoppade: 1, Avbrutna: 0".
                return $"Skapade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Add, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices)}, " +
                       $"Uppdaterade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Replace, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices)}," +
                       $"Hoppade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Skip, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices)}, " +
                       $"Avbrutna: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Cancel, RegisterVACommon.E.ExcelPadRegistrys.PurchasePrices)}";
               
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
        public SaveToVismaResultsModel ResultModel { get; private set; }
    }
}
