// Stand-in for UnityEngine.Advertisements (Unity Ads, an ad service): every request is filled and watched to the end
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Advertisement() { Engine.WorldReset += () => isInitialized = false; }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Console.WriteLine($"[UnityAds] initialize {gameId}" + (testMode ? " (test mode)" : ""));
        }

        /// <summary>
        /// Any placement is ready once initialized here; Unity Ads readies a placement only after
        /// its ad loads.
        /// </summary>
        public static bool IsReady(string placementId = null) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine($"[UnityAds] show {placementId}" + (isInitialized ? "" : " failed: not initialized"));
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
