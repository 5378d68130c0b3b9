/*
 * Records one article import for a history list, stamping local time at construction and keeping
 * the save results so that ResultsDisplay can summarise them per action.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using System.IO;

namespace RegisterVAExcelPad.Models.History
{
    public class ArticleImportHistory
    {
        public ArticleImportHistory(SaveToVismaResultsModel res, string path)
        {
            this.ResultModel = res;
            this.Timestamp = DateTime.Now;
            try
            {
                // If GetFileName throws, Path is never reached; because Path is get-only it can
                // then never be set and stays null.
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
                // Recomputed on every read with four CountAction calls filtered to the Articles
                // registry, e.g. counts 3, 1, 0, 2 give "Skapade: 3, Uppdaterade: 1,Hoppade: 0,
                // Avbrutna: 2". ResultModel is used here with no null check.
                return $"Skapade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Add, RegisterVACommon.E.ExcelPadRegistrys.Articles)}, " +
                    $"Uppdaterade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Replace, RegisterVACommon.E.ExcelPadRegistrys.Articles)}," +
                    $"Hoppade: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Skip, RegisterVACommon.E.ExcelPadRegistrys.Articles)}, " +
                    $"Avbrutna: {ResultModel.CountAction(RegisterVACommon.E.ExcelPadAddUpdateAction.Cancel, RegisterVACommon.E.ExcelPadRegistrys.Articles)}";
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; }
    }
}
