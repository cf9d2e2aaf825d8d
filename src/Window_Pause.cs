/*
 * A pause overlay. Opening it shows an ad and sets Time.timeScale to 0, which freezes scaled game
 * time. Closing it hides the ad and sets timeScale back to 1.
 */
using UnityEngine;

public class Window_Pause : WindowBase
{
    public RectTransform m_BgTrans;

    public override void Init(WindowName name)
    {
        base.Init(name);
        m_BgTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowClueAd();
        Debug.Log("================设置游戏暂停2===================");
        Time.timeScale = 0;
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.Hiden();
        Debug.Log("===============继续开始游戏=================");
        // Always restores a time scale of 1, whatever the value was before Open.
        Time.timeScale = 1;
    }
}
