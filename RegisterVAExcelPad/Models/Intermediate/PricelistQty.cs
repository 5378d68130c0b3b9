/*
 * Carries one article's quantity and price on one price list, identified by the list's code and
 * optionally by its numeric id, with an optional change date.
 */
using System;

namespace RegisterVAExcelPad.Models.Intermediate
{
    public class PricelistQty
    {
        public string ArtNr { get; set; }
        public string PricelistCode { get; set; }
        public int? PricelistId { get; set; }
        public double? Qty { get; set; }
        public double? Price { get; set; }
        public int? StaggerIdx { get; private set; }
        public DateTime? DateOfChange { get; set; }

        /// <summary>
        /// Article number, list code, quantity and price are always passed; the id and change date
        /// default to null when omitted.
        /// </summary>
        public PricelistQty(string artnr, string pricelistcode, double? qty, double? price, int? pricelistid = null, DateTime? dateOfChange = null)
        {
            ArtNr = artnr;

            PricelistCode = pricelistcode;
            PricelistId = pricelistid;

            Qty = qty;
            Price = price;

            DateOfChange = dateOfChange;
        }
    }
}
