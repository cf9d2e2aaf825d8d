/*
 * Gives game code one persistent scene object for banner, interstitial and cube ads, with every
 * public method forwarding to the static GDTAD wrapper, which in turn calls GDT_AD_Android. The
 * static constructor creates the host GameObject the first time the class is touched, and Instance
 * hands it out. Init must run first: it passes the AdConst ids to the native side and, two seconds
 * later via CoroutineManager, queues one load of each ad kind.
 */
using UnityEngine;

public class GDTAdsMgr : MonoBehaviour
{
    private static GDTAdsMgr m_Instance;

    private string appId;//游戏角标
    private string bannerAdId;
    private string cubeAdId;
    private string interestitialId;
    private string cubeAd_Height;
    private string delay;

    private AndroidJavaClass mAndroidJavaClass;
    private AndroidJavaObject mAndroidJavaObject;

    /// <summary>
    /// Runs once, before the first use of any GDTAdsMgr member, so the manager exists without being
    /// placed in a scene; DontDestroyOnLoad keeps it across scene loads. A UnityException from
    /// creating the object or adding the component is caught and only logged.
    /// </summary>
    static GDTAdsMgr()
    {
        try
        {
            GameObject adsMgr = new GameObject("GDTAdsMgr");
            m_Instance = adsMgr.AddComponent<GDTAdsMgr>();
            DontDestroyOnLoad(adsMgr);
        }
        catch (UnityException)
        {
            Debug.LogWarning("It looks like you have the GDTAdsMgr on a GameObject in your scene. Please remove the script from your scene.");
        }
    }
    /// <summary>
    /// 实例
    /// </summary>
    public static GDTAdsMgr Instance
    {
        get
        {
            // m_Instance becomes null after OnDestroy, and callers then get null back with only a
            // warning.
            if (m_Instance == null)
            {
                Debug.LogWarning(" GDTAdsMgr is NUll");
            }

            return m_Instance;
        }
    }
    private void OnDestroy()
    {
        m_Instance = null;
    }
    // Use this for initialization
    void Start()
    {
    }
    public void Init()
    {
        GDTAD.init(AdConst.GDT_AppId, AdConst.GDT_BannerAdId, AdConst.GDT_CubeAdId, AdConst.GDT_InterestitialId);

        // The two-second delay separates the native init call from the first load requests, which
        // run in interstitial, cube, banner order.
        CoroutineManager.Instance.DelayStart(2, () =>
        {
            LoadInterteristalAd();
            LoadCubeAd();
            LoadBannerAd();
        });
    }
    /// <summary>
    /// 加载底部横幅广告
    /// </summary>
    public void LoadBannerAd()
    {
        GDTAD.LoadBannerAd();
    }
    /// <summary>
    /// 显示底部广告
    /// </summary>
    public void ShowBannerAd()
    {
        GDTAD.ShowBannerAd();
    }
    /// <summary>
    /// 隐藏底部广告
    /// </summary>
    public void HideBannerAd()
    {
        GDTAD.HideBannerAd();
    }
    /// <summary>
    /// 显示插页广告
    /// </summary>
    public void ShowIntertertalAd()
    {
        GDTAD.ShowIntertertalAd();
    }
    /// <summary>
    /// 加载插页广告 ,插页广告只能加载一次
    /// </summary>
    public void LoadInterteristalAd()
    {
        GDTAD.LoadInterteristalAd();
    }
    /// <summary>
    /// 显示碎片广告
    /// </summary>
    public void ShowCubeAd()
    {
        GDTAD.ShowCubeAd();
    }
    /// <summary>
    /// 隐藏碎片广告
    /// </summary>
    public void HideCubeAd()
    {
        GDTAD.HideCubeAd();
    }
    /// <summary>
    /// 加载碎片广告，
    /// </summary>
    public void LoadCubeAd()
    {
        GDTAD.LoadCubeAd();
    }
    /// <summary>
    /// 是否对应Banner广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public bool IsBannerLoadReady()
    {
        return GDTAD.IsBannerLoadReady();
    }
    /// <summary>
    /// 对应插页广告是否加载
    /// </summary>
    /// <returns></returns>
    public bool IsInterstitialLoadReady()
    {
        return GDTAD.IsInterstitialLoadReady();
    }
    /// <summary>
    /// 对应视频广告是否加载完毕
    /// </summary>
    /// <returns></returns>
    public bool IsCubeAdLoadReady()
    {
        return GDTAD.IsCubeAdLoadReady();
    }

    void ResumeGame()
    {
    }
    //暂停
    void PauseGame()
    {
    }
}
