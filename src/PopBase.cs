/*
 * Base class for a popup. Btn_Open and Btn_Close go through MissionManager. Open brings the object
 * to the front, shows it and shows a banner ad. Close hides it, hides the bottom banner and asks
 * for a delayed interstitial ad.
 */
using UnityEngine;

public class PopBase : MonoBehaviour
{
    public bool m_ShowFg=true;

    public virtual void Init(params string[] paramters)
    {

    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        AdManager.Instance.ShowBannerAd();
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
        AdManager.Instance.HidenBottomBanner();
        AdManager.Instance.ShowInterstitialAd_WaitTime();
    }
}
