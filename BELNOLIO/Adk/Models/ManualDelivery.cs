/*
 * Holds the columns shared by ManualDeliveryIn and ManualDeliveryOut, which pass their own table
 * name to the protected constructor; one record carries a document number, a date, one article
 * number and a double quantity, plus project, profit centre and account codes.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>What manual deliveries in and out have in common.</summary>
    public abstract class ManualDelivery : AdkRecord
    {
        protected ManualDelivery(string table) : base(table) { }

        [AdkField("doknr")] public int Document_number { get; set; }
        [AdkField("datum")] public DateTime Date { get; set; }
        [AdkField("artnr")] public string Article_number { get; set; }
        [AdkField("antal")] public double Quantity { get; set; }
        public string Text { get; set; }
        [AdkField("projekt")] public string Project { get; set; }
        [AdkField("resenh")] public string Profit_centre { get; set; }
        [AdkField("konto")] public string Account { get; set; }
    }
}
