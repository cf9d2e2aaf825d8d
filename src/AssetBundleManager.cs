/*
 * Loads Unity AssetBundles from a per-platform folder under StreamingAssets and serves assets and
 * scenes from them. Bundles are keyed by the AssetBundleNames enum, and the enum member's name is
 * also the bundle's file name. An asynchronous load waits in m_AssetBundleRequests until Update
 * sees it done and moves it into m_LoadedAssetBundles, so IsLoadAseetBundle stays true while any
 * request is pending. Init must run before any load, because it builds the folder path that each
 * load appends the bundle name to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    /// <summary>
    /// Created lazily: the first access adds this component to the GameManager's game object, so
    /// GameManager.Instance must already be set.
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }

            return m_Instance;
        }
    }

    public const string AssetBundlesFodlerName = "AssetBundles";
    /// <summary>
    /// Set by Init to the platform folder ending in a slash, e.g.
    /// &lt;streamingAssets&gt;/AssetBundles/Android/; bundle names are appended to it directly.
    /// </summary>
    private string m_LoadingAssetPath;

    private AssetBundleManifest m_AssetBundleManifest;

    /// <summary>
    /// A name is never in this and m_AssetBundleRequests at the same time: both load methods return
    /// early when either dictionary holds it, and Update removes each request it moves over.
    /// </summary>
    private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();
    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    public bool IsLoadAseetBundle
    {
        get
        {
            // True while any asynchronous request has not yet been moved over by Update.
            return m_AssetBundleRequests.Count > 0;
        }
    }

    /// <summary>
    /// Maps the running player to the folder and manifest name used on disk; any other platform,
    /// including the editor, yields null.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (UnityEngine.Application.platform)
        {
            case UnityEngine.RuntimePlatform.Android:
                return "Android";
            case UnityEngine.RuntimePlatform.IPhonePlayer:
                return "iOS";
            case UnityEngine.RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case UnityEngine.RuntimePlatform.WindowsPlayer:
                return "Windows";
            case UnityEngine.RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return null;
        }
    }

    /// <summary>
    /// 检查AssetBundle是否正常加载完毕
    /// </summary>
    /// <param name="AssetBundleName">目标AssetBundle</param>
    /// <param name="LoadedAssetBundle">AssetBundle对象</param>
    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
    {
        if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
        {
            return false;
        }

        return true;
    }

    public void Init()
    {
        // Builds streamingAssets/AssetBundles/<platform>/ and then loads the bundle named after
        // the platform inside it, taking its main asset as the manifest.
        m_LoadingAssetPath = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, AssetBundlesFodlerName);
        m_LoadingAssetPath = System.IO.Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
        m_AssetBundleManifest = UnityEngine.AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).mainAsset as
            AssetBundleManifest;
    }

    /// <summary>
    /// 异步加载AssetBundle
    /// </summary>
    /// <param name="assetBundleName">AssetBundle名字</param>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {
        // Returns null when the bundle is already loaded and the pending request when one exists;
        // otherwise it starts a new request, so repeated calls never start a second load.
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }


        AssetBundleCreateRequest abcr;
        if (m_AssetBundleRequests.TryGetValue(assetBundleName,out abcr))
        {
            return abcr;
        }

        // The enum converts to its member name here, so AssetBundleNames.prefabs reads the file
        // <folder>prefabs.
        abcr = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);

        m_AssetBundleRequests.Add(assetBundleName , abcr);

        return abcr;
    }

    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName)){

            return;
        }

        AssetBundleCreateRequest abcr;
        // A pending asynchronous load makes this return without loading, so the bundle is usable
        // only after Update has moved that request over.
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out abcr))
        {
            return;
        }


        var LoadResult = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(LoadResult));
    }


    /// <summary>
    /// 侦测AssetBundle是否已加载完成
    /// </summary>
    private void Update()
    {
        // Finished keys are collected first and removed after the loop, because removing from
        // m_AssetBundleRequests while enumerating it would break the enumeration.
        List<AssetBundleNames> NewLoadedAssetBundles = new List<AssetBundleNames>();
        foreach (var request in m_AssetBundleRequests)
        {
            if (request.Value.isDone)
            {
                m_LoadedAssetBundles.Add(request.Key, new LoadedAssetBundle(request.Value.assetBundle));
                NewLoadedAssetBundles.Add(request.Key);
            }
        }
        for (int i = 0; i < NewLoadedAssetBundles.Count; i++)
        {
            m_AssetBundleRequests.Remove(NewLoadedAssetBundles[i]);
        }
    }
    
    /// <summary> 
    /// 加载资源
    /// </summary>
    /// <typeparam name="T">资源类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">资源名</param>
    public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
    {
        LoadedAssetBundle LoadedAssetBundle;
        // Loads synchronously from a bundle that is already loaded; if the bundle is not loaded,
        // it logs an error and returns null and does not start a bundle load.
        if(GetLoadedAssetBundle(AssetBundleName,out LoadedAssetBundle))
        {
            return LoadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
        }
        Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
        return null;
    }

    /// <summary>
    ///异步加载资源
    /// </summary>
    /// <typeparam name="T">资源类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">资源名</param>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
    {
        LoadAssetOperationBase Operation = null;
        LoadedAssetBundle LoadedAssetBundle;
        // Returns null without logging when the bundle is not loaded yet; otherwise Unity's asset
        // request and the callback go to LoadAssetOperation.
        if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
        {
            Operation = new LoadAssetOperation(LoadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName),CallBack);
        }
        return Operation;
    }


    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">加载模式</param>
    public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
    {
        //判断需要加载的场景是否为加载进去的AssetBundle文件
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            // Scenes in a loaded bundle become loadable by name, so the bundle check is the only
            // gate; LevelName must match the scene's name inside the bundle.
            SceneManager.LoadScene(LevelName, LoadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">加载模式</param>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single,System.Action CallBack = null)
    {
        // Stays null, with an error logged, when the bundle is not loaded, so callers must check
        // it before use.
        LoadOperationBase Operation = null;
        //判断需要加载的场景是否为加载进去的AssetBundle文件
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            Operation = new LoadLevelOperation(LevelName, LoadMode,CallBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName.ToString());
        }

        return Operation;
    }
}
