/*
 * Static pass-through that sets a Crashlytics key-value pair.
 */
using Fabric.Crashlytics;
using UnityEngine;

public static class CrashlyticsWrapper
{
    public static void SetKeyValue(string key, string value)
    {
        Crashlytics.SetKeyValue(key, value);
    }
}
