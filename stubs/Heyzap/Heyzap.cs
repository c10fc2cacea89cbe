// Stand-in for the Heyzap ads SDK (Heyzap), an ad mediation service: Start makes the network ready, fetched ads
// become available, showing one reports its states ("show", "incentivized_result_complete", "hide", banner
// "loaded") to the display listeners one frame later, as the SDK's callbacks arrive asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);

        internal const string Network = "heyzap";
        internal static bool started;
        static NetworkCallbackListener networkListener;
        static readonly List<Action> pending = new List<Action>();
        static readonly List<(float Wait, Action Run)> delayed = new List<(float, Action)>();
        // The SDK's automatic interstitial fetch starts once its mediated networks are up, a moment after Start.
        const float AutoFetchDelay = 2f;

        static HeyzapAds()
        {
            Engine.FrameTick += (dt, unscaledDt) =>
            {
                Action[] due = pending.ToArray();
                pending.Clear();
                foreach (Action a in due) a();
                for (int i = delayed.Count - 1; i >= 0; i--)
                {
                    var d = delayed[i];
                    if ((d.Wait -= unscaledDt) > 0) { delayed[i] = d; continue; }
                    delayed.RemoveAt(i);
                    d.Run();
                }
            };
            Engine.WorldReset += () =>
            {
                started = false; networkListener = null; pending.Clear(); delayed.Clear();
            };
        }

        internal static void Log(string message) => Debug.Log("[Heyzap] " + message);
        internal static void Later(Action action) => pending.Add(action);
        internal static void RaiseNetwork(string callback) => networkListener?.Invoke(Network, callback);

        public static void SetGdprConsent(bool consent) => Log("GDPR consent " + consent);

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) => networkListener = listener;

        // Interstitials are fetched automatically once the SDK has started (after AutoFetchDelay).
        public static void Start(string publisherId, int options)
        {
            started = true;
            Log($"started, publisher {publisherId}, options {options}");
            delayed.Add((AutoFetchDelay, HZInterstitialAd.Fetch));
        }

        /// <summary>
        /// Only logs in this stub; the real SDK opens its mediation test suite screen on the
        /// device.
        /// </summary>
        public static void ShowMediationTestSuite() => Log("mediation test suite shown");
    }

    internal sealed class HZAdUnit
    {
        readonly string kind;
        internal Action<string, string> listener;
        internal bool available, fetching;

        internal HZAdUnit(string kind)
        {
            this.kind = kind;
            Engine.WorldReset += () => { listener = null; available = fetching = false; };
        }

        internal void Raise(string state) => listener?.Invoke(state, "default");

        internal void Fetch()
        {
            if (!HeyzapAds.started) { HeyzapAds.Log(kind + " fetch before Start: ignored"); return; }
            if (available || fetching) return;
            fetching = true;
            HeyzapAds.Log(kind + " fetching");
            // Every fetch here succeeds one frame later; the real SDK can also report
            // "fetch_failed" when no network fills the ad.
            HeyzapAds.Later(() =>
            {
                fetching = false; available = true;
                HeyzapAds.Log(kind + " available");
                HeyzapAds.RaiseNetwork("available");
                Raise("available");
            });
        }

        // The ad is shown now; it is watched to the end and closed on the next frame, then the next one is fetched.
        internal void Show(bool incentivized)
        {
            if (!available) { HeyzapAds.Log(kind + " show failed: none available"); Raise("failed"); return; }
            available = false;
            HeyzapAds.Log(kind + " shown");
            HeyzapAds.RaiseNetwork("show");
            // This stub never raises "click"; the real SDK reports it when the user taps the ad.
            Raise("show");
            HeyzapAds.Later(() =>
            {
                // Incentivized ads here always end with "incentivized_result_complete"; the real
                // SDK reports "incentivized_result_incomplete" when the user does not finish the
                // video.
                if (incentivized) { HeyzapAds.Log(kind + " watched to the end"); Raise("incentivized_result_complete"); }
                HeyzapAds.Log(kind + " closed");
                Raise("hide");
                Fetch();
            });
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static readonly HZAdUnit unit = new HZAdUnit("interstitial");

        public static void Fetch() => unit.Fetch();
        public static bool IsAvailable() => unit.available;
        public static void Show() => unit.Show(false);
        public static void SetDisplayListener(AdDisplayListener listener) => unit.listener = listener == null ? null : listener.Invoke;
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static readonly HZAdUnit unit = new HZAdUnit("incentivized video");

        public static void Fetch() => unit.Fetch();
        public static bool IsAvailable() => unit.available;
        public static void Show() => unit.Show(true);
        public static void SetDisplayListener(AdDisplayListener listener) => unit.listener = listener == null ? null : listener.Invoke;
    }

    public class HZBannerShowOptions
    {
        public string Position = "bottom";
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static readonly HZAdUnit unit = new HZAdUnit("banner");

        public static void SetDisplayListener(AdDisplayListener listener) => unit.listener = listener == null ? null : listener.Invoke;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            if (!HeyzapAds.started) { HeyzapAds.Log("banner requested before Start: ignored"); return; }
            HeyzapAds.Log("banner loading at " + options.Position);
            unit.fetching = true;
            HeyzapAds.Later(() =>
            {
                if (!unit.fetching) return;
                unit.fetching = false; unit.available = true;
                HeyzapAds.Log("banner shown at " + options.Position);
                unit.Raise("loaded");
            });
        }

        public static void Hide()
        {
            if (unit.available || unit.fetching) HeyzapAds.Log("banner hidden");
            unit.available = unit.fetching = false;
        }
    }
}
