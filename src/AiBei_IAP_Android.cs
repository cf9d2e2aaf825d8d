/*
 * Thin wrapper over a static Java class reached through Unity's Android bridge. The static
 * constructor runs on first use of the type, gets the current activity and passes it to the Java
 * init before any other call. After that, init and startPayAiBeiIAP forward their arguments to
 * static Java methods with matching names. Every method returns early when not on Android, where
 * androidCall stays null.
 */
using UnityEngine;

public class AiBei_IAP_Android : MonoBehaviour
{
    private static AndroidJavaClass androidCall;

    static AiBei_IAP_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        AndroidJavaObject act = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.android.android2unity.CallMethod_AiBei");
        androidCall.CallStatic("init", new object[] { act });
    }


    public static void init(string appId, string privateKey, string publicKey)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        androidCall.CallStatic("initAiBeiIAP", new object[] { appId, privateKey, publicKey });
    }


    public static void startPayAiBeiIAP(int productID)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        androidCall.CallStatic("startPayAiBeiIAP", new object[] { productID });
    }
}
