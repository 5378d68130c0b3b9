/*
 * Plain data holders for counter bookings: one Verification per header, with its list of
 * VerificationRow. VerificationController fills them, and their setters are internal to this
 * assembly.
 */
using System;
using System.Collections.Generic;

namespace RegisterVASQLPad.SQLPad.Models
{
    public class Verification
    {
        /// <summary>
        /// Starts as an empty list, so a verification with no rows has an empty Rows list rather
        /// than null.
        /// </summary>
        public List<VerificationRow> Rows { get; set; } = new List<VerificationRow>();

        public string Aar_id { get; internal set; }
        public string Ver_serie { get; internal set; }
        public string Ver_nr { get; internal set; }
        public DateTime Date1 { get; internal set; }
        public string Info { get; internal set; }
    }


    public class VerificationRow
    {
        public DateTime Date1 { get; internal set; }
        public string Account { get; internal set; }
        public double Amount { get; internal set; }
        /// <summary>
        /// Nullable, so a missing quantity stays null rather than 0.
        /// </summary>
        public double? Quantity { get; internal set; }
        public string Profit_centre { get; internal set; }
        public string Project { get; internal set; }
        public string Sub_account { get; internal set; }
        public string Info { get; internal set; }
        public string Ksign { get; internal set; }
        public DateTime Date2 { get; internal set; }
    }
}
