/*
 * Sends purchase requests from game code to the Android payment wrapper and passes the SDK's
 * results back to one stored callback. The static constructor puts this component on a scene
 * object named AiBeiIAP that survives scene loads, and the two result methods live on that object.
 * Only one callback is held at a time: BuyProduct replaces it, and both result methods call
 * whatever is stored.
 */
using System;
using UnityEngine;

public class AiBei_IAP : MonoBehaviour
{
    /// <summary>
    /// Holds the callback from the latest BuyProduct call and is never cleared, so any later result
    /// also goes to it.
    /// </summary>
    private static Action<bool,string> onPaySuccess;

    /// <summary>
    /// Stays -1 until the first BuyProduct call stores a product id.
    /// </summary>
    private static int m_productID = -1;


    static AiBei_IAP()//构造函数，自动挂载AiBeiIAP到Unity场景中。
    {
        try
        {
            GameObject o = new GameObject("AiBeiIAP");
            o.AddComponent<AiBei_IAP >();
            // Keeps the receiving object across scene loads, so a result that arrives after a
            // scene change still finds these methods.
            DontDestroyOnLoad(o);
        }
        catch (UnityException ex)
        {
            Debug.LogWarning("It looks like you have the VungleManager on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    //初始化SDK
    public static void init(string appId, string privateKey, string publicKey) {
        AiBei_IAP_Android.init(appId,privateKey,publicKey);
    }

    //接收支付成功回调
    void onPayResultSuccess(string resultInfo) {

        // Null-checked because a result can arrive before any BuyProduct call has set a callback.
        if (onPaySuccess!=null) {
            onPaySuccess(true, resultInfo);
        }

        Debug.Log(resultInfo);
    }


    //接收支付失败回调
    void onPayResultFail(string resultInfo) {

        if (onPaySuccess != null)
        {
            onPaySuccess(false, resultInfo);
        }

        Debug.Log(resultInfo);
    }

    //游戏中提供的道具购买接口，调用该方法会触发AiBei爱贝的获取道具支付界面，用户完成支付流程后，会返回相应的购买结果
    //productID：道具ID  must be a int type  
    //paySuccess:支付完成后的回调    回调时会返回两个参数：第一个表示支付结果 true/false  第二个参数表示支付结果相关的字符串
    public static void BuyProduct(int productID, Action<bool,string> paySuccess) {

        m_productID = productID;

        // Overwrites any earlier callback, so if two purchases overlap, both results reach the
        // second caller's callback.
        onPaySuccess = paySuccess;

        AiBei_IAP_Android.startPayAiBeiIAP(productID);
   }


}
