/*
 *广告常量
 */
public class AdConst
{
    /// <summary>
    /// Declared static readonly rather than const, so assemblies that read these values get the
    /// current value and are not left with copies inlined at compile time.
    /// </summary>
    public static readonly int NormalAdCd = 180;//广告的时间间隔
    public static readonly string UnityRewardPlaceId = "rewardedVideo";


    //联运平台  unityads
    public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";


    //admob banner 和 admob 插屏
    public static readonly string AdMobAppId = "YOUR_ADMOB_APP_ID";
    public static readonly string MobBannderId = "YOUR_ADMOB_BANNER_ID";
    public static readonly string MobRectBannderId = "YOUR_ADMOB_RECT_BANNER_ID";
    public static readonly string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static readonly string MobRewardAdId = "YOUR_ADMOB_REWARD_AD_ID";

    public static readonly string VungleId = "YOUR_VUNGLE_APP_ID";
    /// <summary>
    /// The array reference is readonly but its elements are not, so any caller can overwrite an
    /// entry at runtime.
    /// </summary>
    public static readonly string[] VungleAdIds = { "YOUR_VUNGLE_DEFAULT_PLACEMENT_ID", "YOUR_VUNGLE_REWARDED_PLACEMENT_ID"};

    //腾讯广点通配置
    public static readonly string GDT_AppId = "YOUR_GDT_APP_ID";
    /// <summary>
    /// The three GDT ids match the three AdManager show paths: bottom banner, centre cube and
    /// interstitial.
    /// </summary>
    public static readonly string GDT_BannerAdId = "YOUR_GDT_BANNER_AD_ID";//横幅id
    public static readonly string GDT_CubeAdId = "YOUR_GDT_CUBE_AD_ID";//小方块id
    public static readonly string GDT_InterestitialId = "YOUR_GDT_INTERSTITIAL_ID";//插屏id
}
