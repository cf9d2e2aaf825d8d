/*
 * Lazily caches Unity's player class and the current Android activity for the Android bridge code.
 * The first access to Instance creates the manager and reads currentActivity once. Later calls
 * return that same cached object.
 */
using UnityEngine;

public class AndroidJavaClassMgr : MonoBehaviour
{

    private static AndroidJavaClassMgr m_Instance;

    // 即为JNI中的 U3DClass对象 ，这样调用，将会调用Java的构造方法
    private AndroidJavaClass unityPlayer;

    // 取到当前的上下文 ，即为JNI中的上下文（U3DClass是unity封装的接口，其中包含上下文）
    private AndroidJavaObject currentActivity;

    public static AndroidJavaClassMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Made with new rather than AddComponent, so it is attached to no GameObject and
                // gets no Unity lifecycle callbacks.
                m_Instance = new AndroidJavaClassMgr();
                m_Instance.InitAndroidClass();
            }
            return m_Instance;
        }
    }

    private void InitAndroidClass()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }


    public AndroidJavaObject GetCurrentActivity()
    {
        return this.currentActivity;
    }
}
