/*
 * Holds the purchase catalog as an array of IAPItem records that JsonUtility can fill, which is
 * why both classes are marked Serializable, and answers lookups over it by linear scan. Each
 * lookup returns the first item whose ID, Product_ID or CN_WARES_ID matches. When nothing matches,
 * the result is null, -1, "0" or "1" depending on the method, so callers must check the sentinel
 * that fits.
 */
using UnityEngine;

[System.Serializable]
public class IAPConfig
{
    /// <summary>
    /// The field name must match the key in the JSON text, since JsonUtility maps values by field
    /// name.
    /// </summary>
    public IAPItem[] iAPConfig;

    public IAPItem GetIAPItemByID(int ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取内购产品
    /// </summary>
    public IAPItem GetIAPItemByProductID(string ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID==ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取购买数量根据内购产品ID
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public int GetBuyNumByProduct_ID(string productID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            // Equals is called on the stored Product_ID, so a null productID argument finds no
            // match and yields -1.
            if (iAPConfig[i].Product_ID.Equals(productID))
            {
                return iAPConfig[i].BuyNum;
            }
        }
        return -1;
    }

    /// <summary>
    /// isCn picks CN_Price over Price; an unknown product or a null catalog gives the string "0",
    /// not an empty one.
    /// </summary>
    public string GetBuyPriceByProduct_ID(string productID, bool isCn = false)
    {
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].Product_ID.Equals(productID))
                {
                    if (isCn)
                        return iAPConfig[i].CN_Price;
                    else
                        return iAPConfig[i].Price;
                }
            }
        }
        return "0";
    }
    /// <summary>
    /// 如果平台值是商品产品ID，只通过支付平台这一值
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public string GetWARES_IDByProduct_ID(string productID)
    {
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].Product_ID.Equals(productID))
                {
                    return iAPConfig[i].CN_WARES_ID;
                }
            }
        }
        return "1";
    }
    /// <summary>
    /// 如果商品id值是平台产品ID，只通过支付平台这一值
    /// </summary>
    /// <param name="WARES_ID"></param>
    /// <returns></returns>
    public string GetProduct_IDByWARES_ID(string WARES_ID)
    {
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].CN_WARES_ID == WARES_ID)
                {
                    return iAPConfig[i].Product_ID;
                }
            }
        }
        return "0";
    }
    /// <summary>
    /// An item counts as remove-ads when its BuyNum is 0, the same items IAPManager registers as
    /// NonConsumable.
    /// </summary>
    public bool IsRemoveADProduct_ID(string productID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID.Equals(productID))
            {
                if (iAPConfig[i].BuyNum == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
/// <summary>
/// One catalog entry. Unprefixed fields serve the GoogleAndIos path in IAPManager and CN_ fields
/// the AiBei path; for example, GetBuyNumByID reads BuyNum versus CN_BuyNum.
/// </summary>
[System.Serializable]
public class IAPItem
{
    /// <summary>
    /// IAP 对应的ID号
    /// </summary>
    public int ID;
    /// <summary>
    /// 北美的商品ID
    /// </summary>
    public string Product_ID;
    public int BuyNum;//北美的数量
    public string Describe;//北美的描述

    public string Price;//北美


    //国内
    public string CN_WARES_ID;
    public string CN_Price;

    /// <summary>
    /// 国内购买数量
    /// </summary>
    public int CN_BuyNum;
    public string CN_Describe;
}
