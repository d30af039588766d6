// Stand-in for the Heyzap ads SDK: ads are fetched and shown locally, nothing is served. An ad
// becomes available once the SDK is started and the ad fetched; showing it uses it up, and a shown
// incentivized ad reports "incentivized_result_complete" through its listener, as the SDK does.
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int options) { started = true; }
        public static void ShowMediationTestSuite() { UnityEngine.Debug.Log("Heyzap mediation test suite"); }
    }

    public static class HZInterstitialAd
    {
        static bool fetched;

        public static void Fetch() { fetched = HeyzapAds.started; }
        public static bool IsAvailable() { return fetched; }

        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            UnityEngine.Debug.Log("Heyzap interstitial shown");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool fetched;

        public static void SetDisplayListener(AdDisplayListener adListener) { listener = adListener; }
        public static void Fetch() { fetched = HeyzapAds.started; }
        public static bool IsAvailable() { return fetched; }

        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            foreach (string state in new[] { "show", "incentivized_result_complete", "hide" })
                if (listener != null) listener(state, "default");
        }
    }
}
