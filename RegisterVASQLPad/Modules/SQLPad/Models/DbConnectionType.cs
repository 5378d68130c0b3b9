/*
 * Connection kinds; SwitchConnection builds a helper for all but Salary.
 */
namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public enum DbConnectionType
    {
        AdminFromSettings,

        AdminCommon,

        AdminCustom,

        Salary,
    }
}
