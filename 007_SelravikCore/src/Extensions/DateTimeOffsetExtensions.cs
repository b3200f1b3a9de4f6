/*
 * Tells whether a timestamp lies more than the given span before the injected clock's current UTC
 * time; a difference exactly equal to the span counts as not older.
 */
using System;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.Helpers;

namespace Selravik.Core.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool IsOlderThan(this DateTimeOffset timeStamp, TimeSpan timeSpan, INowProvider nowProvider)
        {
            return nowProvider.GetUtcNow().Subtract(timeStamp) > timeSpan;
        }
    }
}
