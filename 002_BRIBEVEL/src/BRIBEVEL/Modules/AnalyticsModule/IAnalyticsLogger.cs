using System.Collections.Generic;

namespace BRIBEVEL.Modules.AnalyticsModule {
    public interface IAnalyticsLogger {
        /// <summary>
        /// Logs a generic event with the provided event identifier.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="timed">If set to <c>true</c> timed.</param>
        void LogEvent(string eventId, Dictionary<string, object> parameters = null, bool timed = false);
    }
}
