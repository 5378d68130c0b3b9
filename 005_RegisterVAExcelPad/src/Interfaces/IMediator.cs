using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;

namespace RegisterVAExcelPad.Interfaces
{
    public interface IMediator
    {
        SaveToVismaResultsModel SaveToVisma();
        void SaveToExcel(string path);
        /// <summary>
        /// Without a template, the one-argument overload is used instead.
        /// </summary>
        void SaveToExcel(string path, ExportTemplate template);
        void SerializeToXML();
        void LoadFromVisma();
        /// <summary>
        /// The condition supplies a SQL WHERE fragment that narrows what is loaded.
        /// </summary>
        void LoadFromVisma(ICondition c);
        void LoadFromExcel(string path);
        void LoadFromExcel(string path, string sheet);
        IExcelFileModel GenerateExcelModel();
    }
}
