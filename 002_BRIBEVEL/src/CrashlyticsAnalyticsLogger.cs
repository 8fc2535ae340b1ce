/*
 * Implements the analytics logger by writing each session change, event and user attribute as
 * plain text to the Crashlytics log.
 */
using System.Collections.Generic;
using Fabric.Crashlytics;
using BRIBEVEL.Modules.AnalyticsModule;

public class CrashlyticsAnalyticsLogger : IAnalyticsLogger {
    public void StartSession(bool isFirstSession) {
        Crashlytics.Log($"StartSession. first session " + isFirstSession);
    }

    public void PauseSession() {
        Crashlytics.Log("Session Paused");
    }
    
    public void ResumeSession() {
        Crashlytics.Log("Session Resumed");
    }

    public void EndSession() {
        Crashlytics.Log("EndSession");
    }

    public void LogEvent(string eventId, bool timed = false) {
        Crashlytics.Log("Event: " + eventId + " - Timed: " + timed);
    }

    public void LogEvent(string eventId, Dictionary<string, object> parameters, bool timed = false) {
        // Parameters follow a "Params:" header, one "key: value" line each.
        Crashlytics.Log("Event: " + eventId + " - Timed: " + timed + "\nParams:\n" + DictionaryToString(parameters));
    }

    public void EndTimedEvent(string eventId) {
        Crashlytics.Log("EndTimedEvent " + eventId);
    }

    public void SetUserAttributes(Dictionary<string, object> attributes) {
        Crashlytics.Log("Set user attributes: " + DictionaryToString(attributes));
    }

    public bool IsSmart => false;

    /// <summary>
    /// A null dictionary gives an empty string. Null values print as nothing after the colon,
    /// because string concatenation treats null as empty.
    /// </summary>
    private string DictionaryToString(Dictionary<string, object> dictionary) {
        var sb = new System.Text.StringBuilder();
        if (dictionary != null)
        {
            foreach (KeyValuePair<string, object> kvp in dictionary) {
                sb.AppendLine(kvp.Key + ": " + kvp.Value);
            }
        }

        return sb.ToString();
    }
}
