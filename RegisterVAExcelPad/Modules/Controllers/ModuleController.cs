/*
 * Gives the module a static handler for command-line parameters, with an empty body.
 */
using BELNOLIOCommonClasses.Helpers;

namespace RegisterVAExcelPad.Modules.Controllers
{
    public class ModuleController
    {
        public static void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
        }
    }
}
