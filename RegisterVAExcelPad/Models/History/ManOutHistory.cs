/*
 * Keeps a success-or-failure history entry: local construction time, a Success flag hidden from
 * bound views, a path and its file name, and ResultsDisplay as "OK" or "FEL".
 */
using BELNOLIOCommonClasses.Logging;
using System;
using System.ComponentModel;
using System.IO;

namespace RegisterVAExcelPad.Models.History
{
    public class ManOutHistory
    {
        public ManOutHistory(bool success, string path)
        {
            this.Success = success;
            this.Timestamp = DateTime.Now;
            try
            {
                // Assigning Path after File means a throw here leaves both unset; it is logged
                // rather than propagated.
                File = System.IO.Path.GetFileName(path);
                Path = path;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to set filename from path", e);
            }

        }

        /// <summary>
        /// The public setter allows this to be overwritten later, including with null.
        /// </summary>
        [DisplayName("Tidpunkt")]
        public DateTime? Timestamp { get; set; }

        [Browsable(false)]
        public bool Success { get; private set; }

        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                if (!Success) return "FEL";

                return "OK";
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
