/*
 * The store window. Open shows the current gold, updates texts when the language has changed, and
 * shows or hides the appraise and free-gold buttons. Init hooks every StoreItem's purchase
 * callback to BuyPuoductCall. That method asks IAPManager what the purchased item grants: a
 * negative number is an error, zero means ad removal, and a positive number is a gold amount. The
 * gold is credited through Window_CW.ShowRewardGold.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_TitleText;
    public Text m_GoldCount;
    public Text m_BtnAppraiseText;
    public Text m_BtnFreeGoldText;
    public RectTransform m_MaskTrans;
    public GameObject m_ProductRemoveAd;
    public GameObject m_ProductPromotion;
    public GameObject m_AppraiseGo;
    public GameObject m_FreeGoldBtn;

    private int m_NowLanguage; //当前的语言

    /// <summary>
    /// Each item gets BuyPuoductCall as its purchase callback in Init.
    /// </summary>
    public StoreItem[] m_StoreItems;
    private string[] m_ProductIDs;
    private float m_TimeLeft;//倒计时
    public override void Init(WindowName name)
    {
        base.Init(name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        for (int index = 0; index < m_StoreItems.Length; index++)
        {
            m_StoreItems[index].OnBuyCallBack = BuyPuoductCall;
        }
    }

    public override void Open()
    {
        base.Open();

        //刷新金币数量
        m_GoldCount.text = GameDataManager.Gold.ToString();
        RefreshLanguage();

        //刷新评论按钮
        if (!GameDataManager.IsAppraise)
        {
            m_AppraiseGo.SetActive(true);
        }
        else
        {
            m_AppraiseGo.SetActive(false);
        }

        UpdateFreeGoldBtn();
    }

    public void UpdateFreeGoldBtn()
    {
        // The button shows while AdCount is 0 to 4. Since each successful rewarded ad adds one, it
        // disappears after the fifth.
        if (GameDataManager.AdCount > 4)
        {
            m_FreeGoldBtn.SetActive(false);
        }
        else
        {
            m_FreeGoldBtn.SetActive(true);
        }
    }

    private void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_TitleText.SetText(TextID.StoreTitle);
        m_BtnFreeGoldText.SetText(TextID.BtnFreeGold);
        m_BtnAppraiseText.SetText(TextID.BtnAppraise);
        m_NowLanguage = GameDataManager.Language;
    }

    private void BuyPuoductCall(bool isSuss, StoreItem storeItem)
    {
        // A failed purchase only logs an error; nothing is granted.
        if (!isSuss)
        {
            Debug.LogError("购买失败!");
            return;
        }

        //判断是移除广告还是充值金币，前提是能购买到
        IAPItem iapItem = storeItem.iapItem;
        // The number returned decides the branch below: below 0 is an error, 0 removes ads, and
        // above 0 is a gold amount.
        int buyNum = IAPManager.Instance.GetBuyNumByID(iapItem.ID);

        if (buyNum < 0)
        {
            Debug.LogError("------内购错误-------");
            return;
        }
        else if (buyNum == 0)
        {
            //去除广告
            UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);
        }
        else if (buyNum > 0)
        {
            int gold = buyNum;
            //发放金币
            if (iapItem.Product_ID.Contains("giftcoin2"))
            {
                GameDataManager.SaveSetting("BuyPromotion2", "1");
                // A bought promotion is recorded in settings and its store item is hidden.
                storeItem.gameObject.SetActive(false);
            }
            else if (iapItem.Product_ID.Contains("giftcoin"))
            {
                GameDataManager.SaveSetting("BuyPromotion", "1");
                storeItem.gameObject.SetActive(false);
            }

            Debug.Log("------购买成功-------" + gold);

            // Gold is not added here, because ShowRewardGold credits it and updates the store
            // label.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(gold);
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
        }
    }

    /// <summary>
    /// Linear search over m_StoreItems by m_ID; returns the first match, or null if none matches.
    /// </summary>
    private StoreItem GetItemObjByID(int ID)
    {
        for (int index = 0; index < m_StoreItems.Length; index++)
        {
            if (m_StoreItems[index].m_ID == ID)
            {
                return m_StoreItems[index];
            }
        }
        return null;
    }

    //点击事件
    public void Btn_FreeGold()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Uses the same limit as UpdateFreeGoldBtn and shows a message instead of offering another
        // ad.
        if (GameDataManager.AdCount > 4)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdEnough();
            return;
        }
        // Each successful ad grants 1 gold.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
    }

    //点击事件
    public void Btn_Appraise()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Appraising grants 1 gold once; ShowAppraiseConfirm sets IsAppraise afterwards.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(1);
    }

    public void RefreshTotalGold()
    {
       
    }

}
