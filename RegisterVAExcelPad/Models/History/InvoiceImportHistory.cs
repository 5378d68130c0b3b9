/*
 * Invoice import history entry that adds nothing of its own and hands the save results and path
 * unchanged to the article import history base.
 */
using RegisterVAExcelPad.Models.Results;

namespace RegisterVAExcelPad.Models.History
{
    public class InvoiceImportHistory : ArticleImportHistory
    {
        public InvoiceImportHistory(SaveToVismaResultsModel res, string path): base(res, path)
        {
        }
    }
}
