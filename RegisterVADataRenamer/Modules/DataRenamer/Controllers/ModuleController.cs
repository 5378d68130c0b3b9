/*
 * Provides a static entry point for command-line parameters; HandleCommandLineParams has an empty
 * body, so calling it changes nothing.
 */
using BELNOLIOCommonClasses.Helpers;
using RegisterVADataRenamer.Modules.DataRenamer;
using RegisterVADataRenamer.Modules.DataRenamer.Models;
using System.Security.Policy;
using System.Windows.Forms;

namespace RegisterVADataRenamer.Modules.DataRenamer.Controllers
{
    public class ModuleController
    {
        public static void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
        }
    }
}
