// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK), an analytics service: prints each event it receives.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        static bool initialized;

        static GameAnalytics() { Engine.WorldReset += () => initialized = false; }

        /// <summary>
        /// Only logs the event in this stub; the real SDK sends events to the GameAnalytics
        /// servers.
        /// </summary>
        static void Send(string evt) => Debug.Log("[GameAnalytics] " + evt);

        public static void Initialize()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("[GameAnalytics] Initialized");
        }

        public static void NewDesignEvent(string eventName) => Send("Design: " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Send("Design: " + eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) =>
            Send($"Progression: {status}:{progression01}");
    }
}
