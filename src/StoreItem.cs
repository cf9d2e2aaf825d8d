/*
 * Drives one shop button: on Start it fetches its IAPItem, subscribes to gold-refresh and
 * language-refresh broadcasts, finds its child texts and wires the button to buy. Price and title
 * text come from IAPManager, and each purchase result goes to OnBuyCallBack, which another
 * component has to set. Items with a TimeText child are time-limited offers that hide once their
 * countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class StoreItem : MonoBehaviour
{
    public int m_ID;//道具的ID号

    private Text mTitle;
    private Text mPrice;//价格
    private Text mTimeText;//倒计时文本

    float m_TimeLeft;//剩下时间

    [HideInInspector]
    public IAPItem iapItem;
    public Action<bool, StoreItem> OnBuyCallBack;
    private void Start()
    {
        iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);
        // IAPManager also sends RefreshGlod when Unity IAP finishes initializing, so prices that
        // were empty before that point get filled in.
        NotificationCenter.Instance.addObserver(RefreshPrice, this, NotificationName.RefreshGlod);
        NotificationCenter.Instance.addObserver(RefreshLanganger, this, NotificationName.RefreshLanguage);
        if (transform.Find("TitleText") != null)
        {
            mTitle = transform.Find("TitleText").gameObject.GetComponent<Text>();
        }
        else
        {
            mTitle = transform.Find("NumText").gameObject.GetComponent<Text>();
        }
        mPrice = transform.Find("MoneyText").gameObject.GetComponent<Text>();
        Transform transform_Time = transform.Find("TimeText");
        //设置时间倒计时
        if (transform_Time != null)
        {
            mTimeText = transform_Time.gameObject.GetComponent<Text>();
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Seconds since the epoch in local time, computed by dividing the tick difference by
            // 10,000,000 ticks per second.
            long timeStamp = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            // The current timestamp is passed as the default, so when no InstallTime setting
            // exists the offer starts with its full window.
            string m_dateTime = GameDataManager.GetSetttingData("InstallTime", timeStamp.ToString());
            long ago = long.Parse(m_dateTime);
            // The offer lasts 14400 seconds (four hours) after install; for example, an install
            // 3600 seconds ago leaves 10800.
            m_TimeLeft = 14400 - (timeStamp - ago);
            if (m_TimeLeft < 0 || GameDataManager.GetSetttingData("BuyPromotion", false))
            {
                gameObject.SetActive(false);
            }
        }
        // Once the second promotion has been bought, any item whose Product_ID contains giftcoin2
        // is hidden.
        if (GameDataManager.GetSetttingData("BuyPromotion2", false) && iapItem.Product_ID.Contains("giftcoin2"))
        {
            gameObject.SetActive(false);
        }
        //监听购买
        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
        LanguageTitle();
        RefreshPrice(null);
    }
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }
    void RefreshLanganger(object obj)
    {
        LanguageTitle();
    }
    /// <summary>
    /// 设置标题
    /// </summary>
    void LanguageTitle()
    {

        string title = LanguageManager.Instance.GetText(t_EnumID.LanguageSpecialOfferItem.ToString());
        int buyNum = IAPManager.Instance.GetBuyNumByID(m_ID);
        // [num] in the localized title is replaced by the item's buy count, and an ID that is not
        // in the catalog shows -1.
        mTitle.text = title.Replace("[num]", buyNum.ToString());
    }
    /// <summary>
    /// 刷新价格
    /// </summary>
    /// <param name="obj"></param>
    public void RefreshPrice(object obj)
    {
        mPrice.text = IAPManager.Instance.GetProdectPrice(m_ID);
    }
    private void Update()
    {
        if (mTimeText != null && gameObject.activeInHierarchy)
        {
            // m_TimeLeft is counted from app start, so subtracting realtimeSinceStartup gives the
            // remaining time; for example, 10800 left at start and 100 seconds into the session
            // shows 02:58:20.
            int timeleft = (int)(m_TimeLeft - Time.realtimeSinceStartup);
            if (m_TimeLeft > 0 && timeleft > 0)
            {
                TimeSpan ts2 = new TimeSpan(0, 0, 0, timeleft);
                mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", ts2);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 购买产品
    /// </summary>
    private void BuyProduct()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.BuyProduct(m_ID, (isSuss, iapItem) =>
        {
            BuyResult(m_ID, isSuss, iapItem);
        });
    }

    private void BuyResult(int ID, bool isSuss, IAPItem m_iapItem)
    {
        if (OnBuyCallBack != null)
        {
            // iapItem is replaced with the item from the purchase result, which is null after a
            // failure.
            iapItem = m_iapItem;
            OnBuyCallBack(isSuss, this);
        }
        else
        {
            Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
        }
        
    }

}
