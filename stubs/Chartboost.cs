// Stand-in for the Chartboost SDK (ChartboostSDK): no ads are served. Once started, each cache request
// fills its location, and a show is printed and uses the ad up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation GameScreen = new CBLocation("GameScreen");
        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            return new CBLocation(name);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        static bool started;
        static bool autoCache;
        // Cached ads by location name, so locations of the same name are one.
        static readonly HashSet<string> interstitials = new HashSet<string>();
        static readonly HashSet<string> rewardedVideos = new HashSet<string>();
        // A test's switch: no cache request fills.
        public static bool noFill;

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>
        /// appSignature is ignored here, and start-up completes at once.
        /// </summary>
        public static void CreateWithAppId(string appId, string appSignature)
        {
            started = true;
            Console.WriteLine("[Chartboost] started " + appId);
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Cache(interstitials, location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Cache(rewardedVideos, location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location.ToString());
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location.ToString());
        }

        public static void showInterstitial(CBLocation location)
        {
            Show(interstitials, "interstitial", location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            // The completion event fires inside this call with a reward of 1. The SDK raises it
            // after the video is watched and passes the reward set for it.
            if (Show(rewardedVideos, "rewarded video", location) && didCompleteRewardedVideo != null)
            {
                didCompleteRewardedVideo(location, 1);
            }
        }

        static void Cache(HashSet<string> ads, CBLocation location)
        {
            if (started && !noFill)
            {
                ads.Add(location.ToString());
            }
        }

        static bool Show(HashSet<string> ads, string kind, CBLocation location)
        {
            if (!ads.Remove(location.ToString()))
            {
                return false;
            }
            Console.WriteLine("[Chartboost] shows " + kind + " at " + location);
            if (autoCache)
            {
                Cache(ads, location);
            }
            return true;
        }
    }
}
