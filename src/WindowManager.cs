/*
 * Creates, caches and opens UI windows from asset-bundle prefabs, keyed by WindowName. Init starts
 * async preloading of one prefab per WindowName member, and OpenWindow loads synchronously when a
 * prefab has not arrived. Windows stay in the cache here, so CloseWindow only calls Close and
 * GetWindow still returns the window afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic=new Dictionary<string, GameObject>();

    public void Init()
    {
        // Adds each preloaded prefab under its asset name unless OpenWindow already stored it.
        LoadFinishCallBack AddPrefabCallBack = delegate (UnityEngine.Object asset)
        {
            lock (m_WindowPrefabDic)
            {
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        string[] Names = System.Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < Names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, Names[i], AddPrefabCallBack));
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            GameObject go;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out go))
                {
                    go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), go);
                }
            }
            window = Instantiate(go).GetComponent<WindowBase>();
            // The window's m_Depth picks which UIRoot window panel becomes its parent, so that
            // value must index into m_WindowPanels.
            window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], false);
            m_WindowDic.Add(Name, window);
            window.Init(Name);
        }
        window.Open();
        // The cast throws if the cached window is not a T.
        return (T)window;
    }
    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }
        window.Close();
    }
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        // A window is found only if OpenWindow created it; otherwise this logs a warning and
        // returns null without opening anything.
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return null;
        }
        return (T)window;
    }
}
