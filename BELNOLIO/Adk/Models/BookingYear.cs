/*
 * Maps a booking year in table bokfar, keyed through KeyColumn by its string aar_id.
 */
using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of booking years (table bokfar).</summary>
    public class BookingYear : AdkRecord
    {
        public BookingYear() : base("bokfar") { }

        protected override string KeyColumn => "aar_id";

        [AdkField("aar_id")] public string Id { get; set; }
        /// <summary>
        /// Start and End are DateTime values, unlike some date columns elsewhere that are kept as
        /// strings.
        /// </summary>
        [AdkField("startdat")] public DateTime Start { get; set; }
        [AdkField("slutdat")] public DateTime End { get; set; }
    }
}
