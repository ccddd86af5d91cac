// Stand-in for the analytics SDK (an outside service, not rebuilt here): prints each event and
// makes no network call.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK {
    public static class GameAnalytics {
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("[analytics] " + eventName + ": " + eventValue.ToString(CultureInfo.InvariantCulture));
    }
}
