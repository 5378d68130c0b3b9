using System.Collections.Generic;
using System.Linq;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// The program's command line, which is handed to the modules.
    /// </summary>
    public class CommandLineParams
    {
        public CommandLineParams(IEnumerable<string> args)
        {
            Args = args.ToArray();
        }

        public string[] Args { get; private set; }
    }
}
