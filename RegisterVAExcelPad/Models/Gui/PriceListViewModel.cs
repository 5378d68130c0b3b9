/*
 * Holds a price list's code and text and joins them as "code - text" for display, so "A1" and
 * "Retail" give "A1 - Retail".
 */
using RegisterVAExcelPad.Interfaces;
using System;

namespace RegisterVAExcelPad.Models.Gui
{
    public class PriceListViewModel
    {
        public string Code { get; set; }
        public string Text { get; set; }

        public string DisplayValue
        {
            get
            {
                return String.Format("{0} - {1}", this.Code, this.Text);
            }
        }
    }
}
