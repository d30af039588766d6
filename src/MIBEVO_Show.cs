using System;
using UnityEngine;

/// <summary>
/// The game's ad front over Heyzap, beside MIBEVO_Init: the interstitial shown on death and the
/// rewarded ad behind the earn button.
/// </summary>
public class MIBEVO_Show : MonoBehaviour
{
    public static MIBEVO_Show Instance;

    public static event Action IncentivizedComplited;

    public static bool IncentivizedAvailable
    {
        get { return Heyzap.HZIncentivizedAd.IsAvailable(); }
    }

    void Awake()
    {
        Instance = this;
        Heyzap.HZIncentivizedAd.SetDisplayListener((string state, string tag) =>
        {
            if (state == "incentivized_result_complete" && IncentivizedComplited != null) IncentivizedComplited();
            if (state == "hide") Heyzap.HZIncentivizedAd.Fetch();
        });
    }

    void Start()
    {
        // After every Awake, so MIBEVO_Init has started the SDK.
        Heyzap.HZIncentivizedAd.Fetch();
    }

    public void ShowIncentivized()
    {
        if (IncentivizedAvailable) Heyzap.HZIncentivizedAd.Show();
    }

    public void ShowNow()
    {
        if (Heyzap.HZInterstitialAd.IsAvailable()) Heyzap.HZInterstitialAd.Show();
    }
}
