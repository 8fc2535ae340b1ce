using System;

namespace BRIBEVEL
{
    /// <summary>
    /// The app's clock for timestamps, notification dates and timeouts.
    /// </summary>
    public static class AppDateTime
    {
        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
