/*
 * Maps an order head in table orderhuv, with OrderRow rows; adds a DateTime order date and a
 * pick-list printed flag.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of orders (table orderhuv).</summary>
    public class Order : SalesDocument<OrderRow>
    {
        public Order() : base("orderhuv") { }

        [AdkField("orddat")] public DateTime OrderDate { get; set; }
        [AdkField("plock_utskr")] public bool Order_pick_printed { get; set; }
    }
}
