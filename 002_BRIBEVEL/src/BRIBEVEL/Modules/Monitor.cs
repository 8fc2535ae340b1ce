using System.Collections.Generic;
using System.Linq;

namespace BRIBEVEL.Modules
{
    public class Monitor
    {
        private string Id;

        private IDictionary<string, string> DefaultParameters;

        /// <summary>
        /// Initializes the monitor with the default id and default parameters.
        /// The id and defaultParameters will prefix every event sent by this instance
        /// </summary>
        /// <param name="id">id of this monitor instance</param>
        /// <param name="defaultParameters">parameters of this monitor instance</param>
        public Monitor(string id, IDictionary<string,string> defaultParameters = null)
        {
            Id = id;
            DefaultParameters = defaultParameters ?? new Dictionary<string,string>();
        }

        public void LogEvent(string eventId, IDictionary<string,string> parameters = null)
        {
            // Without per-call parameters, the default dictionary itself is passed through
            // unchanged.
            var unconflictedDefaultParameters = DefaultParameters;
            if (parameters != null)
            {
                // The defaults come first in the concatenation, so Last() lets a per-call value
                // win on a shared key. Defaults {"v":"1"} plus {"v":"2"} give "v" = "2".
                unconflictedDefaultParameters = DefaultParameters
                    .Concat(parameters)
                    .GroupBy(d => d.Key)
                    .ToDictionary(d => d.Key, d => d.Last().Value);
            }

            // For example, id "perf" and event "performanceReport" give "perf.performanceReport".
            string eventName = string.Format("{0}.{1}", Id, eventId);
            MonitoringModule.MonitoringAndroidBinding.LogEvent(eventName, unconflictedDefaultParameters);
        }

    }
}
