/*
 * Records one customer export for a history list: whether it succeeded, the local time the entry
 * was made, and the file's name and path. ResultsDisplay shows the hidden Success flag as a status
 * text in bound grids.
 */
using System;
using System.ComponentModel;
using System.IO;
using BELNOLIOCommonClasses.Logging;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Models.History
{
    public class CustomerExportHistory
    {
        public CustomerExportHistory(bool success, string path)
        {
            Success = success;
            Timestamp = DateTime.Now;
            // Path is assigned only after GetFileName returns, so an invalid path leaves both
            // properties null.
            try
            {
                File = System.IO.Path.GetFileName(path);
                Path = path;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemDebug("Unable to set filename from path", e);
            }
        }

        [DisplayName("Tidpunkt")]
        public DateTime? Timestamp { get; set; }


        [Browsable(false)]
        public bool Success { get; private set; }

        [DisplayName("Resultat")]
        public string ResultsDisplay
        {
            get
            {
                if (!Success)
                {
                    return "FEL";
                }
                return "OK";
            }
        }

        [DisplayName("Fil")]
        public string File { get; private set; }
        public string Path { get; private set; }
    }
}
