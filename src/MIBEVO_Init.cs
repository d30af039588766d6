/*
 * Starts the Heyzap SDK when the object wakes, optionally opens its mediation test suite, then
 * prefetches an interstitial ad.
 */
using UnityEngine;

public class MIBEVO_Init : MonoBehaviour {
    public bool test_ads;

	void Awake ()
    {
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 
                                Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        if (test_ads)
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        Heyzap.HZInterstitialAd.Fetch();
    }
}
