/*
 * Internal contract to load records by SQL and their children, then save all or chosen keys.
 */
using RegisterVAExcelPad.Models.Results;

namespace RegisterVAExcelPad.Interfaces
{
    internal interface IVisma
    {
        void LoadAllBySQL();
        SaveToVismaResultsModelItem[] SaveAll();
        void SaveMany(string[] keys);
        void LoadAllChildren();
    }
}
