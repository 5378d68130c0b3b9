/*
 * Records whether one stock-clearing run succeeded, stamped with local time at construction;
 * ResultsDisplay turns the hidden Success flag into "OK" or "FEL".
 */
using BELNOLIOCommonClasses.Logging;
using System;
using System.ComponentModel;

namespace RegisterVAExcelPad.Models.History
{
    public class ClearStockHistory
    {
        public ClearStockHistory(bool success)
        {
            this.Success = success;
            this.Timestamp = DateTime.Now;
        }

        /// <summary>
        /// The public setter lets callers replace the construction time, including with null.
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
    }
}
