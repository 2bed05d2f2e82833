// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, the older banner/interstitial/rewarded-video API): ads load and,
// when shown, raise what a test ad unit raises; like the plugin, results arrive on the main thread in a later Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height) { }
    }

    public enum AdPosition { Top }

    /// <summary>
    /// This Reward carries no Type or Amount, unlike the plugin's Reward, which has both.
    /// </summary>
    public class Reward : EventArgs { }

    /// <summary>
    /// Has no Message, unlike the plugin's failure arguments.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        bool destroyed;
        public bool Shown { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            StandInAds.Later(() =>
            {
                if (destroyed) return;
                if (StandInAds.NoFill) OnAdFailedToLoad?.Invoke(this, StandInAds.NoFillArgs());
                else { Shown = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
            });
        }

        public void Show() { Shown = !destroyed; }
        public void Hide() { Shown = false; }
        public void Destroy() { destroyed = true; Shown = false; }
    }

    public class InterstitialAd
    {
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            StandInAds.Later(() =>
            {
                if (destroyed) return;
                if (StandInAds.NoFill) OnAdFailedToLoad?.Invoke(this, StandInAds.NoFillArgs());
                else loaded = true;
            });
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// Showing raises only OnAdClosed; the plugin's OnAdOpening is neither declared nor raised
        /// here.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInAds.Later(() => { if (!destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); });
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            StandInAds.Later(() =>
            {
                if (StandInAds.NoFill) OnAdFailedToLoad?.Invoke(this, StandInAds.NoFillArgs());
                else loaded = true;
            });
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// Showing raises only OnAdRewarded and then OnAdClosed; the plugin's OnAdOpening and
        /// OnAdStarted are neither declared nor raised here.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInAds.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        internal static void Renew() { Instance = new RewardBasedVideoAd(); }
    }

    /// <summary>Stand-in control for tests: while NoFill is set every ad load fails (OnAdFailedToLoad).
    /// EngineHost.Reset clears it and forgets pending results and the rewarded-video singleton with its handlers.</summary>
    public static class StandInAds
    {
        public static bool NoFill;
        static readonly List<Action> pending = new List<Action>();
        static MobileAdsEventExecutor executor;

        static StandInAds() { EngineHost.OnReset += Reset; }

        static void Reset()
        {
            NoFill = false;
            pending.Clear();
            RewardBasedVideoAd.Renew();
        }

        internal static AdFailedToLoadEventArgs NoFillArgs() { return new AdFailedToLoadEventArgs(); }

        internal static void Later(Action result)
        {
            if (executor == null)
            {
                var go = new GameObject("MobileAdsEventExecutor");
                UnityEngine.Object.DontDestroyOnLoad(go);
                executor = go.AddComponent<MobileAdsEventExecutor>();
            }
            pending.Add(result);
        }

        internal static void RunPending()
        {
            var now = pending.ToArray();
            pending.Clear();
            foreach (var result in now) result();
        }
    }

    internal class MobileAdsEventExecutor : MonoBehaviour
    {
        void Update() { StandInAds.RunPending(); }
    }
}
