/*
 * Declares an empty class with no members or behavior of its own.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class ModuleCmdLines
    {
    }
}
