// Stand-in for the MoPub ads plug-in (MoPubBase, MoPubAndroid, MoPubManager): requests fill,
// and shown ads close, by raising MoPubManager's events a moment later. MoPubManager.fill chooses
// what the network does: fill, no ad, or a rewarded video closed before its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdFill { Fill, None, Skip }

public class MoPubBase
{
    public enum LogLevel { Debug = 20, Info = 30, None = 70 }
    public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

    public class MediatedNetwork { }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
        public MediatedNetwork[] MediatedNetworks;
    }
}

public class MoPubAndroid : MoPubBase
{
    public static void InitializeSdk(SdkConfiguration sdkConfiguration) =>
        MoPubManager.Later(0.1f, () => MoPubManager.Raise(MoPubManager.OnSdkInitializedEvent, sdkConfiguration.AdUnitId));

    /// <summary>
    /// These three do nothing in this stub, while the plug-in creates its native banner,
    /// interstitial and rewarded-video objects for the listed units.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    /// <summary>
    /// The loaded banner always reports a fixed height of 50, where the plug-in passes the real
    /// banner height.
    /// </summary>
    public static void CreateBanner(string adUnitId, AdPosition position) => MoPubManager.Later(0.5f, () =>
    {
        if (MoPubManager.fill == AdFill.None) MoPubManager.OnAdFailedEvent?.Invoke(adUnitId, "No fill");
        else MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50f);
    });

    public static void ShowBanner(string adUnitId, bool shouldShow) => MoPubManager.bannerShown = shouldShow;
    public static void DestroyBanner(string adUnitId) => MoPubManager.bannerShown = false;

    public static void RequestInterstitialAd(string adUnitId) => MoPubManager.Later(0.5f, () =>
    {
        if (MoPubManager.fill == AdFill.None) MoPubManager.OnInterstitialFailedEvent?.Invoke(adUnitId, "No fill");
        else MoPubManager.Raise(MoPubManager.OnInterstitialLoadedEvent, adUnitId);
    });

    public static void ShowInterstitialAd(string adUnitId)
    {
        Debug.Log("MoPub: interstitial shown");
        MoPubManager.Later(1f, () => MoPubManager.Raise(MoPubManager.OnInterstitialDismissedEvent, adUnitId));
    }

    public static void RequestRewardedVideo(string adUnitId, List<object> mediationSettings, string keywords, string userDataKeywords,
        double latitude, double longitude, string customerId) => MoPubManager.Later(0.5f, () =>
    {
        if (MoPubManager.fill == AdFill.None) MoPubManager.OnRewardedVideoFailedEvent?.Invoke(adUnitId, "No fill");
        else MoPubManager.Raise(MoPubManager.OnRewardedVideoLoadedEvent, adUnitId);
    });

    /// <summary>The video plays for 2 seconds and rewards; skipped, it is closed after 1 second.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        bool skip = MoPubManager.fill == AdFill.Skip;
        Debug.Log("MoPub: rewarded video shown" + (skip ? ", closed before its end" : ""));
        MoPubManager.Raise(MoPubManager.OnRewardedVideoShownEvent, adUnitId);
        MoPubManager.Later(skip ? 1f : 2f, () =>
        {
            if (!skip) MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "", 1f);
            MoPubManager.Raise(MoPubManager.OnRewardedVideoClosedEvent, adUnitId);
        });
    }
}

/// <summary>Raises the SDK's events on the main thread from Update, kept across scenes.</summary>
public class MoPubManager : MonoBehaviour
{
    public static Action<string> OnSdkInitializedEvent;
    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnInterstitialLoadedEvent;
    public static Action<string, string> OnInterstitialFailedEvent;
    public static Action<string> OnInterstitialDismissedEvent;
    public static Action<string> OnRewardedVideoLoadedEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent;
    /// <summary>
    /// This stub never raises OnRewardedVideoFailedToPlayEvent, though the plug-in raises it when a
    /// loaded video cannot play.
    /// </summary>
    public static Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static Action<string> OnRewardedVideoClosedEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static Action<string> OnRewardedVideoShownEvent;

    public static AdFill fill = AdFill.Fill;
    public static bool bannerShown;
    static MoPubManager instance;
    readonly List<(float at, Action raise)> pending = new List<(float, Action)>();

    internal static void Raise(Action<string> handler, string adUnitId) => handler?.Invoke(adUnitId);

    internal static void Later(float delay, Action raise)
    {
        if (instance == null)
        {
            var go = new GameObject("MoPubManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MoPubManager>();
        }
        instance.pending.Add((Time.time + delay, raise));
    }

    void Update()
    {
        foreach (var p in pending.ToArray()) if (p.at <= Time.time)
        {
            pending.Remove(p);
            p.raise();
        }
    }
}
