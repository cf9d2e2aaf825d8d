/*
 * Bridges to a Java ad class through Unity's JNI wrapper, with each static method calling a static
 * Java method on the class held in androidCall. Every method first checks that the player runs on
 * Android and otherwise returns at once, with false for the readiness queries, so the same calls
 * can run in the Editor or on other platforms without touching Java. The static constructor
 * resolves the Java class once. initGDTArg is the call that hands over the current activity and
 * the four ad ids, and GDTAdsMgr sends it before any load.
 */
using UnityEngine;

public class GDT_AD_Android : MonoBehaviour
{
    /// <summary>
    /// Set only on Android by the static constructor; on other platforms it stays null, which is
    /// why every method checks the platform before using it.
    /// </summary>
    private static AndroidJavaClass androidCall;//android调用类
    // Use this for initialization
    static GDT_AD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaObject mAndroidJavaObject = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.norvario.gdtad.GDT_AD");
    }
    /// <summary>
    /// 初始化广点通的配置参数
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="bannerAdId"></param>
    /// <param name="cubeAdId"></param>
    /// <param name="interestitialId"></param>
    public static void initGDTArg(string appId, string bannerAdId, string cubeAdId, string interestitialId)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaObject mAndroidJavaObject = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        // The activity goes first, followed by appId, bannerAdId, cubeAdId and interestitialId;
        // this order must match the Java init parameters, because CallStatic matches only by name
        // and argument types and all four ids are strings.
        androidCall.CallStatic("init",mAndroidJavaObject, appId, bannerAdId, cubeAdId, interestitialId);
    }
    /// <summary>
    /// 加载广点通横幅广告
    /// </summary>
    public static void LoadBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("loadBannerAd");
    }
    /// <summary>
    /// 显示广点通横幅广告
    /// </summary>
    public static void ShowBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showBannerAd");
    }
    /// <summary>
    /// 隐藏广点通横幅广告
    /// </summary>
    public static void HideBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideBannerAd");
    }
    /// <summary>
    /// 加载广点通插页广告
    /// </summary>
    public static void LoadInterteristalAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("loadInterteristalAd");
    }
    /// <summary>
    /// 显示广点通插页广告
    /// </summary>
    public static void ShowIntertertalAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // The Java method name here is showInterteristalAd, spelled differently from this C#
        // method; a mismatch between the two sides only shows up at runtime, not at compile time.
        androidCall.CallStatic("showInterteristalAd");
    }
    /// <summary>
    /// 加载广点通视频广告
    /// </summary>
    public static void LoadCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("loadCubeAd");
    }
    /// <summary>
    /// 显示广点通视频广告
    /// </summary>
    public static void ShowCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showCubeAd");
    }
    /// <summary>
    /// 隐藏广点通视频广告
    /// </summary>
    public static void HideCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideCubeAd");
    }
    /// <summary>
    /// 是否对应Banner广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsBannerLoadReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        // CallStatic<bool> expects the Java method to return a boolean, and the readiness queries
        // keep their leading capital letters on the Java side.
        return androidCall.CallStatic<bool>("IsBannerLoadReady");
    }
    /// <summary>
    /// 对应插页广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsInterstitialLoadReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        return androidCall.CallStatic<bool>("IsInterstitialLoadReady");
    }
    /// <summary>
    /// 对应视频广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public static bool IsCubeAdLoadReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        return androidCall.CallStatic<bool>("IsCubeAdLoadReady");
    }
}
