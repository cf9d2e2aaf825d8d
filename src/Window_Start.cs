/*
 * The title screen. It has a mission selector indexed into m_MissionSprites, starting from the
 * last played mission when one is saved. A mission is unlocked when the setting "Mission" plus its
 * index is true. The "Mission1Finish" setting decides whether the play button opens the selector
 * panel or starts mission 0 directly. The screen also offers deleting one mission's save, wiping
 * all data, restoring purchases, and unlocking missions 0 through 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_MissionImage;
    public Image m_MissionLock;
    public Image m_MoreGameTrigger;
    public Image m_Next;
    public Image m_Prev;
    public Text m_MissionName;
    public Text m_RestoreText;
    public Sprite[] m_MissionSprites;
    public RectTransform m_BgTrans;
    public RectTransform m_MaskTrans;
    public RectTransform m_RestoreBgTrans;
    public GameObject m_MissionSelectPanel;
    /// <summary>
    /// Used both as the sprite index and, plus 150, as the mission-name text key.
    /// </summary>
    private int m_SelectIndex = 0; //当前选择的关卡
    private int m_NowLanguage; //当前的语言
    public override void Init(WindowName name)
    {
        base.Init(name);
        // -1 means there is no mission to resume; DeleteSave and Btn_DeleteInfos set this value.
        if (GameDataManager.LastMission != -1)
        {
            m_SelectIndex = GameDataManager.LastMission;
        }
        // LastMission must be a valid index into m_MissionSprites.
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
        // Scales both the background and the mask by the full-screen scale.
        m_BgTrans.localScale = m_MaskTrans.localScale = UIRoot.Instance.m_FullScreenScale;
        m_RestoreBgTrans.gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        RefreshLanguage();
        if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
        {
            m_MoreGameTrigger.enabled = true;
        }

        SoundManager.Instance.PlayBGM(SoundName.bgm1);
    }

    //刷新语言
    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_RestoreText.SetText(TextID.BtnRestorePurchase);
        m_RestoreBgTrans.sizeDelta = new Vector2(m_RestoreText.preferredWidth + 50, m_RestoreBgTrans.sizeDelta.y);
        // Mission 0 reads key "150", mission 1 reads "151", and so on.
        m_MissionName.text = LanguageManager.Instance.GetText((m_SelectIndex + 150).ToString());
        m_NowLanguage = GameDataManager.Language;
    }

    public void DeleteSave()
    {
        // Clears the selected mission's data, then any mission in progress, then LastMission, so
        // the start screen no longer resumes that mission.
        GameDataManager.ClearMissionDatas(m_SelectIndex);
        MissionManager.Instance.ClearAll();//如果是正在玩的关卡 需要清除进度
        GameDataManager.LastMission = -1;//删除存档则不自动开启关卡
    }

    public void RefreshMission(int index)
    {
        m_SelectIndex = index;
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
        m_MissionName.text = LanguageManager.Instance.GetText((m_SelectIndex + 150).ToString());
        // A true "Mission" plus index setting hides the lock icon.
        if (GameDataManager.GetSetttingData("Mission" + index, false))
        {
            m_MissionLock.enabled = false;
        }
        else
        {
            m_MissionLock.enabled = true;
        }

        // The arrows are hidden at the ends, index 0 and index 4, which covers the same five
        // missions Btn_UnlockAll unlocks.
        if (index <= 0)
        {
            m_Prev.enabled = false;
        }
        else
        {
            m_Prev.enabled = true;
        }

        if (index >= 4)
        {
            m_Next.enabled = false;
        }
        else
        {
            m_Next.enabled = true;
        }
    }

    //点击事件
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        AppConst.OpenLike();
    }

    //点击事件
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        AppConst.OpenMoreGame();
    }

    //点击事件
    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    //点击事件
    public void Btn_SettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
    }

    //点击事件
    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.RestoreTransaction();
    }

    //点击事件
    public void Btn_MissionNext(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        //左右调转
        m_SelectIndex = (m_SelectIndex + value + m_MissionSprites.Length) % m_MissionSprites.Length;
        RefreshMission(m_SelectIndex);
    }

    //点击事件
    public void Btn_MissionClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Clicks on locked missions are ignored.
        if (GameDataManager.GetSetttingData("Mission" + m_SelectIndex, false))
        {
            GameManager.Instance.StartMission(m_SelectIndex);
        }
    }

    //点击事件
    public void Btn_DeleteMissionInfo()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
    }

    //点击事件
    public void Btn_OpenMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Until "Mission1Finish" is set, this button skips the selector and starts mission 0.
        if (GameDataManager.GetSetttingData("Mission1Finish", false))
        {
            m_MissionSelectPanel.SetActive(true);
        }
        else
        {
            GameManager.Instance.StartMission(0);
        }
    }

    //点击事件
    public void Btn_CloseMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MissionSelectPanel.SetActive(false);
    }

    //点击事件
    public void Btn_DeleteInfos()
    {
        // The sound preference is saved before the wipe and written back afterwards, so it
        // survives the reset.
        bool bgmIsOn = GameDataManager.IsOpenSound;
        //清楚所有保存数据
        FileManager.DeleteFile("Setting");
        // Clears the data of every value in the MissionName enum.
        var allKeyValue = System.Enum.GetValues(typeof(MissionName));
        foreach (var item in allKeyValue)
        {
            GameDataManager.ClearMissionDatas((int)item);
        }
        GameDataManager.m_SettingDic.Clear();
        MissionManager.Instance.ClearAll();//现在正在玩的关卡
        // After the wipe, only the first mission is unlocked again.
        GameDataManager.SaveSetting("Mission0", "1");//自动解锁第一关
        GameDataManager.IsOpenSound = bgmIsOn;
        GameDataManager.LastMission = -1;
    }

    //点击事件
    public void Btn_OpenConsolo()
    {
    }

    //点击事件
    public void Btn_UnlockAll()
    {
        // Unlocks keys "Mission0" through "Mission4" and marks mission 1 as finished, which
        // enables the selector panel.
        for (int index = 0; index < 5; index++)
        {
            GameDataManager.SaveSetting("Mission" + index, "1");
        }
        GameDataManager.SaveSetting("Mission1Finish", "True");
    }

}
