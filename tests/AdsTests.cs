/*
 * Tests for the ad manager that the menu scene creates. They check what the manager does by
 * reading the lines the ad, analytics and app libraries print, which Printed returns and then
 * clears. Tests set the static noFill flags on the network classes so that a shown ad is not
 * reloaded; this lets each show use an ad up and exposes the order the manager tries networks in.
 * The PlayerPrefs key inAppPurchased switches ads off, and it is read at start-up as well as at
 * each show. SceneTest's Dispose clears the flags, the prefs and the scene objects after every
 * test.
 */
using System.Linq;
using AdColony;
using AppTrackerUnitySDK;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : SceneTest
{
    /// <summary>
    /// These are the output prefixes of the five ad networks, used to spot any ad activity in the
    /// output. Flurry is left out on purpose, so its analytics lines never count as an ad network
    /// starting.
    /// </summary>
    static readonly string[] networks = { "[Unity Ads]", "[Chartboost]", "[Leadbolt]", "[AdMob]", "[AdColony]" };

    /// <summary>
    /// Builds the menu scene and returns the manager component found on the object named
    /// AdsInAppManager. The manager's start-up lines stay in the output until the next Printed
    /// call.
    /// </summary>
    AdsInappManager StartAds()
    {
        Program.StartMenu();
        return GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>();
    }

    [Fact]
    public void StartStartsEveryNetworkOnceAndShowsTheBanner()
    {
        AdsInappManager ads = StartAds();
        // Scene lines are interleaved with the rest and are filtered out. The remaining order is
        // fixed: four networks report that they started, AdMob shows the banner instead of
        // reporting a start, and the Flurry session is started last.
        Assert.Equal(new[]
        {
            "[Unity Ads] started UNITY_ADS_GAME_ID",
            "[Chartboost] started CHARTBOOST_APP_ID",
            "[Leadbolt] started LEADBOLT_API_KEY",
            "[AdMob] shows banner ADMOB_BANNER_ID",
            "[AdColony] started ADCOLONY_APP_ID",
            "[Flurry] session started FLURRY_API_KEY"
        }, Printed().Where(line => !line.StartsWith("[Scene]")));

        // A second manager on a new object with the same name must not survive. With Unity's
        // overloaded ==, a destroyed component compares equal to null, and Find still returns the
        // first manager.
        var second = new GameObject("AdsInAppManager").AddComponent<AdsInappManager>();
        Assert.True(second == null);
        Assert.Same(ads, GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>());
    }

    [Fact]
    public void PurchasedGameStartsNoNetwork()
    {
        // The flag is set before the menu is started, so start-up itself already sees the game as
        // purchased.
        PlayerPrefs.SetInt("inAppPurchased", 1);
        AdsInappManager ads = StartAds();
        Assert.DoesNotContain(Printed(), line => networks.Any(line.StartsWith));

        // Networks that an earlier test started may still hold ads; once those are used up,
        // the AdMob video that a purchase never loads is asked for.
        Advertisement.noFill = Chartboost.noFill = AppTrackerAndroid.noFill = true;
        // This loop ends only once every network that is still able to refill has been set to
        // noFill. AdColony and AdMob are left able to load, so the purchase path is what decides
        // whether they offer a video.
        while (ads.isRewardedVideoAvailable())
        {
            ads.showRewardedVideo();
        }
    }

    [Fact]
    public void InterstitialTakesTheFirstReadyVideoThenTheStaticChain()
    {
        AdsInappManager ads = StartAds();
        // Here the flag is set after start-up, so every network has loaded, but showing an
        // interstitial must still print nothing.
        PlayerPrefs.SetInt("inAppPurchased", 1);
        Printed();
        ads.showInterstitialAd();
        Assert.Empty(Printed());

        PlayerPrefs.SetInt("inAppPurchased", 0);
        // This first show runs before any noFill flag is set, so the first network in line is used
        // and can load again.
        ads.showInterstitialAd();
        // Nothing fills again, so each show uses its ad up and the next in line follows.
        Advertisement.noFill = Chartboost.noFill = Ads.noFill = AdRequest.noFill = AppTrackerAndroid.noFill = true;
        // The expected list tries the video placements first, in this order: Unity Ads, Chartboost
        // GameScreen, AdColony and the AdMob video interstitial. Then come the static ones:
        // Chartboost Default, Leadbolt, the AdMob static interstitial and finally Chartboost
        // cross_promotion.
        for (int i = 0; i < 8; i++)
        {
            ads.showInterstitialAd();
        }
        Assert.Equal(new[]
        {
            "[Unity Ads] shows video ad at placement video",
            "[Chartboost] shows interstitial at GameScreen",
            "[AdColony] shows interstitial in zone ADCOLONY_ZONE_ID",
            "[AdMob] shows interstitial ADMOB_VIDEO_INTERSTITIAL_ID",
            "[Chartboost] shows interstitial at Default",
            "[Leadbolt] shows module inapp",
            "[AdMob] shows interstitial ADMOB_STATIC_INTERSTITIAL_ID",
            "[Chartboost] shows interstitial at cross_promotion"
        }, Printed());
    }

    [Fact]
    public void RewardedVideoComesFromTheFirstReadyNetworkAndCompletes()
    {
        AdsInappManager ads = StartAds();
        Assert.True(ads.isRewardedVideoAvailable());
        // From here on, Chartboost, Leadbolt and AdMob do not reload after a show. Unity Ads stops
        // reloading only once its own flag is set, two shows later.
        Chartboost.noFill = AppTrackerAndroid.noFill = AdRequest.noFill = true;
        Printed();
        ads.showRewardedVideo();
        ads.showRewardedVideo();
        Advertisement.noFill = true;
        ads.showRewardedVideo();
        ads.showRewardedVideo();
        // After four shows, each network with a rewarded video has been used once and none can
        // reload. In the expected output, the reward line follows only the Unity Ads video.
        Assert.False(ads.isRewardedVideoAvailable());
        Assert.Equal(new[]
        {
            "[Chartboost] shows rewarded video at Default",
            "[Unity Ads] shows video ad at placement rewardedVideo",
            "Video completed. User rewarded ",
            "[Leadbolt] shows module video",
            "[AdMob] shows rewarded video ADMOB_REWARDED_VIDEO_ID"
        }, Printed());
    }

    [Fact]
    public void BannerHidesAndShowsButNotWhenPurchased()
    {
        AdsInappManager ads = StartAds();
        Printed();
        ads.hideBannerAd();
        ads.showBannerAd();
        PlayerPrefs.SetInt("inAppPurchased", 1);
        // Once the game is purchased, showBannerAd prints nothing. Hiding and then showing the
        // banner each print exactly one AdMob line.
        ads.showBannerAd();
        Assert.Equal(new[] { "[AdMob] hides banner ADMOB_BANNER_ID", "[AdMob] shows banner ADMOB_BANNER_ID" }, Printed());
    }

    [Fact]
    public void AdColonyVideoIsRequestedAgainAfterEachShow()
    {
        AdsInappManager ads = StartAds();
        Printed();
        ads.showAdColonyVideoAd();
        // A show requests a new AdColony ad at once, so a video is available again right after the
        // first show.
        Assert.True(ads.isAdColonyVideoAvailable());
        Ads.noFill = true;
        ads.showAdColonyVideoAd();
        // With Ads.noFill set, the request made after the second show fails and nothing is
        // available. Both shows still print, so the count is 2.
        Assert.False(ads.isAdColonyVideoAvailable());
        Assert.Equal(2, Printed().Count(line => line == "[AdColony] shows interstitial in zone ADCOLONY_ZONE_ID"));
    }

    [Theory]
    [InlineData("BraviTix", "https://play.google.com/store/apps/dev?id=DEVELOPER_ID_A", "http://www.studio-a.example/privacy")]
    [InlineData("TallaNoStudios", "https://play.google.com/store/apps/dev?id=DEVELOPER_ID_B", "http://www.studio-b.example/privacy/")]
    [InlineData("TheEvteZo", "https://play.google.com/store/apps/dev?id=DEVELOPER_ID_C", "http://www.studio-c.example/privacy/")]
    [InlineData(null, null, null)]
    public void StoreLinksFollowTheStudioFlag(string studio, string moreApps, string privacyPolicy)
    {
        AdsInappManager ads = StartAds();
        // TallaNoStudios is cleared first so that at most one studio flag is set. In the null case
        // no flag is set, and more-apps and the privacy policy then open nothing.
        ads.TallaNoStudios = false;
        if (studio != null)
        {
            // Reflection sets the public bool field named by the studio argument to true.
            typeof(AdsInappManager).GetField(studio).SetValue(ads, true);
        }
        Printed();
        ads.showMoreApps();
        ads.ShowPrivacyPolicy();
        ads.showRateUs();
        string[] opened = { moreApps, privacyPolicy, "market://details?id=com.example.policecar" };
        // Null URLs are dropped from the expected list. The rate-us link is the same for every
        // studio setting.
        Assert.Equal(opened.Where(url => url != null).Select(url => "[App] open " + url), Printed());
    }

    [Fact]
    public void EventIsLoggedOnlyWithAnAnalyticsId()
    {
        AdsInappManager ads = StartAds();
        Printed();
        ads.logEvent("LevelStarted");
        // With an empty flurryID, logEvent prints nothing, so only the first event is logged.
        ads.flurryID = string.Empty;
        ads.logEvent("LevelFailed");
        Assert.Equal(new[] { "[Flurry] event LevelStarted" }, Printed());
    }
}
