// Stand-in for the AdMob SDK (GoogleMobileAds.Api): no ads are served. Each load request fills, and a
// show is printed and uses the ad up.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        // A test's switch: no request fills.
        public static bool noFill;

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            // Size and position are ignored here; the SDK uses them to lay out the banner.
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // The request's outcome is settled at once from noFill, whereas the SDK loads in the
            // background.
            loaded = !AdRequest.noFill;
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("[AdMob] shows banner " + adUnitId);
            }
        }

        public void Hide()
        {
            Console.WriteLine("[AdMob] hides banner " + adUnitId);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !AdRequest.noFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[AdMob] shows interstitial " + adUnitId);
            }
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        string adUnitId;
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = !AdRequest.noFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The video is watched to the end, so the reward follows.
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[AdMob] shows rewarded video " + adUnitId);
                if (OnAdRewarded != null)
                {
                    // This Reward has no type or amount, unlike the SDK's.
                    OnAdRewarded(this, new Reward());
                }
            }
        }
    }
}
