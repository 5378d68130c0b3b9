/*
 * Enumerates two text layouts, comma-separated values and tab-separated columns, for choosing an
 * output format.
 */
using System.Windows.Forms;
using BELNOLIO.Adk;
using BELNOLIOCommonClasses.Logging;
using RegisterVASQLPad.SQLPad.Models;
using System.Data.OleDb;
using RegisterVASQLPad.Modules.SQLPad.Controllers;

namespace RegisterVASQLPad.SQLPad.Controllers
{
    public enum TextFormat
    {
        CSV,
        TabSeparated,
    }
}
