/*
 * Maps a customer's own article number in table kundart, looked up by customer number plus article
 * number.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of customer articles (table kundart).</summary>
    public class Customer_Article : AdkRecord
    {
        public Customer_Article() : base("kundart") { }

        /// <summary>
        /// Sets kundnr and then artnr as key values, then returns whatever Find reports for that
        /// pair.
        /// </summary>
        public bool MatchOnCustomerNoAndArticleNo(string customerNumber, string articleNumber)
        {
            SetKey("kundnr", customerNumber);
            SetKey("artnr", articleNumber);
            return Find();
        }

        [AdkField("kundnr")] public string Customer_Number { get; set; }
        [AdkField("artnr")] public string Article_Number { get; set; }
        [AdkField("kundartnr")] public string Customer_Article_Number { get; set; }
        public string Timestamp { get; set; }
    }
}
