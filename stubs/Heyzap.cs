// Stand-in for the ad network's SDK (an outside service, not rebuilt here): prints what the
// network would show and makes no network call.
using UnityEngine;

namespace Heyzap {
    public static class HeyzapAds {
        public static void Start(string publisherId, int flags) => Debug.Log("[ads] started for " + publisherId);
        public static void ShowMediationTestSuite() => Debug.Log("[ads] mediation test suite");
    }

    /// <summary>A rewarded ad is available once one was fetched.</summary>
    public static class HZIncentivizedAd {
        static bool fetched;

        public static void Fetch() {
            fetched = true;
            Debug.Log("[ads] rewarded ad fetched");
        }

        public static bool IsAvailable() => fetched;
        public static void Show() => Debug.Log("[ads] rewarded ad shown");
    }

    public static class HZInterstitialAd {
        public static void Show() => Debug.Log("[ads] interstitial shown");
    }

    public class HZBannerShowOptions {
        public string Position;
    }

    public static class HZBannerAd {
        public static void ShowWithOptions(HZBannerShowOptions options) => Debug.Log("[ads] banner shown at " + options.Position);
        public static void Hide() => Debug.Log("[ads] banner hidden");
    }
}
