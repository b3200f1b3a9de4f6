/*
 * Holds hours, minutes and seconds, all required, taken from a TimeSpan.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selravik.Core.Contracts.Models
{
    public class TimeSpanModel
    {
        /// <summary>
        /// Only the component parts are copied, so days and fractions drop out: 1 day 2:03:04.5
        /// gives Hours 2, Minutes 3, Seconds 4.
        /// </summary>
        public static TimeSpanModel FromTimeSpan(TimeSpan timeSpan)
            => new()
            {
                Hours = timeSpan.Hours,
                Minutes = timeSpan.Minutes,
                Seconds = timeSpan.Seconds,
            };

        public required int Hours { get; init; }
        public required int Minutes { get; init; }
        public required int Seconds { get; init; }
    }
}
