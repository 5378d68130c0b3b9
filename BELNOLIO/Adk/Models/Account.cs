/*
 * Maps Visma's konto table onto properties. AdkRecord copies the properties to and from the ADK
 * buffer by their column names.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of accounts (table konto).</summary>
    public class Account : AdkRecord
    {
        public Account() : base("konto") { }

        [AdkField("aar_id")] public string Season_id { get; set; }
        [AdkField("konto")] public string AccountCode { get; set; }
        [AdkField("resenh")] public string Profit_centre_on_account { get; set; }
        [AdkField("projekt")] public string Project_on_account { get; set; }
        [AdkField("subkonto")] public string Sub_account { get; set; }
        [AdkField("kvantinst")] public string Quantity_unit_on_account { get; set; }
        [AdkField("ej_aktivt")] public bool Inactive { get; set; }
        /// <summary>
        /// Active is read-only, so AdkRecord's field scan skips it. It is always the opposite of
        /// Inactive.
        /// </summary>
        public bool Active => !Inactive;
        [AdkField("radinfo")] public string Row_info_on_account { get; set; }
    }
}
