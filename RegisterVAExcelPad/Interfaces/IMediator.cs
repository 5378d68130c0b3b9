namespace RegisterVAExcelPad.Interfaces
{
    /// <summary>
    /// A mediator between an Excel file and Visma. Every mediator reads its file this way; the
    /// other steps differ per register. Callers dispose it, which clears the register caches.
    /// </summary>
    public interface IMediator : System.IDisposable
    {
        void LoadFromExcel(string path);
        void LoadFromExcel(string path, string sheet);
    }
}
