/*
 * Picks which ad surface to show and falls back to in-house banners when the network ad is not
 * ready. Awake publishes this component as Instance. Start wires the two in-house banner buttons
 * and initializes AdUtil and GDTAdsMgr, so show calls belong after Start. The banner and centre
 * paths do nothing when AdUtil.IsBuyAd is true, and interstitial and reward requests go straight
 * through to AdUtil. The random index picked for in-house art is stored, so the click handler
 * opens the store page that matches the sprite shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class AdManager : MonoBehaviour
{



    /// <summary>
    /// Set in Awake, so if several instances exist it ends up holding whichever woke last.
    /// </summary>
    public static AdManager Instance{get;set;}


    public GameObject adObject;



    public Image bgImage;
    public Image selfBottmBanner;
    public Image selfCenterBanner;

    public Sprite[] m_BottmBannerSprite;
    public Sprite[] m_CenterBannerSprite;

    /// <summary>
    /// Index of the sprite last chosen for the bottom in-house banner; its click handler reads it
    /// to pick the store page.
    /// </summary>
    private int BottmbannerIndex;
    private int CenterbannerIndex;

    void Awake()
    {
        Instance = this;
    }
    private void Start()
    {

        selfBottmBanner.gameObject.GetComponent<Button>().onClick.AddListener(Btn_SelfBottmBanner);
        selfCenterBanner.gameObject.GetComponent<Button>().onClick.AddListener(Btn_SelfCenterBanner);

        AdUtil.Instance.Init();
        GDTAdsMgr.Instance.Init();
    }



    public void ShowBannerAd()
    {
        // Clears both in-house banners and both AdUtil banners first, so afterwards only one
        // banner source is visible.
        SelfBannerHiden();
        if (!AdUtil.IsBuyAd)
        {
            adObject.SetActive(true);
            if (AdUtil.Instance.IsBannerAdReady())
            {
                AdUtil.Instance.ShowBannerAd();
                selfBottmBanner.gameObject.SetActive(false);
            }
            else
            {
                ShowSelfBottmBanner();
            }
        }
    }



    public void ShowClueAd()
    {

        // Unlike ShowBannerAd, this does not hide earlier ads first, so a bottom banner already on
        // screen stays up beside the centre ad.
        if (!AdUtil.IsBuyAd)
        {
            adObject.SetActive(true);
            bgImage.gameObject.SetActive(true);
            if (AdUtil.Instance.IsCubeAdReady())
            {
                AdUtil.Instance.ShowCubeAd();
            }
            else
            {
                ShowSelfCenterBanner();
            }
        }
    }


    public void ShowInterstitialAd_WaitTime()
    {
          // No timing is applied here; this only forwards to AdUtil.ShowAd.
          AdUtil.Instance.ShowAd();

    }



    public void ShowInterstitialAd()
    {

           AdUtil.Instance.ShowInterstitialAd();
    }


    public void ShowRewardAd(Action<bool> action)
    {
           AdUtil.Instance.ShowRewardAd(action);
    }


    public bool interstitialOK
    {

        // Read-only pass-through, so callers can check the flag without referring to AdUtil.
        get { return AdUtil.Instance.interstitialOK; }
    }

    /// <summary>
    /// 隐藏自制横幅
    /// </summary>
    public void SelfBannerHiden()
    {
        adObject.SetActive(false);
        bgImage.gameObject.SetActive(false);
        selfCenterBanner.gameObject.SetActive(false);
        selfBottmBanner.gameObject.SetActive(false);
        // Also hides the network banners, which makes this the one call that clears every banner
        // source.
        AdUtil.Instance.HiddenCenterBanner();
        AdUtil.Instance.HiddenBottomBanner();
    }

    /// <summary>
    /// 展示自制底部横幅
    /// </summary>
    void ShowSelfBottmBanner()
    {

        selfBottmBanner.gameObject.SetActive(true);
        // Next(0, Length) returns 0 to Length-1, so with three sprites the index is 0, 1 or 2,
        // matching the three store pages in Btn_SelfBottmBanner. An empty array makes Next(0, 0)
        // return 0, and the lookup then throws.
        int index = new System.Random().Next(0, m_BottmBannerSprite.Length);
        selfBottmBanner.sprite = m_BottmBannerSprite[index];
        BottmbannerIndex = index;
    }

    /// <summary>
    /// 展示自制中部横幅
    /// </summary>
    void ShowSelfCenterBanner()
    {
        selfCenterBanner.gameObject.SetActive(true);
        // Same pick as the bottom banner, drawn from its own sprite array and kept in
        // CenterbannerIndex for Btn_SelfCenterBanner.
        int index = new System.Random().Next(0, m_CenterBannerSprite.Length);
        selfCenterBanner.sprite = m_CenterBannerSprite[index];
        CenterbannerIndex = index;
    }




    void Btn_SelfBottmBanner()
    {
        string url = "https://play.google.com/store/apps/details?id=";
        // Indexes 0, 1 and 2 each append a package id to the store prefix; any other index opens
        // the bare prefix.
        if (BottmbannerIndex == 0)
        {
            url += "com.norvario.room17.ggplay";
        }
        else if(BottmbannerIndex == 1)
        {
            url += "com.norvario.room14.ggplay";
        }
        else if (BottmbannerIndex == 2)
        {
            url += "com.norvario.room12.ggplay";
        }

        Application.OpenURL(url);
    }

    void Btn_SelfCenterBanner()
    {
       // Each branch assigns a whole address, so an index outside 0 to 2 leaves this string empty
       // when it reaches OpenURL.
       string url = string.Empty;
        if(CenterbannerIndex == 0)
        {
             url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
        }
        else if (CenterbannerIndex == 1)
        {
         url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
        }
        else if (CenterbannerIndex == 2)
        {
             url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
        }
        Application.OpenURL(url);
    }



    public void Btn_BgTouch()
    {
        // Dismisses everything first. When bottom-banner requests are still counted, it then
        // restores one: the network banner if AdUtil reports it initialised, otherwise the
        // GDTAdsMgr banner together with an in-house bottom banner.
        SelfBannerHiden();
        if (bottmBannerShowCount > 0 && !AdUtil.IsBuyAd)
        {
            adObject.SetActive(true);
            if (AdUtil.Instance.IsBottomBannerInitOk)
            {
                AdUtil.Instance.ShowBannerAd();
                selfBottmBanner.gameObject.SetActive(false);
            }
            else
            {
                GDTAdsMgr.Instance.ShowBannerAd();
                ShowSelfBottmBanner();
            }
        }
    }

    public void Hiden()
    {
        SelfBannerHiden();
    }
    /// <summary>
    /// Counts outstanding bottom-banner requests; HidenBottomBanner lowers it, and the clamp keeps
    /// it from staying below zero.
    /// </summary>
    int bottmBannerShowCount = 0;
    public void HidenBottomBanner()
    {
        // Each call cancels one request, and banners are hidden only when the last one goes. From
        // 2, the first call leaves 1 and hides nothing, and the second reaches 0 and hides. From
        // 0, the count goes to -1, hides, and is reset to 0.
        bottmBannerShowCount--;
        if (bottmBannerShowCount <= 0)
        {
            SelfBannerHiden();
            bottmBannerShowCount = 0;
        }
    }
}
