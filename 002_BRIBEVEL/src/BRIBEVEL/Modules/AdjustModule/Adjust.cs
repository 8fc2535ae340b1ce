/*
 * Starts the Adjust SDK on its own when the Unity runtime loads, in production mode with SDK
 * logging suppressed and with the token from AdjustData. LogEvent then forwards each event id to
 * Adjust tracking.
 */
namespace BRIBEVEL.Modules.AdjustModule
{
    using UnityEngine;
    using com.adjust.sdk;
    
    public static class Adjust
    {
        [RuntimeInitializeOnLoadMethod]
        private static void RuntimeInitializeOnLoadMethod()
        {
            Initialize();
        }
    
        private static void Initialize()
        {
            const AdjustEnvironment environment =  AdjustEnvironment.Production;
            const AdjustLogLevel logLevel = AdjustLogLevel.Suppress;
            
            var adjustConfig = new AdjustConfig(AdjustData.Token, environment );
            adjustConfig.setLogLevel(logLevel);

            com.adjust.sdk.Adjust.start(adjustConfig);
        }
    
        public static void LogEvent(string eventId)
        {
            com.adjust.sdk.Adjust.trackEvent(new AdjustEvent(eventId));
        }
    }
}
