/*
 * Keeps one ad and analytics object alive across scenes; it sets up several ad networks at start
 * and picks among them whenever the game asks for an interstitial, a rewarded video or a banner.
 * Start fills in the network IDs and launches a coroutine that initializes each network and
 * pre-loads its ads, unless the PlayerPrefs key inAppPurchased equals 1. Each show method tries
 * the networks in a fixed order, takes the first one that reports a ready ad, and then asks that
 * network to load the next ad. Every rewarded-completion callback, whatever its network, ends in
 * userCompletedRewardedVideo. Flurry events are logged only when flurryID is non-empty.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using KHD;
using AppTrackerUnitySDK;

using AdColony;



/// <summary>
/// Other scripts reach this component with GameObject.Find on an object named AdsInAppManager, so
/// the hosting GameObject must carry exactly that name.
/// </summary>
public class AdsInappManager : MonoBehaviour
{
    //unityads
    string unityAdsID;

    //chartboost
    string chartboostAppID;
    string chartboostAppSignature;

    //leadbolt
    string leadboltAPIKey;

    //google admob
    string admobBannerId;
    string admobStaticInterstitialId;
    string admobVideoInterstitialId;
    string admobRewardedVideoId;

    /// <summary>
    /// The fetch methods create these AdMob objects and create them again after each show. They
    /// stay null until initializeAds has run.
    /// </summary>
    BannerView admobBannerView;
    GoogleMobileAds.Api.InterstitialAd admobVideoInterstitial;
    GoogleMobileAds.Api.InterstitialAd admobStaticInterstitial;
    RewardBasedVideoAd admobRewardedVideo;


    //adcolony
    string adcolonyAppid;
    string adcolonyInterstitialZoneId;

    /// <summary>
    /// Set by AdColony's request callback and cleared when the ad opens, closes, expires or its
    /// request fails. showInterstitialAd reads it through isAdColonyVideoAvailable.
    /// </summary>
    bool isAdcolonyInterstitialAvailable = false;
    /// <summary>
    /// The most recently delivered AdColony interstitial, passed to Ads.ShowAd. The expiry handler
    /// sets it to null.
    /// </summary>
    AdColony.InterstitialAd Ad;



    //Flurry Analytics Id
    public string flurryID = string.Empty;


    //Android Settings
    [Header("Android Settings")]
    public bool BraviTix;
    /// <summary>
    /// showMoreApps and ShowPrivacyPolicy test these three flags in declared order and act only on
    /// the first true one. If none is true, neither method opens anything.
    /// </summary>
    public bool TallaNoStudios;
    public bool TheEvteZo;




    /// <summary>
    /// Tells onMediaFinished whether the Leadbolt media that just ended came from the rewarded
    /// module. The two Leadbolt show methods set it.
    /// </summary>
    bool itWasRewardedVideo = false;

    /// <summary>
    /// Singleton slot: Awake keeps the first instance, and any later copy destroys itself.
    /// </summary>
    private static AdsInappManager instance = null;







    void Awake()
    {
        // When a later scene load brings another copy of this object, that copy destroys its own
        // GameObject at once, so only the first survives.
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        } else {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // Chartboost's event is static, so subscribing here and unsubscribing in OnDisable keeps
        // it from calling this component while it is disabled.
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    void OnDisable()
    {
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the slot, so a duplicate destroyed in Awake leaves
        // the surviving instance registered.
        if (instance == this) {
            instance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        initializeID();
        // initializeID's purchase check returns only from initializeID, so Flurry still starts for
        // players who bought the purchase.
        if (flurryID != string.Empty) {
            FlurryAnalytics.Instance.SetDebugLogEnabled(false);
            FlurryAnalytics.Instance.StartSession(flurryID, flurryID, true);
        }
    }

    void initializeID()
    {
        // Players with inAppPurchased equal to 1 get no IDs and no network setup, so every ad
        // field stays null.
        if (PlayerPrefs.GetInt("inAppPurchased") == 1)
            return;

        unityAdsID = "UNITY_ADS_GAME_ID"; 
        chartboostAppID = "CHARTBOOST_APP_ID";
        chartboostAppSignature = "CHARTBOOST_APP_SIGNATURE";

        leadboltAPIKey = "LEADBOLT_API_KEY";

        admobBannerId = "ADMOB_BANNER_ID";
        admobRewardedVideoId = "ADMOB_REWARDED_VIDEO_ID";
        admobStaticInterstitialId = "ADMOB_STATIC_INTERSTITIAL_ID";
        admobVideoInterstitialId = "ADMOB_VIDEO_INTERSTITIAL_ID";

        adcolonyAppid = "ADCOLONY_APP_ID";
        adcolonyInterstitialZoneId = "ADCOLONY_ZONE_ID";

        StartCoroutine(initializeAds());
    }

    IEnumerator initializeAds()
    {
        // Waits 0.03 seconds of scaled time before touching any SDK, so network setup runs after
        // Start has returned.
        yield return new WaitForSeconds(0.03f);


        // Unity Ads is initialized only on platforms it supports. The false argument turns test
        // mode off.
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(unityAdsID, false);
        }

        ChartboostSDK.Chartboost.CreateWithAppId(chartboostAppID, chartboostAppSignature);
        // Caches the Chartboost locations that the isChartboost checks query: Default,
        // cross_promotion and GameScreen for interstitials, and Default for rewarded video.
        // Auto-cache is then switched on.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.locationFromName("cross_promotion"));
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameScreen);
        ChartboostSDK.Chartboost.setAutoCacheAds(true);

        // Leadbolt keeps two modules, inapp for the static path and video for the rewarded path.
        // onMediaFinished receives completion events for both.
        AppTrackerAndroid.startSession(leadboltAPIKey, true);
        AppTrackerAndroid.loadModuleToCache("inapp");
        AppTrackerAndroid.loadModuleToCache("video");
        AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;

        // The banner is shown as soon as it is requested, and the three full-screen AdMob ads are
        // pre-loaded.
        fetchAdmobBannerAd();
        fetchAdmobStaticInterstitial();
        fetchAdmobVideoInterstitial();
        fetchAdmobRewardedVideo();

        Ads.OnConfigurationCompleted += (List<Zone> zones_) =>
        {
        };

        // These handlers keep Ad and the availability flag in step. Only a successful request sets
        // the flag; opening, closing, failure or expiry clears it, and expiry also drops the ad
        // reference.
        Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_) =>
        {
            Ad = ad_;
            isAdcolonyInterstitialAvailable = true;
        };

        Ads.OnRequestInterstitialFailed += () =>
        {
            isAdcolonyInterstitialAvailable = false;
        };

        Ads.OnOpened += (AdColony.InterstitialAd ad_) =>
        {
            isAdcolonyInterstitialAvailable = false;
        };

        Ads.OnClosed += (AdColony.InterstitialAd ad_) =>
        {
            isAdcolonyInterstitialAvailable = false;
        };

        Ads.OnExpiring += (AdColony.InterstitialAd ad_) =>
        {
            Ad = null;
            isAdcolonyInterstitialAvailable = false;
        };

        AppOptions options = new AppOptions();
        options.UserId = "foo";
        options.AdOrientation = AdOrientationType.AdColonyOrientationAll;
        string[] zoneIDs = { adcolonyInterstitialZoneId };
        // Registers the single zone that cacheAdColonyInterstitialAd requests from. The first
        // request follows right after.
        Ads.Configure(adcolonyAppid, options, zoneIDs);

        cacheAdColonyInterstitialAd();
    }

    /// <summary>
    /// The single reward point for every network: a Unity Ads Finished result, Chartboost
    /// didCompleteRewardedVideo, a completed Leadbolt video module and AdMob OnAdRewarded all call
    /// it.
    /// </summary>
    void userCompletedRewardedVideo() //handle this to give the bonus.
    {
    }

    /// <summary>
    /// Priority runs Unity video, then the Chartboost GameScreen interstitial, AdColony, the AdMob
    /// video interstitial, and finally the static chain. For example, if Unity Ads has nothing
    /// ready but Chartboost has GameScreen cached, Chartboost plays and AdColony is never checked.
    /// </summary>
    public void showInterstitialAd()
    {
        if (PlayerPrefs.GetInt("inAppPurchased") == 1)
            return;

        if (isUnityVideoAvailable())
        {
            showUnityVideoAd();
        }
        else if (isChartboostVideoAvailable())
        {
            showChartboostVideo();
        }
        else if (isAdColonyVideoAvailable())
        {
            showAdColonyVideoAd();
        }
        else if (isAdmobVideoInterstitialAvailable())
        {
            showAdmobVideoInterstitial();
        }
        else
        {
            showStaticInterstitial();
        }
    }

    /// <summary>
    /// Fallback chain: Chartboost Default, Leadbolt inapp, AdMob static, then Chartboost
    /// cross_promotion. If none of them is ready, nothing is shown.
    /// </summary>
    void showStaticInterstitial()
    {
        if (PlayerPrefs.GetInt("inAppPurchased") == 1)
            return;

        if (isChartboostInterstitialAvailable())
        {
            showChartboostInterstitial();
        }
        else if (isLeadboltVideoAvailable())
        {
            showLeadboltVideo();
        }
        else if (isAdmobStaticInterstitialAvailable())
        {
            showAdmobStaticInterstitial();
        }
        else if (isChartboostCrossPromotionAvailable())
        {
            showChartboostCrossPromotion();
        }
    }

    /// <summary>
    /// Checks the same four networks in the same order as showRewardedVideo. AdColony is not part
    /// of the rewarded path.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        if (isChartboostRewardedVideoAvailable() || isUnityRewardedVideoAvailable() || isLeadboltRewardedVideoAvailable() || isAdmobRewardedVideoAvailable())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike the interstitial path, this has no inAppPurchased check.
    /// </summary>
    public void showRewardedVideo()
    {
        if (isChartboostRewardedVideoAvailable())
        {
            showChartboostRewardedVideo();
        }
        else if (isUnityRewardedVideoAvailable())
        {
            showUnityRewardedVideo();
        }
        else if (isLeadboltRewardedVideoAvailable())
        {
            showLeadboltRewardedVideo();
        }
        else if (isAdmobRewardedVideoAvailable())
        {
            showAdmobRewardedVideo();
        }
    }

    // unity ads
    bool isUnityVideoAvailable()
    {
        // IsReady is keyed by placement name. The interstitial path uses video and the rewarded
        // path uses rewardedVideo.
        return UnityEngine.Advertisements.Advertisement.IsReady("video");
    }

    bool isUnityRewardedVideoAvailable()
    {
        return UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo");
    }

    void showUnityVideoAd()
    {
        UnityEngine.Advertisements.Advertisement.Show("video");
    }

    void showUnityRewardedVideo()
    {
        // Only the rewarded placement passes a result callback, so only it can lead to a reward.
        var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only Finished grants the reward. Skipped and Failed results are just logged.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Video completed. User rewarded ");
                userCompletedRewardedVideo();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    // chartboosts
    bool isChartboostVideoAvailable()
    {
        // The GameScreen location serves as the video-interstitial slot in showInterstitialAd,
        // while Default is used by the static chain.
        return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen);
    }

    bool isChartboostRewardedVideoAvailable()
    {
        return ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
    }

    bool isChartboostInterstitialAvailable()
    {
        return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
    }

    bool isChartboostCrossPromotionAvailable()
    {
        return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.locationFromName("cross_promotion"));
    }

    void showChartboostVideo()
    {
        // Each Chartboost show re-caches the same location at once, so a later availability check
        // for it can succeed again.
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameScreen);
    }

    void showChartboostRewardedVideo()
    {
        ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
    }

    void showChartboostInterstitial()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    void showChartboostCrossPromotion()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName("cross_promotion"));
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.locationFromName("cross_promotion"));
    }

    /// <summary>
    /// Location and reward amount are ignored: any completed Chartboost rewarded video leads to the
    /// same call.
    /// </summary>
    void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
    {
        userCompletedRewardedVideo();
    }

    //leadbolt

    bool isLeadboltVideoAvailable()
    {
        return AppTrackerAndroid.isAdReady("inapp");
    }

    bool isLeadboltRewardedVideoAvailable()
    {
        return AppTrackerAndroid.isAdReady("video");
    }

    void showLeadboltVideo()
    {
        itWasRewardedVideo = false;
        // loadModule displays the module, and loadModuleToCache then pre-loads the next one for
        // isAdReady.
        AppTrackerAndroid.loadModule("inapp");
        AppTrackerAndroid.loadModuleToCache("inapp");
    }

    void showLeadboltRewardedVideo()
    {
        itWasRewardedVideo = true;
        AppTrackerAndroid.loadModule("video");
        AppTrackerAndroid.loadModuleToCache("video");
    }

    void onMediaFinished(bool viewCompleted)
    {
        // Rewards only when the view completed and the last Leadbolt show was the rewarded module.
        // Resetting the flag makes one completion reward once.
        if (viewCompleted)
        {
            if (itWasRewardedVideo == true)
            {
                itWasRewardedVideo = false;
                userCompletedRewardedVideo();
            }
        }
    }

    // admob

    void fetchAdmobBannerAd()
    {
        // Purchasers get no banner, so admobBannerView stays null for them. hideBannerAd guards
        // against that null.
        if (PlayerPrefs.GetInt("inAppPurchased") == 1)
            return;

        admobBannerView = new BannerView(admobBannerId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        admobBannerView.LoadAd(request);
        admobBannerView.Show();  //show here
    }

    void fetchAdmobVideoInterstitial()
    {
        // Builds a new InterstitialAd for each load, because the show methods call this again
        // after every display.
        admobVideoInterstitial = new GoogleMobileAds.Api.InterstitialAd(admobVideoInterstitialId);
        AdRequest request = new AdRequest.Builder().Build();
        admobVideoInterstitial.LoadAd(request);
    }

    void fetchAdmobStaticInterstitial()
    {
        admobStaticInterstitial = new GoogleMobileAds.Api.InterstitialAd(admobStaticInterstitialId);
        AdRequest request = new AdRequest.Builder().Build();
        admobStaticInterstitial.LoadAd(request);
    }

    void fetchAdmobRewardedVideo()
    {
        // RewardBasedVideoAd.Instance is shared, so each fetch reuses the same object and sends
        // only a new request.
        admobRewardedVideo = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        admobRewardedVideo.LoadAd(request, admobRewardedVideoId);

        admobRewardedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
    }

    bool isAdmobRewardedVideoAvailable()
    {
        // The null check covers the case where initializeAds never ran.
        return admobRewardedVideo != null && admobRewardedVideo.IsLoaded();
    }

    bool isAdmobVideoInterstitialAvailable()
    {
        return admobVideoInterstitial.IsLoaded();
    }

    bool isAdmobStaticInterstitialAvailable()
    {
        return admobStaticInterstitial.IsLoaded();
    }

    void showAdmobStaticInterstitial()
    {
        // Shows the ad, then immediately starts loading a replacement into the same field.
        admobStaticInterstitial.Show();
        fetchAdmobStaticInterstitial();
    }

    void showAdmobVideoInterstitial()
    {
        admobVideoInterstitial.Show();
        fetchAdmobVideoInterstitial();
    }

    void showAdmobRewardedVideo()
    {
        admobRewardedVideo.Show();
        fetchAdmobRewardedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        userCompletedRewardedVideo();
    }

    public void hideBannerAd()
    {
        if (admobBannerView != null)
            admobBannerView.Hide();
    }

    public void showBannerAd()
    {
        if (PlayerPrefs.GetInt("inAppPurchased") == 1)
            return;

        // Re-shows the banner created in fetchAdmobBannerAd, which exists only once initializeAds
        // has run.
        admobBannerView.Show();
    }


    // adcoloy
    void cacheAdColonyInterstitialAd()
    {
        // Turns both popups off for the request. The result arrives through OnRequestInterstitial
        // or OnRequestInterstitialFailed.
        AdOptions ao = new AdOptions();
        ao.ShowPrePopup = false; //optional
        ao.ShowPostPopup = false; //optional
        Ads.RequestInterstitialAd(adcolonyInterstitialZoneId, ao);
    }

    public bool isAdColonyVideoAvailable()
    {
        return isAdcolonyInterstitialAvailable;
    }

    public void showAdColonyVideoAd()
    {
        // Shows the ad in Zone 1
        Ads.ShowAd(Ad);
        // A new request goes out right after showing. The availability flag becomes true again
        // only when that request succeeds.
        cacheAdColonyInterstitialAd();
    }
    public void showMoreApps()
    {
        if (BraviTix)
            Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_A");
        else if (TallaNoStudios)
            Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_B");
        else if (TheEvteZo)
            Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_C");
    }

    public void showRateUs()
    {
        // Opens the store's market URI built from this app's bundle identifier.
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }
    public void ShowPrivacyPolicy()
    {
        if (BraviTix)
            Application.OpenURL("http://www.studio-a.example/privacy");
        else if (TallaNoStudios)
            Application.OpenURL("http://www.studio-b.example/privacy/");
        else if (TheEvteZo)
            Application.OpenURL("http://www.studio-c.example/privacy/");
    }

    public void logEvent(string e)
    {
        if (flurryID == string.Empty)
            return;
        FlurryAnalytics.Instance.LogEvent(e);
    }
}
