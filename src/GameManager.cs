/*
 * Boots the game. Awake starts an asynchronous load of every AssetBundleNames bundle and a
 * coroutine that waits for them; after that, Init loads the game data, builds the UI root and
 * initialises the other managers. The object also hosts the lazily added manager components, and
 * it handles starting a mission, switching missions and returning to the start window.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        // Instance must be set before AssetBundleManager.Instance is used, because that property
        // adds its component to this object.
        Instance = this;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();

        // The cast to int[] relies on the enum's underlying type being int; each member starts one
        // asynchronous bundle load.
        int[] AssetBundleValues = (int[])System.Enum.GetValues(typeof(AssetBundleNames));

        for (int i = 0; i < AssetBundleValues.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)AssetBundleValues[i]);
        }

        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Runs only after all bundles have loaded, because GameDataManager, the UIRoot prefab and
        // LanguageManager read from them; LanguageManager comes after GameDataManager because it
        // reads the loaded Language setting.
        GameDataManager.Init();
        GameDataManager.SaveSetting("Mission0", "1");

        GameObject UIRootObj = GameObject.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot"));

        UIRootObj.GetComponent<UIRoot>().Init();
        WindowManager.Instance.Init();
        MissionManager.Instance.Init();
        SoundManager.Instance.Init();
        LanguageManager.Instance.Init();

        ServerBackInfo();
        IAPManager.Instance.Init(IAPTYPE.GoogleAndIos);

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);

        // Each launch stores false for the BuyAd setting, replacing any saved value.
        GameDataManager.IsBuyAd = false;
    }

    /// <summary>
    /// 开始关卡
    /// </summary>
    public void StartMission(int MissionIndex)
    {
        Window_Bag BagInfo = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // When GetWindow returns null, the mission saves are loaded; when the bag window already
        // exists, they are reloaded and the bag reset only for a different mission, so entering
        // mission 2 again after mission 2 keeps the current data.
        if(BagInfo == null)
        {
            GameDataManager.GetMissionDatas(MissionIndex);
            GameDataManager.LastMission = MissionIndex;
        }
        else
        {
            if(MissionIndex != GameDataManager.LastMission)
            {
                GameDataManager.GetMissionDatas(MissionIndex);
                BagInfo.Clear();
                BagInfo.ResetBagInfo();
                GameDataManager.LastMission = MissionIndex;
            }
        }

        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
    }

    public void GoTo(int MissionIndex , bool IsSave = true)
    {
        if (IsSave)
        {
            GameDataManager.LastMission = MissionIndex;
        }
        // Unlike StartMission, this always reloads the mission saves and expects both the bag
        // window and the start window to exist; IsSave false skips recording LastMission.
        GameDataManager.GetMissionDatas(MissionIndex);
        Window_Bag BagInfo = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        BagInfo.Clear();
        BagInfo.ResetBagInfo();
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);

        // Records the Mission<index> setting as 1, the same key form Init writes for mission 0.
        GameDataManager.SaveSetting("Mission" + MissionIndex , "1");

        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshMission(MissionIndex);
    }

    public void BackToStart()
    {
        MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    private void ServerBackInfo()
    {
        GameDataManager.ServerBackInfo = true;
        // Seconds since the Unix epoch, measured against local time; ticks are 100 ns, so dividing
        // the tick difference by 10,000,000 gives whole seconds, e.g. 25,000,000 ticks gives 2.
        System.DateTime FirstDateTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        long NowSeconds = (System.DateTime.Now.Ticks - FirstDateTime.Ticks) / 10000000;

        GameDataManager.ServerTime = NowSeconds;

        // The bool overload is true once SaveInstallTime holds any non-empty value, so InstallTime
        // is written only on the first launch.
        if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
        {
            GameDataManager.SaveSetting("InstallTime",NowSeconds.ToString());
            GameDataManager.SaveSetting("SaveInstallTime", "1");
        }

        GameDataManager.IsShowAd = true;
    }

    private System.Collections.IEnumerator WaitForLoadAllAssetBundles()
    {
        // yield return 0 waits one frame; AssetBundleManager.Update moves finished requests, so
        // the loop ends once every request is done.
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }
        Init();
    }

    private void OnApplicationPause(bool value)
    {
        // If the app pauses while IAPManager reports a purchase in progress, the pause window is
        // not opened.
        if (value && !IAPManager.Instance.m_IsPurchasing)
        {
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }
}
