/*
 * Declares an empty model class for the module, holding no members.
 */
using BELNOLIOCommonClasses.Helpers;

namespace RegisterVAExcelPad.Modules.Models
{
    public class ModuleCmdLines
    {
    }
}
