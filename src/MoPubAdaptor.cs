/*
 * Wraps the MoPub ads plugin for banner, interstitial and rewarded video ads. At Start it picks
 * the iOS or Android ad unit IDs, then calls the MoPubAndroid API on either platform. Load
 * requests only go out after the SDK reports it is initialized, and each ad type keeps a loaded
 * flag that its SDK events set and clear. Showing a full-screen ad first tells the UI an ad is up,
 * and the close, dismiss or fail-to-play event takes that overlay down. A rewarded video reports
 * back through a named method invoked by reflection, passing whether the reward event arrived.
 */
using System.Reflection;
using UnityEngine;

public class MoPubAdaptor : MonoBehaviour
{
    public string[] iosBannerId = new string[] { "YOUR_MOPUB_BANNER_AD_UNIT_ID" };
    public string[] iosInterstitialId = new string[] { "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID" };
    public string[] iosRewardedId = new string[] { "YOUR_MOPUB_REWARDED_AD_UNIT_ID" };

    public string[] androidBannerId = new string[] { "YOUR_MOPUB_BANNER_AD_UNIT_ID" };
    public string[] androidInterstitialId = new string[] { "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID" };
    public string[] androidRewardedId = new string[] { "YOUR_MOPUB_REWARDED_AD_UNIT_ID" };

    public UI ui;
    public float bannerHeight;
    [HideInInspector]
    public bool isInitialized, isBannerLoaded, isInterstitialLoaded, isRewardedLoaded;

    private Object callbackClass;
    private string callbackMethod;
    private bool isRewarded, debug;
    private string[] bannerId, interstitialId, rewardedId;

    // Use this for initialization
    private void Start()
    {
        isInitialized = false;
        isBannerLoaded = false;
        isInterstitialLoaded = false;
        isRewardedLoaded = false;
        callbackClass = null;
        callbackMethod = null;

        isRewarded = false;
        debug = Global.debug;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bannerId = iosBannerId;
            interstitialId = iosInterstitialId;
            rewardedId = iosRewardedId;
        }
        else
        {
            bannerId = androidBannerId;
            interstitialId = androidInterstitialId;
            rewardedId = androidRewardedId;
        }

