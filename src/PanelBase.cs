/*
 * Base class for a mission panel. Btn_Open goes through MissionManager.OpenPanel, Open shows the
 * object, and Close hides it and asks AdManager for a delayed interstitial ad.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    public bool[] m_IsDrakOpenClose=new bool[2];

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);
    }
    public virtual void Init()
    {
        
    }
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
        AdManager.Instance.ShowInterstitialAd_WaitTime();
    }
}
