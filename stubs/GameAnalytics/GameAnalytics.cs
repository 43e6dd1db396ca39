// Stand-in for the GameAnalytics SDK: each call prints itself with its values.
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Events are only printed, whereas the real SDK sends them to its servers.
    /// </summary>
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("[GameAnalytics] Initialize");

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
            Debug.Log("[GameAnalytics] Progression " + progressionStatus + " " + progression01 + " score=" + score);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Debug.Log("[GameAnalytics] Resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);

        public static void NewDesignEvent(string eventName) => Debug.Log("[GameAnalytics] Design " + eventName);
    }
}
