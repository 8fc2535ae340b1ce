/*
 * Forwards monitoring events with string parameters to a native Android class. On first use it
 * looks up that class, initializes it with the current Unity activity and keeps it in a static
 * field for later calls. In the editor nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIBEVEL.Modules.MonitoringModule
{
    public static class MonitoringAndroidBinding
    {
        private static AndroidJavaClass MonitoringWrapper;

        public static void LogEvent(string eventId, IDictionary<string, String> parameters)
        {
            if (Application.isEditor)
            {
                return;
            }

            if (MonitoringWrapper == null)
            {
                using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        MonitoringWrapper =
                            new AndroidJavaClass("com.bribevel.libs.monitoring.unity.MonitoringWrapper");
                        MonitoringWrapper.CallStatic("Init", activity);
                    }
                }
            }

            // parameters must not be null, because ToDictionary is called on it. Values are boxed
            // to object for the HashMap conversion.
            MonitoringWrapper.CallStatic("send", eventId,
                AndroidUtils.HashMapFromDictionary(parameters.ToDictionary(
                    pair => pair.Key, pair => (object)pair.Value)));
        }
    }
}
