/*
 * Maps one row of a discount agreement in table rabrad: the agreement code kod, an article number
 * or article group, a price list and a row discount as a double.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of discount agreement rows (table rabrad).</summary>
    public class CustomerDiscountRow : AdkRecord
    {
        public CustomerDiscountRow() : base("rabrad") { }

        [AdkField("kod")] public string Code { get; set; }
        [AdkField("artnr")] public string ArticleNumber { get; set; }
        [AdkField("artgrp")] public string ArticleGroup { get; set; }
        [AdkField("prisl")] public string Pricelist { get; set; }
        [AdkField("radrabatt")] public double Rowdiscount { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
