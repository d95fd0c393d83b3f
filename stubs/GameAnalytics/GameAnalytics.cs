// Stand-in for the GameAnalytics SDK: the GameAnalytics event calls (the enums are the game's own, in src/GameAnalyticsSDK).
using System;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Each event is printed, one line each, as it would be sent; nothing is sent. The flow/status enums live in the
    /// game's assembly, which this one cannot see, so they are taken as System.Enum.
    /// </summary>
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            UnityEngine.Debug.Log("GameAnalytics: design " + eventName);
        }

        public static void NewResourceEvent(Enum flowType, string currency, float amount, string itemType, string itemId)
        {
            UnityEngine.Debug.Log("GameAnalytics: resource " + flowType + " " + amount + " " + currency + " " + itemType + " " + itemId);
        }

        public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02)
        {
            UnityEngine.Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01 + " " + progression02);
        }
    }
}
