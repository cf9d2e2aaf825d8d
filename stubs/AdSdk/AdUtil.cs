// Stand-in for the ad SDK's facade that AdManager calls. The ad network has no banner, cube or
// interstitial inventory here (so AdManager's own in-house banners show); every call is logged; a
// rewarded ad plays at once and reports that it was watched.
using System;
using UnityEngine;

public class AdUtil
{
    static AdUtil s_Instance;
    public static AdUtil Instance => s_Instance ?? (s_Instance = new AdUtil());

    /// <summary>Whether the player bought the removal of ads.</summary>
    public static bool IsBuyAd { get; set; }

    public bool interstitialOK => false;
    public bool IsBottomBannerInitOk => false;

    public void Init() => Log("Init");
    public bool IsBannerAdReady() => false;
    public bool IsCubeAdReady() => false;
    public void ShowBannerAd() => Log("ShowBannerAd");
    public void ShowCubeAd() => Log("ShowCubeAd");
    public void ShowAd() => Log("ShowAd: no interstitial inventory");
    public void ShowInterstitialAd() => Log("ShowInterstitialAd: no interstitial inventory");
    public void HiddenCenterBanner() => Log("HiddenCenterBanner");
    public void HiddenBottomBanner() => Log("HiddenBottomBanner");

    public void ShowRewardAd(Action<bool> action)
    {
        Log("ShowRewardAd: watched");
        action?.Invoke(true);
    }

    static void Log(string call) => Debug.Log("AdUtil." + call);
}
