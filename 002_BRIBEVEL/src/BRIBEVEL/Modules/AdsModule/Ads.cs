using System;
using System.Collections.Generic;
using BRIBEVEL.Modules.AdsModule;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// The ads facade: shows a rewarded video from the first video provider that has one ready.
    /// No ad network is linked into this build, so no provider is listed and a video is never
    /// available; Show then answers not completed.
    /// </summary>
    public static class Ads
    {
        public enum Ad
        {
            Video
        }

        /// <summary>
        /// The ads settings of the module asset; with no ad network linked, none is read.
        /// </summary>
        [Serializable]
        public class AdsConfig
        {
        }

        private static readonly List<IVideo> _videos = new List<IVideo>();

        public static void InitializeProviders()
        {
            foreach (var video in _videos)
            {
                video.Initialize();
            }
        }

        public static bool HasAvailableVideos()
        {
            return ReadyVideo() != null;
        }

        public static void Show(Ad ad, string placement, Action<bool> completed)
        {
            var video = ReadyVideo();
            if (video == null)
            {
                AdsAnalytics.LogAdEvent(AdsAnalytics.VideoEvent.NotView, string.Empty, placement);
                completed(false);
                return;
            }
            AdsAnalytics.LogAdEvent(AdsAnalytics.VideoEvent.TryShow, video.Id, placement);
            video.Show(placement, completed);
        }

        private static IVideo ReadyVideo()
        {
            foreach (var video in _videos)
            {
                if (video.IsReady())
                {
                    return video;
                }
            }
            return null;
        }
    }
}
