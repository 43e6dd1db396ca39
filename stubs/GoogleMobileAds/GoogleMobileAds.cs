// Stand-in for the Google Mobile Ads SDK (an ad service, not rebuilt): every load succeeds, and every event
// is raised on a later frame, never inside the call. Show plays the ad through, one step a frame: opening,
// then (rewarded) started and rewarded, then closed; afterwards the ad is no longer loaded. A destroyed ad
// loads no more. Each step prints a line. The environment variable MOBILE_ADS, read at each load and show,
// changes this: "no-fill" makes every load fail ("No fill") a second later, as a request's round trip, and
// "click" has the user click every shown ad (the SDK's OnAdLeavingApplication after opening, before
// closing).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("[GoogleMobileAds] Initialize " + appId);
    }

    /// <summary>The SDK's object in the scene: it runs the SDK's events on the frames after they are raised,
    /// as the SDK's main-thread dispatcher does, and holds the shared rewarded ad.</summary>
    internal class AdEventQueue : MonoBehaviour
    {
        private static AdEventQueue queue;
        private readonly List<(int frame, float due, Action action)> pending = new List<(int, float, Action)>();
        internal RewardBasedVideoAd rewardedAd;

        internal static AdEventQueue Current => queue != null ? queue : queue = new GameObject("MobileAdsEventQueue").AddComponent<AdEventQueue>();

        internal static void Later(string line, Action action, float seconds = 0)
        {
            Current.pending.Add((Time.frameCount, Time.time + seconds, () =>
            {
                Debug.Log("[GoogleMobileAds] " + line);
                action();
            }));
        }

        void Update()
        {
            foreach (var entry in pending.FindAll(e => e.frame < Time.frameCount && e.due <= Time.time))
            {
                pending.Remove(entry);
                entry.action();
            }
        }
    }

    /// <summary>What interstitial, rewarded and banner ads share: loading, showing, the common events.</summary>
    public class Ad
    {
        private readonly string name;
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected Ad(string name) { this.name = name; }

        private static string Setting => Environment.GetEnvironmentVariable("MOBILE_ADS");

        public bool IsLoaded() => loaded;

        protected void Load(string unitId)
        {
            Debug.Log("[GoogleMobileAds] " + name + " LoadAd " + unitId);
            if (destroyed) return;
            if (Setting == "no-fill")
            {
                AdEventQueue.Later(name + " failed to load: No fill", () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }), 1);
                return;
            }
            AdEventQueue.Later(name + " loaded", () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[GoogleMobileAds] " + name + " Show");
            AdEventQueue.Later(name + " opening", () =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Action close = () => PlayThrough(() => AdEventQueue.Later(name + " closed", () => OnAdClosed?.Invoke(this, EventArgs.Empty)));
                if (Setting != "click") close();
                else AdEventQueue.Later(name + " clicked", () =>
                {
                    OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
                    close();
                });
            });
        }

        protected virtual void PlayThrough(Action then) => then();

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
            Debug.Log("[GoogleMobileAds] " + name + " Destroy");
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId) : base("InterstitialAd") { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class BannerView : Ad
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("BannerView") { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance => AdEventQueue.Current.rewardedAd ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd() : base("RewardBasedVideoAd") { }

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        protected override void PlayThrough(Action then) => AdEventQueue.Later("RewardBasedVideoAd started", () =>
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            AdEventQueue.Later("RewardBasedVideoAd rewarded", () =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                then();
            });
        });
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void Initialize() => Debug.Log("[GoogleMobileAds] AppLovin Initialize");
    }
}

namespace GoogleMobileAdsMediationTestSuite.Api
{
    public static class MediationTestSuite
    {
        public static GoogleMobileAds.Api.AdRequest AdRequest { get; set; }

        public static event EventHandler<EventArgs> OnMediationTestSuiteDismissed;

        public static void Show(string appId)
        {
            Debug.Log("[GoogleMobileAds] MediationTestSuite Show " + appId);
            GoogleMobileAds.Api.AdEventQueue.Later("MediationTestSuite dismissed", () => OnMediationTestSuiteDismissed?.Invoke(null, EventArgs.Empty));
        }
    }
}
