using System.Windows.Forms;
using BELNOLIOCommonClasses.Helpers;


namespace RegisterVASQLPad.Modules.SQLPad.Controllers
{
    /// <summary>
    /// In charge of anything module-related that need to be initialized at start and clean globals on exit.
    /// </summary>
    public class ModuleController
    {
        /// <summary>
        /// Accepts command-line options; nothing is handled yet.
        /// </summary>
        public static void HandleCommandLineParams(CommandLineParams cmdLineParams)
        {
        
        }
    }
}
