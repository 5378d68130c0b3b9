using AdkNet4Wrapper;
using BELNOLIO.Adk.Models;
using System;

namespace BELNOLIO.Adk
{
    /// <summary>Visma Administration's own logic through the ADK: customer price, VAT rate, booking year.</summary>
    public static class AdkHelper
    {
        /// <summary>The customer's price for an article, or null when there is no price.</summary>
        public static double? AdkGetPrice(string customerNumber, string articleNumber)
        {
            return Api.AdkGetPrice(customerNumber, articleNumber, 1, out double price) == 0 ? price : (double?)null;
        }

        public static double? AdkGetVatpercentOnArticle(string articleNumber)
        {
            return Api.AdkGetVatPercentOnArticle(articleNumber, out double percent) == 0 ? percent : (double?)null;
        }

        /// <summary>Id of the booking year that day lies in, or null.</summary>
        public static string GetBookingYear(DateTime day)
        {
            using (var year = new BookingYear())
            {
                for (bool more = year.AdkNavFirst(); more; more = year.AdkNavNext())
                {
                    if (year.Start.Date <= day.Date && day.Date <= year.End.Date)
                    {
                        return year.Id;
                    }
                }
            }
            return null;
        }
    }
}
