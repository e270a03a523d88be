// Stand-ins for the ad network SDKs the scripts call: Chartboost, AppLovin, Supersonic, Vungle,
// AdColony and AdMob (GoogleAdsHandler). Each logs what it is asked; asked to load a rewarded
// video, it reports one ready on the next frame, and reports every video it shows as watched to
// the end, through the events and messages the scripts listen to.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string location;

        CBLocation(string location) { this.location = location; }

        public override string ToString() { return location; }
    }

    public enum CBImpressionError { Internal, NoAdFound }

    public class CBInPlay
    {
        public void show() { Debug.Log("[Chartboost] show InPlay"); }
    }

    public class Chartboost : MonoBehaviour
    {
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        public static void cacheInterstitial(CBLocation location) { Debug.Log("[Chartboost] cache interstitial " + location); }

        public static void cacheInPlay(CBLocation location) { Debug.Log("[Chartboost] cache InPlay " + location); }

        public static void showInterstitial(CBLocation location) { Debug.Log("[Chartboost] show interstitial " + location); }

        /// <summary>
        /// Always returns an object here, even with nothing cached; the real Chartboost getInPlay
        /// returns null when no InPlay ad is ready.
        /// </summary>
        public static CBInPlay getInPlay(CBLocation location) { return new CBInPlay(); }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Debug.Log("[Chartboost] cache rewarded video " + location);
            Runtime.Later(() => { if (didCacheRewardedVideo != null) didCacheRewardedVideo(location); });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("[Chartboost] show rewarded video " + location);
            Runtime.Later(() =>
            {
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
                if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
            });
        }
    }
}

public static class AppLovin
{
    static string listener;

    public static void SetSdkKey(string key) { Debug.Log("[AppLovin] SetSdkKey " + key); }

    public static void InitializeSdk() { Debug.Log("[AppLovin] InitializeSdk"); }

    public static void PreloadInterstitial() { Debug.Log("[AppLovin] PreloadInterstitial"); }

    public static void ShowInterstitial() { Debug.Log("[AppLovin] ShowInterstitial"); }

    /// <summary>Events go to this object as the message onAppLovinEventReceived.</summary>
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void LoadRewardedInterstitial()
    {
        Debug.Log("[AppLovin] LoadRewardedInterstitial");
        Report("LOADEDREWARDED");
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("[AppLovin] ShowRewardedInterstitial");
        Report("REWARDAPPROVEDINFO");
        Report("HIDDENREWARDED");
    }

    static void Report(string ev)
    {
        Runtime.Later(() =>
        {
            GameObject target = GameObject.Find(listener);
            if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
        });
    }
}

namespace Supersonic
{
    public static class Agent
    {
        public static void start() { Debug.Log("[Supersonic] start"); }

        public static void onPause() { Debug.Log("[Supersonic] onPause"); }

        public static void onResume() { Debug.Log("[Supersonic] onResume"); }

        public static void initInterstitial(string appKey, string userId) { Debug.Log("[Supersonic] initInterstitial " + appKey); }

        public static void showInterstitial() { Debug.Log("[Supersonic] showInterstitial"); }

        public static void initRewardedVideo(string appKey, string userId)
        {
            Debug.Log("[Supersonic] initRewardedVideo " + appKey);
            Runtime.Later(() => SupersonicEvents.Report(true));
        }

        public static void showRewardedVideo()
        {
            Debug.Log("[Supersonic] showRewardedVideo");
            Runtime.Later(() => SupersonicEvents.Report(new SupersonicPlacement()));
        }
    }
}

public class SupersonicPlacement { }

public static class SupersonicEvents
{
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;

    internal static void Report(bool available)
    {
        if (onVideoAvailabilityChangedEvent != null) onVideoAvailabilityChangedEvent(available);
    }

    internal static void Report(SupersonicPlacement placement)
    {
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    }
}

public static class Vungle
{
    const double videoLength = 30;
    static bool cached;

    public static event Action onCachedAdAvailableEvent;
    public static event Action<double, double> onAdViewedEvent;

    /// <summary>Starts caching an ad, reported on the next frame.</summary>
    public static void init(string androidAppId, string iosAppId)
    {
        Debug.Log("[Vungle] init " + androidAppId);
        Runtime.Later(() =>
        {
            cached = true;
            if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
        });
    }

    public static bool isAdvertAvailable() { return cached; }

    public static void setSoundEnabled(bool isEnabled) { Debug.Log("[Vungle] setSoundEnabled " + isEnabled); }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("[Vungle] playAd incentivized " + incentivized);
        Runtime.Later(() => { if (onAdViewedEvent != null) onAdViewedEvent(videoLength, videoLength); });
    }
}

public static class AdColony
{
    public delegate void VideoFinishedDelegate(bool ad_was_shown);
    public delegate void V4VCResultDelegate(bool success, string name, int amount);
    public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

    public static VideoFinishedDelegate OnVideoFinished;
    public static V4VCResultDelegate OnV4VCResult;
    public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

    static bool configured;

    /// <summary>Loads the zones; each is reported available on the next frame.</summary>
    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Debug.Log("[AdColony] Configure " + appVersion + " " + appId);
        Runtime.Later(() =>
        {
            configured = true;
            foreach (string zone in zoneIds)
                if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
        });
    }

    /// <summary>
    /// Ignores the zone: once Configure's frame has run, every zone reads available, while the real
    /// AdColony plugin answers per zone.
    /// </summary>
    public static bool IsV4VCAvailable(string zoneId) { return configured; }

    public static void ShowV4VC(bool postPopup, string zoneId) { Play("ShowV4VC", zoneId, true); }

    public static void OfferV4VC(bool postPopup, string zoneId) { Play("OfferV4VC", zoneId, true); }

    public static void ShowVideoAd(string zoneId) { Play("ShowVideoAd", zoneId, false); }

    static void Play(string call, string zoneId, bool rewarded)
    {
        Debug.Log("[AdColony] " + call + " " + zoneId);
        Runtime.Later(() =>
        {
            if (OnVideoFinished != null) OnVideoFinished(true);
            if (rewarded && OnV4VCResult != null) OnV4VCResult(true, "coins", 1);
        });
    }
}

/// <summary>AdMob's component.</summary>
public class GoogleAdsHandler : MonoBehaviour
{
    public static void ShowInterstitial() { Debug.Log("[AdMob] ShowInterstitial"); }
}