        if (debug) Debug.Log("[VALTETEC] Initializing MoPub SDK");
        // Only index 0 of each ID array is used here and in every single-unit call below, so an
        // empty array throws IndexOutOfRangeException.
        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration
        {
            AdUnitId = bannerId[0],
            LogLevel = debug ? MoPubBase.LogLevel.Debug : MoPubBase.LogLevel.None,
            MediatedNetworks = new MoPubBase.MediatedNetwork[]
            {
            }
        });
        MoPubAndroid.LoadBannerPluginsForAdUnits(bannerId);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(interstitialId);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(rewardedId);
    }

    private void OnEnable()
    {
        // Each subscription is removed again in OnDisable, so a disabled adaptor ignores SDK
        // events and re-enabling it does not add duplicate handlers.
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
    }

    private void OnDisable()
    {
        MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;
        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
        if (debug) Debug.Log("[VALTETEC] Initialized MoPub SDK");
        isInitialized = true;
        LoadBanner();
        LoadInterstitial();
        LoadRewarded();
        // Retries rewarded and interstitial loads every five seconds. Each load returns at once
        // when the ad is already loaded or the SDK is not ready, so the repeats cost little. The
        // IsInvoking checks stop a second initialization event from starting a second schedule.
        // Banners get no repeating load.
        if (!IsInvoking("LoadRewarded")) InvokeRepeating("LoadRewarded", 0, 5f);
        if (!IsInvoking("LoadInterstitial")) InvokeRepeating("LoadInterstitial", 0, 5f);
    }

    // Banner //

    public void LoadBanner()
    {
        if (debug) Debug.Log("[VALTETEC] LOAD BANNER");
        if (!isBannerLoaded && isInitialized)
        {
            MoPubAndroid.CreateBanner(bannerId[0], MoPubBase.AdPosition.BottomCenter);
        }
    }

    public void ShowBanner()
    {
        if (isBannerLoaded)
        {
            MoPubAndroid.ShowBanner(bannerId[0], true);
        }
    }

    public void HideBanner()
    {
        if (isBannerLoaded)
        {
            MoPubAndroid.ShowBanner(bannerId[0], false);
        }
    }

    public void DestroyBanner()
    {
        MoPubAndroid.DestroyBanner(bannerId[0]);
    }

    private void OnAdLoadedEvent(string adUnitId, float height)
    {
        if (debug) Debug.Log("[VALTETEC] LOAD BANNER" + adUnitId + ", HEIGHT: " + height);
        bannerHeight = height;
        isBannerLoaded = true;
        // Hides the new banner straight away and records its height in the public bannerHeight, so
        // only ShowBanner puts it on screen.
        MoPubAndroid.ShowBanner(bannerId[0], false);
    }

    private void OnAdFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load banner", error);
        isBannerLoaded = false;
    }

    // Interstitial //

    public void LoadInterstitial()
    {
        if (debug) Debug.Log("[VALTETEC] LOAD INTER");
        if (!isInterstitialLoaded && isInitialized)
        {
            MoPubAndroid.RequestInterstitialAd(interstitialId[0]);
        }
    }

    public void ShowInterstitial()
    {
        if (isInterstitialLoaded)
        {
            // The UI overlay goes up before the interstitial shows. OnInterstitialDismissedEvent
            // takes it down and requests the next ad.
            ui.ShowAd();
            MoPubAndroid.ShowInterstitialAd(interstitialId[0]);
        }
    }

    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        isInterstitialLoaded = true;
        if (debug) Debug.Log("[VALTETEC] Interstital Loaded!");
    }

    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load interstitial", error);
        isInterstitialLoaded = false;
    }

    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        ui.HideAd();
        isInterstitialLoaded = false;
        LoadInterstitial();
    }

    // Rewarded video //

    public void LoadRewarded()
    {
        if(!isRewardedLoaded && isInitialized)
        {
            MoPubAndroid.RequestRewardedVideo(rewardedId[0], null, null, null, 99999f, 99999f, null);
        }
    }

    public void ShowRewarded(Object callbackClass, string callbackMethod)
    {
        if (isRewardedLoaded)
        {
            ui.ShowAd();
            // Cleared before each show so a reward from an earlier video cannot carry over. Only
            // the reward event sets it back to true, so a video closed without that event reports
            // false.
            isRewarded = false;
            this.callbackClass = callbackClass;
            this.callbackMethod = callbackMethod;
            MoPubAndroid.ShowRewardedVideo(rewardedId[0]);
        }
    }

    private void DismissRewarded()
    {
        ui.HideAd();
        if (callbackClass != null && callbackMethod != null)
        {
            // Calls the public method named callbackMethod on callbackClass with a single bool
            // argument. GetMethod returns null for a name that is missing or not public, and
            // Invoke on that null throws, so the target must declare a public method taking one
            // bool.
            callbackClass.GetType().GetMethod(callbackMethod).Invoke(callbackClass, new object[] { isRewarded });
        }
    }

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        isRewardedLoaded = true;
        if (debug) Debug.Log("[VALTETEC] Rewarded Loaded!");
    }

    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "load rewarded video", error);
        isRewardedLoaded = false;
        // A load failure schedules one extra retry five seconds later, on top of the repeating
        // load.
        Invoke("LoadRewarded", 5f);
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "play rewarded video", error);
        // The overlay comes down here but DismissRewarded is not called, so the callback does not
        // run for a video that fails to play.
        isRewardedLoaded = false;
        ui.HideAd();
    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        // The flag is cleared before the callback runs and before the next request, so
        // LoadRewarded's guard lets the new request through.
        isRewardedLoaded = false;
        DismissRewarded();
        LoadRewarded();
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        isRewarded = true;
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
    }

    private void AdFailed(string adUnitId, string action, string error)
    {
        var msg = "Failed to " + action + " ad unit " + adUnitId;
        // The error text is appended only when the SDK supplies one, and nothing is logged outside
        // debug mode.
        if (!string.IsNullOrEmpty(error)) msg += ": " + error;
        if (debug) Debug.Log("[VALTETEC] Error: " + msg);
    }
}
