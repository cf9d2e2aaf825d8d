using UnityEngine;

public class GDTAD
{
    /// <summary>
    /// 初始化广点通的配置参数
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="bannerAdId"></param>
    /// <param name="cubeAdId"></param>
    /// <param name="interestitialId"></param>
    public static void init(string appId,string bannerAdId, string cubeAdId, string interestitialId)
    {
        GDT_AD_Android.initGDTArg(appId, bannerAdId, cubeAdId, interestitialId);
    }
    /// <summary>
    /// 加载广点通横幅广告
    /// </summary>
    public static void LoadBannerAd()
    {
        GDT_AD_Android.LoadBannerAd();
    }
    /// <summary>
    /// 显示广点通横幅广告
    /// </summary>
    public static void ShowBannerAd()
    {
        GDT_AD_Android.ShowBannerAd();
    }
    /// <summary>
    /// 隐藏广点通横幅广告
    /// </summary>
    public static void HideBannerAd()
    {
        GDT_AD_Android.HideBannerAd();
    }
    /// <summary>
    /// 加载广点通插页广告
    /// </summary>
    public static void LoadInterteristalAd()
    {
        Debug.Log("加载插页广告2");
        GDT_AD_Android.LoadInterteristalAd();
    }
    /// <summary>
    /// 显示广点通插页广告
    /// </summary>
    public static void ShowIntertertalAd()
    {
        GDT_AD_Android.ShowIntertertalAd();
    }
    /// <summary>
    /// 加载广点通视频广告
    /// </summary>
    public static void LoadCubeAd()
    {
        GDT_AD_Android.LoadCubeAd();
    }
    /// <summary>
    /// 显示广点通视频广告
    /// </summary>
    public static void ShowCubeAd()
    {
        GDT_AD_Android.ShowCubeAd();
    }
    /// <summary>
    /// 隐藏广点通视频广告
    /// </summary>
    public static void HideCubeAd()
    {
        GDT_AD_Android.HideCubeAd();
    }
    /// <summary>
    /// 是否对应Banner广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsBannerLoadReady()
    {
        return GDT_AD_Android.IsBannerLoadReady();
    }
    /// <summary>
    /// 对应插页广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsInterstitialLoadReady()
    {
        return GDT_AD_Android.IsInterstitialLoadReady();
    }
    /// <summary>
    /// 对应视频广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsCubeAdLoadReady()
    {
        return GDT_AD_Android.IsCubeAdLoadReady();
    }
}
