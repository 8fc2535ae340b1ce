/*
 * Converts between dates and whole seconds since the Unix epoch; ToEpoch first turns local or
 * unspecified dates into UTC and drops any fraction, so 1.9 seconds gives 1.
 */
using System;

namespace BRIBEVEL
{
    /// <summary>
    /// Unix seconds to and from UTC dates.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long ToEpoch(DateTime date)
        {
            return (long)(date.ToUniversalTime() - Epoch).TotalSeconds;
        }

        public static DateTime FromEpoch(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
