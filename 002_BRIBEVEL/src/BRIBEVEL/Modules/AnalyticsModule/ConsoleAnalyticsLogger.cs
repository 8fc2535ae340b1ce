/*
 * Writes analytics events to the Unity console, not to a backend.
 */
namespace BRIBEVEL.Modules.AnalyticsModule
{
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

    public class ConsoleAnalyticsLogger : IAnalyticsLogger
    {
        public void LogEvent(string eventId, Dictionary<string, object> parameters = null, bool timed = false)
        {
            Debug.Log($"Event: {eventId} - Timed: {timed}\nParams: {DictionaryToString(parameters)}");
        }

        /// <summary>
        /// Formats each pair as "key: value" on its own line. A null dictionary yields an empty
        /// string, so events without parameters print an empty Params section.
        /// </summary>
        private string DictionaryToString(Dictionary<string, object> dictionary)
        {
            var sb = new StringBuilder();
            if (dictionary != null)
            {
                foreach (var p in dictionary)
                {
                    sb.AppendLine($"{p.Key}: {p.Value}");
                }
            }

            return sb.ToString();
        }
    }
}
