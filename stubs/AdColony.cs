// Stand-in for the AdColony SDK (AdColony): no ads are served. Once configured, each interstitial
// request fills, and a show is printed and uses the ad up.
using System;
using System.Collections.Generic;

namespace AdColony
{
    public class Zone
    {
    }

    public class InterstitialAd
    {
        internal string zoneId;
        internal bool shown;
    }

    public enum AdOrientationType
    {
        AdColonyOrientationAll
    }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public static class Ads
    {
        static bool started;
        // A test's switch: no request fills.
        public static bool noFill;

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        // Ads here never expire.
        public static event Action<InterstitialAd> OnExpiring
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The SDK reports the configured zones later. Here zoneIds is ignored and an empty list is
        /// passed at once.
        /// </summary>
        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            started = true;
            Console.WriteLine("[AdColony] started " + appId);
            if (OnConfigurationCompleted != null)
            {
                OnConfigurationCompleted(new List<Zone>());
            }
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (started && !noFill)
            {
                if (OnRequestInterstitial != null)
                {
                    OnRequestInterstitial(new InterstitialAd { zoneId = zoneId });
                }
            }
            else if (OnRequestInterstitialFailed != null)
            {
                OnRequestInterstitialFailed();
            }
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.shown)
            {
                return;
            }
            ad.shown = true;
            Console.WriteLine("[AdColony] shows interstitial in zone " + ad.zoneId);
            if (OnOpened != null)
            {
                // Both events fire within ShowAd, while the SDK raises OnClosed only when the
                // viewer closes the ad.
                OnOpened(ad);
            }
            if (OnClosed != null)
            {
                OnClosed(ad);
            }
        }
    }
}
