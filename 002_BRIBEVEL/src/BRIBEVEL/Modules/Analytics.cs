/*
 * Sends each analytics event to every logger built from the enabled entries of the analytics
 * asset, matching each entry to a logger class by the class's type name. The loggers are built
 * once, on first use. The Topaz logger is built at most once and also supplies the install and
 * session values, which read as empty strings or false without it. Every public member runs
 * Initialize first, so callers need no set order of calls.
 */
using System.Collections.Generic;
using BRIBEVEL.Modules.AnalyticsModule;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// Sends events to the analytics loggers that the module asset enables, named by class
    /// (ConsoleAnalyticsLogger, TopazAnalyticsLogger). The install and session values come from
    /// the Topaz logger when it is enabled, and are empty otherwise.
    /// </summary>
    public static class Analytics
    {
        private static List<IAnalyticsLogger> _loggers;
        private static ITopaz _topaz;

        public static void Initialize()
        {
            // A non-null list, even an empty one, marks setup as done; if the asset lists no
            // loggers, the list stays empty and later calls do not retry.
            if (_loggers != null)
            {
                return;
            }
            _loggers = new List<IAnalyticsLogger>();
            var available = AnalyticsData.Data.AvailableAnalyticsLoggers;
            if (available == null)
            {
                return;
            }
            foreach (var logger in available)
            {
                if (!logger.Enable)
                {
                    continue;
                }
                if (logger.Logger == typeof(ConsoleAnalyticsLogger).Name)
                {
                    _loggers.Add(new ConsoleAnalyticsLogger());
                }
                else if (logger.Logger == typeof(TopazAnalyticsLogger).Name && _topaz == null)
                {
                    // Only the first enabled Topaz entry gets here, because of the null check;
                    // repeated console entries each add another logger, so such events would print
                    // more than once.
                    _topaz = new TopazAnalyticsLogger();
                    _topaz.Initialize();
                    _loggers.Add(_topaz);
                }
            }
        }

        public static void LogEvent(string eventId, Dictionary<string, object> parameters = null, bool timed = false)
        {
            Initialize();
            foreach (var logger in _loggers)
            {
                logger.LogEvent(eventId, parameters, timed);
            }
        }

        public static string AdId
        {
            get { return Topaz == null ? string.Empty : Topaz.AdId; }
        }

        public static string ActivationDate
        {
            get { return Topaz == null ? string.Empty : Topaz.ActivationDate; }
        }

        public static string FirstInstallId
        {
            get { return Topaz == null ? string.Empty : Topaz.FirstInstallId; }
        }

        public static bool IsFirstSession
        {
            get { return Topaz != null && Topaz.IsFirstSession; }
        }

        private static ITopaz Topaz
        {
            get
            {
                // Building the loggers here lets AdId or IsFirstSession be read before any event
                // has been logged.
                Initialize();
                return _topaz;
            }
        }
    }
}
