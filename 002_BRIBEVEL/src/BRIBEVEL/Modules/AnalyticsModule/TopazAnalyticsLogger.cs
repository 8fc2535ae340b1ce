/*
 * Bridges analytics and install information to a Java wrapper class through Unity's JNI helpers.
 * Outside the editor, Initialize must run before the other members: it sets up GDPRHelper, creates
 * the header dictionary and the class handle, then passes the current activity and the analytics
 * key to the wrapper's Init. LogEvent silently drops events until that handle exists. The install
 * and session properties call the handle directly and return fixed defaults in the editor.
 * SetHeaderModifier keeps every header set so far and resends the whole set on each change.
 */
namespace BRIBEVEL.Modules.AnalyticsModule
{
    using System.Collections.Generic;
    using UnityEngine;
    using BRIBEVEL;

    public class TopazAnalyticsLogger : ITopaz, IAnalyticsLogger
    {
        /// <summary>
        /// Null until Initialize runs outside the editor; every wrapper call except AdId goes
        /// through this class handle.
        /// </summary>
        private AndroidJavaClass topaz;
        /// <summary>
        /// Accumulates all header key/value pairs, so each SetHeaderModifier call sends the full
        /// dictionary, not only the changed entry.
        /// </summary>
        private Dictionary<string, object> headerModifier;
        
        public void LogEvent(string eventId, Dictionary<string, object> parameters = null, bool timed = false)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            // Returning here covers both the editor and calls made before Initialize, so no Java
            // call is attempted without a handle.
            if (topaz == null) return;
            // The Java HashMap is disposed after the call to release its JNI reference.
            using (AndroidJavaObject eventParams = parameters.HashMapFromDictionary())
            {
                topaz.CallStatic("LogEvent", eventId, eventParams, timed);
            }
        }

        public bool Initialized { get; set; }

        public void Initialize()
        {
            // Initialized is set only after the Java Init call, so in the editor this guard never
            // trips and every call repeats the key check.
            if (Initialized) return;
            
            // A missing key is only reported; setup goes on and Init still receives it.
            if (string.IsNullOrEmpty(AnalyticsData.Key))
            {
                Debug.LogError("Analytics: No flurry Key provided!");
            }
            
            if (UnityEngine.Application.isEditor) return;
        
            GDPRHelper.Initialize();

            headerModifier = new Dictionary<string, object>();
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    topaz = new AndroidJavaClass("com.bribevel.libs.analytics.unity.AnalyticsWrapper");
                    topaz.CallStatic("Init", unityActivity, AnalyticsData.Key, Debug.isDebugBuild);
                }
            }

            Initialized = true;
        }
        
        public void SetHeaderModifier(string key, string value)
        {
            if (UnityEngine.Application.isEditor) return;
            if (string.IsNullOrEmpty(key)) return;
            // Setting an existing key replaces its value before the whole dictionary is resent.
            headerModifier[key] = value;
            topaz.CallStatic("SetHeader", headerModifier.HashMapFromDictionary());
        }
    
        public string AdId
        {
            get
            {
                // In the editor an empty string is returned without touching Java. On a device, a
                // separate retriever class is asked for the advertising id, given the current
                // activity.
                var adId = string.Empty;
                if (!UnityEngine.Application.isEditor)
                {
                    using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            using (var analyticsInfoRetriever = new AndroidJavaClass("com.bribevel.libs.analytics.AnalyticsInfoRetriever"))
                            {
                                adId = analyticsInfoRetriever.CallStatic<string>("getAdvertisingId", unityActivity);
                            }
                        }
                    }
                }
                return adId;
            }
        }
        
        public bool IsFirstSession
        {
            get
            {
                if (UnityEngine.Application.isEditor) return false;
                return topaz.CallStatic<bool>("IsFirstRun");
            }
        }

        public string ActivationDate
        {
            get
            {
                if (UnityEngine.Application.isEditor) return string.Empty;
                return topaz.CallStatic<string>("GetActivationDate");
            }
        }
        
        public bool IsReinstall
        {
            get
            {
                if (UnityEngine.Application.isEditor) return false;
                return topaz.CallStatic<bool>("IsReinstall");
            }
        }
        
        public int NumSessions
        {
            get
            {
                if (UnityEngine.Application.isEditor) return 0;
                return topaz.CallStatic<int>("GetSessionCount");
            }
        }
        
        public string FirstInstallId
        {
            get
            {
                if (UnityEngine.Application.isEditor) return string.Empty;
                return topaz.CallStatic<string>("GetFirstInstallId");
            }
        }
        
        public string FirstInstallAppVersion
        {
            get
            {
                if (UnityEngine.Application.isEditor) return string.Empty;
                // The wrapper returns the version as an int, which is converted here to its
                // decimal string.
                return topaz.CallStatic<int>("GetFirstInstallAppVersion").ToString();
            }
        }
    }
}
