/*
 * Runs in-app purchases over two back ends chosen at Init: Unity IAP for GoogleAndIos and the
 * AiBei_IAP bridge for AiBei. Init loads the catalog from a Resources JSON file and registers
 * products, and the store reports back through the IStoreListener methods. For Unity IAP,
 * BuyProduct and RestoreTransaction show a loading UI and start a 30-second PurchaseFailed timer.
 * They then wait for ProcessPurchase or OnPurchaseFailed, which cancel the timer and report to the
 * single stored onPaySuccess callback. DelayShowPause clears IsBuying and m_IsPurchasing three
 * seconds later, and it also runs when the timer expires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    /// <summary>
    /// Stays false until OnInitialized for Unity IAP, or is set directly after AiBei init;
    /// BuyProduct and GetProdectPrice restart Init and return while it is false.
    /// </summary>
    private bool m_Inited = false;
    private IStoreController m_controller;
    private IExtensionProvider m_extensions;

    internal bool m_IsPurchasing = false;


    /// <summary>
    /// Only one callback is kept: a second BuyProduct(ID, callback) overwrites it, and the plain
    /// BuyProduct(ID) reuses whatever was stored last.
    /// </summary>
    System.Action<bool, IAPItem> onPaySuccess;
    public IAPConfig IAP_Config;
    public IAPTYPE m_IAPtype;//类型: 北美||  中国

    bool IsBuying = false;//是否正在购买中
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }
    public void Init(IAPTYPE iAPtype)
    {
        m_IAPtype = iAPtype;

        // The catalog is read only once. A missing file only logs an error, while a null parse
        // result logs and stops Init.
        if (IAP_Config == null)
        {
            TextAsset text = Resources.Load<TextAsset>("NorvarioSdk/GameAd_IAP/IAPConfig");
            if (text == null)
            {
                Debug.LogError("===========没有内购配置文件!===================");
            }
            else
            {
                IAP_Config = JsonUtility.FromJson<IAPConfig>(text.text);
                if (IAP_Config == null)
                {
                    Debug.LogError("=============内购配置文件错误!=================");
                    return;
                }
            }
        }

        if (iAPtype == IAPTYPE.GoogleAndIos)
        {
            //统一配置
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
            {
                //示例： 自动修改消耗类型
                IAPItem item = IAP_Config.iAPConfig[i];
                // BuyNum decides the store type: an item with BuyNum 3 is registered as
                // Consumable, while one with BuyNum 0 or below is registered as NonConsumable.
                if (item.BuyNum > 0)
                {
                    builder.AddProduct(item.Product_ID, ProductType.Consumable);
                }
                else
                {
                    builder.AddProduct(item.Product_ID, ProductType.NonConsumable);
                }
            }

            UnityPurchasing.Initialize(this, builder);
        }
        else if (iAPtype == IAPTYPE.AiBei)
        {

            string iap_appkey = @"YOUR_APP_ID";//游戏的唯一ID
            string iap_publicKey = @"YOUR_PRIVATE_KEY";//根据技术文档生成的密钥，在此添加。非常重要的一步！安卓和IOS平台会使用不同的密钥。
            string iap_alipublicKey = @"YOUR_PLATFORM_PUBLIC_KEY";

            AiBei_IAP.init(iap_appkey, iap_publicKey, iap_alipublicKey);// 安卓调用

            m_Inited = true;
        }
    }
    public void BuyProduct(int ID)
    {
        // Drops the request while a purchase is pending; IsBuying is cleared by the result
        // callback or by DelayShowPause.
        if (IsBuying)//正在购买中..
        {
            return;
        }
        IAPItem item = IAP_Config.GetIAPItemByID(ID);

        // If the store is not ready, this call only starts Init again and the purchase is not
        // queued, so the caller has to buy again later.
        if (!m_Inited)
        {
            Init(m_IAPtype);
            return;
        }
        if (item != null)
        {
            IsBuying = true;
            if (m_IAPtype == IAPTYPE.GoogleAndIos)
            {
                UIRoot.Instance.ShowTransLoading();
                // Cancels a pending reset from an earlier purchase so that it cannot clear the
                // flags in the middle of this one.
                CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");

                m_IsPurchasing = true;

                // Starts the 30-second fallback, which ProcessPurchase and OnPurchaseFailed remove
                // by the same key. If neither arrives, it schedules DelayShowPause, so the flags
                // reset about 33 seconds after the tap.
                CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
                m_controller.InitiatePurchase(item.Product_ID);
            }
            else if (m_IAPtype == IAPTYPE.AiBei)
            {
                // AiBei identifies goods by the numeric CN_WARES_ID, and int.Parse throws if the
                // configured string is not an integer.
                int waresId = int.Parse(item.CN_WARES_ID);

                AiBei_IAP.BuyProduct(waresId, (bool isSuss, string pid) =>
                {
                    if (onPaySuccess != null)
                    {
                        onPaySuccess(isSuss, item);
                        IsBuying = false;
                    }
                });

            }
            else
            {
                IsBuying = false;
                Debug.LogError("IAPManager--未知类型");
            }

        }
    }
    /// <summary>
    /// //购买 支付回调
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="paySuccess"></param>
    public void BuyProduct(int ID, System.Action<bool, IAPItem> paySuccess)
    {
        onPaySuccess = paySuccess;
        BuyProduct(ID);
    }
    public void RestoreTransaction()
    {
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");

        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
        // RestoreTransactions goes through the Apple extension, and restored items arrive through
        // ProcessPurchase just like new purchases.
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            UIRoot.Instance.CloseLoading();
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }
    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("===================内购 初始成功==========================");

        m_controller = controller;
        m_extensions = extensions;
        m_Inited = true;
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod);
    }
    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("=====================内购 初始失败=====================" + error);
        m_Inited = false;
    }
    /// <summary>
    /// Reports success with the item found by product id, which is null if the store delivers an id
    /// that is absent from the catalog. Returning Complete tells Unity IAP that the purchase is
    /// finished, so it is not delivered again.
    /// </summary>
    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");

        var product = e.purchasedProduct;

        string productId = product.definition.id;

        IAPItem item = IAP_Config.GetIAPItemByProductID(productId);
        if (onPaySuccess != null)
        {
            onPaySuccess(true, item);
            IsBuying = false;
        }
        UIRoot.Instance.CloseLoading();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());

        return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// Failure passes a null item, so callbacks must check the bool before touching it; the flags
    /// then reset through DelayShowPause after three seconds.
    /// </summary>
    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (onPaySuccess != null)
        {
            onPaySuccess(false, null);
        }
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        UIRoot.Instance.CloseLoading();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }
    IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }
    IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3);//延迟3s再恢复，
        m_IsPurchasing = false;
        IsBuying = false;
    }
    /// <summary>
    /// 获取产品价格
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public string GetProdectPrice(int ID)
    {

        if (!m_Inited)
        {
            Init(m_IAPtype);
            return string.Empty;
        }

        IAPItem item = IAP_Config.GetIAPItemByID(ID);
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            // Searches the store's product list for the item's Product_ID and keeps its localized
            // price string; with no match the result stays empty.
            var all = m_controller.products.all;
            Debug.Log("==============获取到的产品数量===================" + all.Length);

            string m_price = string.Empty;
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].definition.id.Equals(item.Product_ID))
                {
                    Debug.Log("=============ProductId:" + item.Product_ID + "  =================Price:" + all[i].metadata.localizedPriceString);
                    m_price = all[i].metadata.localizedPriceString;
                }
            }
            return m_price;
        }
        else if (m_IAPtype == IAPTYPE.AiBei)
        {

            return item.CN_Price;
        }
        return string.Empty;
    }
    /// <summary>
    /// GoogleAndIos gives BuyNum, AiBei gives CN_BuyNum, any other type gives BuyNum, and an ID
    /// that is not in the catalog gives -1.
    /// </summary>
    public int GetBuyNumByID(int ID)
    {
        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            IAPItem item = IAP_Config.iAPConfig[i];
            if (item.ID == ID)
            {
                if (m_IAPtype == IAPTYPE.GoogleAndIos)
                {
                    return item.BuyNum;
                }
                else if (m_IAPtype == IAPTYPE.AiBei)
                {
                    return item.CN_BuyNum;
                }

                return item.BuyNum;
            }
        }
        Debug.LogError("没有对应的ID");
        return -1;
    }
    #region 辅助接口

    public IAPItem GetIAPItemByID(int ID)
    {
        return IAP_Config.GetIAPItemByID(ID);
    }
    #endregion
}
