/*
 * Turns interstitial and rewarded-video ad lifecycle events into analytics events. Each public
 * overload maps its enum value to a short code and a type label. The shared LogEvent then builds a
 * parameter dictionary with the provider code, Region.Id and an optional placement, and sends it
 * to Analytics under "ads:" plus the code. For example, VideoEvent.View from provider "AdMob" at
 * placement "shop" is logged as "ads:cview" with provider "am", type "rewardedVideo" and placement
 * "shop".
 */
namespace BRIBEVEL.Modules.AdsModule
{
    using System.Collections.Generic;

    public class AdsAnalytics
    {
        public enum InterstitialEvent
        {
            Request, Start, View, Fail, Click, Close, Cache, NotView, TryShow
        }
        
        public enum VideoEvent
        {
            Request, Cache, Fail, Start, View, NotView, Click, Close, TryShow
        }
        
        public static void LogAdEvent(InterstitialEvent adEvent, string provider, string placement = null)
        {
            LogEvent(EventCode(adEvent), "interstitial", provider, placement);
        }
        
        public static void LogAdEvent(VideoEvent adEvent, string provider, string placement = null)
        {
            LogEvent(EventCode(adEvent), "rewardedVideo", provider, placement);
        }

        /// <summary>
        /// Placement is added only when it is non-null and non-empty, so events without one carry
        /// just provider, country and type.
        /// </summary>
        private static void LogEvent(string eventId, string type, string provider, string placement = null)
        {
            var eventParameters = new Dictionary<string, object>();
            var providerCode = ProviderCode(provider);
            eventParameters.Add("provider", providerCode);
            eventParameters.Add("country", Region.Id);
            eventParameters.Add("type", type);
            if (!string.IsNullOrEmpty(placement))
            {
                eventParameters.Add("placement", placement);
            }

            Analytics.LogEvent("ads:" + eventId, eventParameters);
        }

        /// <summary>
        /// Both enums map to the same code strings, so an interstitial and a video event of the
        /// same kind differ only in their type parameter; a value outside the switch falls through
        /// to "u".
        /// </summary>
        private static string EventCode(InterstitialEvent adEvent)
        {
            switch (adEvent)
            {
                case InterstitialEvent.Request: return "req";
                case InterstitialEvent.View: return "cview";
                case InterstitialEvent.Fail: return "fail";
                case InterstitialEvent.Click: return "click";
                case InterstitialEvent.Close: return "close";
                case InterstitialEvent.Cache: return "cache";
                case InterstitialEvent.NotView: return "nview";
                case InterstitialEvent.TryShow: return "tview";
                case InterstitialEvent.Start: return "start";
            }
            return "u";
        }

        private static string EventCode(VideoEvent adEvent)
        {
            switch (adEvent)
            {
                case VideoEvent.Request: return "req";
                case VideoEvent.Start: return "start";
                case VideoEvent.View: return "cview";
                case VideoEvent.Cache: return "cache";
                case VideoEvent.Fail: return "fail";
                case VideoEvent.Click: return "click";
                case VideoEvent.Close: return "close";
                case VideoEvent.NotView: return "nview";
                case VideoEvent.TryShow: return "tview";
            }
            return "u";
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower, so "IronSource" and "ironsource" both give
        /// "ss", and an unknown name gives "any". A null provider throws NullReferenceException
        /// here, before anything is logged.
        /// </summary>
        private static string ProviderCode(string provider)
        {
            switch (provider.ToLower())
            {
                case "ironsource":
                    return "ss";
                case "chartboost":
                    return "cb";
                case "flurry":
                    return "fl";
                case "heyzap":
                    return "hz";
                case "admob":
                    return "am";
                case "toppromo":
                    return "tp";
                case "adcolony":
                    return "ac";
                case "applovin":
                    return "al";
                case "vungle":
                    return "vu";
                case "unityads":
                    return "un";
                case "inmobi":
                    return "im";
                case "facebook":
                    return "fb";
                case "leadbolt":
                    return "lb";
                case "mopub":
                    return "mp";
                case "startapp":
                    return "sa";
                case "xp":
                    return "xp";
                case "adspot":
                    return "tfgadnet";
            }
            return "any";
        }
    }
}
