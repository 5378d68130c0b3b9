using System.Collections.Generic;
using System.Linq;

namespace BELNOLIOCommonClasses.Helpers
{
    /// <summary>
    /// Programmets kommandorad, som lämnas till modulerna.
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
