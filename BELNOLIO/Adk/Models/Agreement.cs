/*
 * The agreement head in table avtal. Its rows are AgreementRow records, and it inherits the doknr
 * key and the row handling from AdkDocument.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of agreements (table avtal).</summary>
    public class Agreement : AdkDocument<AgreementRow>
    {
        public Agreement() : base("avtal") { }

        [AdkField("kundnr")] public string Customer_number { get; set; }
        [AdkField("vref")] public string Our_reference_name { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("projekt")] public string Project_code { get; set; }
    }
}
