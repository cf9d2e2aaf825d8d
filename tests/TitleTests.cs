// The title (Window_Start) and the settings (Window_Setting), driven through
// their buttons' methods after the real boot.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared access to the game's windows for title and settings tests; each property calls Window
/// again on every read.
/// </summary>
public abstract class WindowTest : GameTest
{
    protected static Window_Start Title => Window<Window_Start>(WindowName.Window_Start);
    protected static Window_Bag Bag => Window<Window_Bag>(WindowName.Window_Bag);
    protected static Window_CW CW => Window<Window_CW>(WindowName.Window_CW);
    protected static Window_Common Common => Window<Window_Common>(WindowName.Window_Common);
    protected static Window_Setting Setting => Window<Window_Setting>(WindowName.Window_Setting);
    protected static Window_Tips Tips => Window<Window_Tips>(WindowName.Window_Tips);
    /// <summary>
    /// Null when no mission is running, e.g. before one starts or after going home.
    /// </summary>
    protected static MissionBase Now => MissionManager.Instance.m_MissionNow;
    /// <summary>
    /// False when the window doesn't exist as well as when it is hidden, because of the
    /// null-conditional and the == true.
    /// </summary>
    protected static bool Shown(WindowName name) => Window<WindowBase>(name)?.gameObject.activeInHierarchy == true;
    protected static string Text(string id) => LanguageManager.Instance.GetText(id);
    /// <summary>
    /// Checks a save file by name, e.g. Mission1 and Mission1Bag for the first mission.
    /// </summary>
    protected bool Saved(string file) => File.Exists(Path.Combine(SaveDir, file));

    /// <summary>Boots and plays the mission of that index.</summary>
    protected void Play(int mission)
    {
        Boot();
        GameManager.Instance.StartMission(mission);
        // Half a second lets the mission and its windows come up before any assertion.
        Run(0.5f);
    }
}

public class TitleTests : WindowTest
{
    [Fact]
    public void StartPlayingOpensMissionOneWithBagCommonAndItsFirstConversation()
    {
        Boot();
        Title.Btn_OpenMissionPanel();
        Run(1);
        Assert.False(Shown(WindowName.Window_Start));
        Assert.True(Shown(WindowName.Window_Bag) && Shown(WindowName.Window_Common) && Shown(WindowName.Window_Chat));
        Assert.Equal(MissionName.Mission1, Now.m_MissionName);
        Assert.True(Now.gameObject.activeInHierarchy);
        Assert.Equal(Text("150"), Common.m_MissionNameText.text);
        // Index 0 is Mission1, so LastMission records 0.
        Assert.Equal(0, GameDataManager.LastMission);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ChoosingAMissionMovesThePictureAndIgnoresLockedOnes()
    {
        Boot();
        var t = Title;
        // Picture names are zero-based, so sprite Mission1 is MissionName.Mission2; still locked,
        // it shows the lock and both arrows, and clicking it starts nothing.
        t.Btn_MissionNext(1);
        Assert.Equal("Mission1", t.m_MissionImage.sprite.name);
        Assert.Equal(Text("151"), t.m_MissionName.text);
        Assert.True(t.m_MissionLock.enabled && t.m_Prev.enabled && t.m_Next.enabled);
        t.Btn_MissionClick();
        Assert.True(Shown(WindowName.Window_Start));
        Assert.Null(Now);

        // Trace: 1 → 0 → wraps to 4, the last picture, where m_Next is disabled; calling the
        // method still wraps 4 → 0, where the lock and m_Prev are off and clicking starts
        // Mission1.
        t.Btn_MissionNext(-1);
        t.Btn_MissionNext(-1);
        Assert.Equal("Mission4", t.m_MissionImage.sprite.name);
        Assert.False(t.m_Next.enabled);
        t.Btn_MissionNext(1);
        Assert.False(t.m_MissionLock.enabled || t.m_Prev.enabled);
        t.Btn_MissionClick();
        Assert.Equal(MissionName.Mission1, Now.m_MissionName);
        Assert.False(Shown(WindowName.Window_Start));
    }

    [Fact]
    public void DeletingOneSaveClearsOnlyThatMission()
    {
        // A second mission's save is written before boot and must survive the single delete.
        WriteSave("Mission2", "{}");
        Play(0);
        GameDataManager.SaveOperationData("OpenM1Door");
        Bag.GetItem(GameDataManager.GetItemInfo("M1Key"), false);
        GameDataManager.Gold = 4;
        // Setup: an operation flag, a bag item and 4 gold in the first mission, then back to the
        // title.
        GameManager.Instance.BackToStart();

        // Delete asks with text 122; cancel keeps both files, and yes removes only the first
        // mission's save and bag, keeps Mission2 and the gold, and resets LastMission to -1.
        Title.Btn_DeleteMissionInfo();
        Assert.Equal(Text("122"), CW.m_CWContent.text);
        CW.Btn_CWCancel();
        Assert.True(Saved("Mission1") && Saved("Mission1Bag"));
        Title.Btn_DeleteMissionInfo();
        CW.Btn_CWYes();
        Assert.False(Saved("Mission1") || Saved("Mission1Bag"));
        Assert.True(Saved("Mission2"));
        Assert.Equal(4, GameDataManager.Gold);
        Assert.Equal(-1, GameDataManager.LastMission);

        // Reopening the mission shows the flag and the key both gone.
        Title.Btn_OpenMissionPanel();
        Assert.False(GameDataManager.GetOpreationData("OpenM1Door"));
        Assert.False(Bag.HasItem("M1Key"));
    }

    [Fact]
    public void DeletingAllDataKeepsOnlyTheSoundSetting()
    {
        // Setup in the second mission with everything unlocked, 9 gold and sound off.
        Play(1);
        GameDataManager.SaveOperationData("SetM2Button");
        Title.Btn_UnlockAll();
        GameDataManager.Gold = 9;
        GameDataManager.IsOpenSound = false;
        GameManager.Instance.BackToStart();

        Title.Btn_DeleteInfos();
        Assert.False(Saved("Mission2"));
        // Exactly these three settings remain, in this order; Mission0 keeps the first mission
        // open.
        Assert.Equal(new[] { "Mission0", "OpenSound", "LastMission" }, GameDataManager.m_SettingDic.Keys);
        // After a reboot sound stays off with no music, only the first mission is unlocked, and
        // gold is back to 0.
        Boot();
        Assert.False(GameDataManager.IsOpenSound);
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.True(GameDataManager.GetSetttingData("Mission0", false));
        Assert.False(GameDataManager.GetSetttingData("Mission1", false) || GameDataManager.GetSetttingData("Mission1Finish", false));
        Assert.Equal(0, GameDataManager.Gold);
    }

    [Fact]
    public void UnlockAllOpensTheMissionPanelAndEveryMission()
    {
        Boot();
        Title.Btn_UnlockAll();
        // Range(0, 5) checks Mission0 through Mission4, five flags.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(GameDataManager.GetSetttingData("Mission" + i, false)));
        Title.Btn_OpenMissionPanel();
        Assert.True(Title.m_MissionSelectPanel.activeSelf);
        // Opening the panel now shows the selection instead of starting a mission; one step right
        // is unlocked and opens Mission2.
        Assert.Null(Now);
        Title.Btn_MissionNext(1);
        Assert.False(Title.m_MissionLock.enabled);
        Title.Btn_MissionClick();
        Assert.Equal(MissionName.Mission2, Now.m_MissionName);
    }

    [Fact]
    public void LinksOpenTheStorePages()
    {
        Boot();
        // URLs opened earlier are skipped, so only this test's five are compared.
        int before = Application.OpenedUrls.Count;
        Title.Btn_Like();
        Title.Btn_MoreGame();
        // Btn_BackToStart from inside a mission opens the settings window used next.
        GameManager.Instance.StartMission(0);
        Common.Btn_BackToStart();
        Setting.Btn_Like();
        Setting.Btn_MoreGame();
        Setting.Btn_CloseWindow();
        WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise).Btn_Aprise();
        string like = AppConst.LikeUrl, more = AppConst.MoreGameUrl;
        // Order: title like and more, settings like and more, then the rating window's button
        // opens the like page once more.
        Assert.Equal(new[] { like, more, like, more, like }, Application.OpenedUrls.Skip(before));
        Assert.True(Shown(WindowName.Window_Start));
    }

    [Fact]
    public void LanguageCyclesTheSevenLanguagesThroughTheOpenWindows()
    {
        // An English culture makes English the starting language.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Play(0);
        Common.Btn_BackToStart();
        var s = Setting;
        Assert.Equal("Settings", s.m_TitleText.text);
        // One click moves English to German and relabels the settings, common and title windows at
        // once.
        s.Btn_LanguageClick();
        Assert.Equal((int)Language.German, GameDataManager.Language);
        Assert.Equal("Einstellungen", s.m_TitleText.text);
        Assert.Equal("Deutsch", s.m_LanguageText.text);
        Assert.Equal("Überspringen", Common.m_SkipText.text);
        Assert.Equal("Käufe wiederherstellen", Title.m_RestoreText.text);
        // Six more clicks, seven in all, bring it back to English, so the cycle has seven
        // languages.
        for (int i = 0; i < 6; i++) s.Btn_LanguageClick();
        Assert.Equal((int)Language.English, GameDataManager.Language);
        Assert.Equal("Skip", Common.m_SkipText.text);
        Assert.Equal("Restore Purchases", Title.m_RestoreText.text);
    }

    [Fact]
    public void SoundTurnsMusicAndEffectsOffAndOnAndIsKept()
    {
        Boot();
        Title.Btn_SettingClick();
        var sound = SoundManager.Instance;
        // With sound off the music stops and PlayEffect plays nothing, so the last one-shot is
        // still the button click; turning sound on again lets pickup play.
        Setting.Btn_SoundClick();
        Assert.False(sound.m_ASBGM.isPlaying);
        Assert.Equal("OFF", Setting.m_SoundText.text);
        sound.PlayEffect(SoundName.pickup);
        Assert.Equal("button", sound.m_ASEffect.lastOneShot.name);
        Setting.Btn_SoundClick();
        Assert.True(sound.m_ASBGM.isPlaying);
        sound.PlayEffect(SoundName.pickup);
        Assert.Equal("pickup", sound.m_ASEffect.lastOneShot.name);
        // A third click leaves sound off, and the reboot shows that the choice is kept.
        Setting.Btn_SoundClick();

        Boot();
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
        Title.Btn_SettingClick();
        Assert.Equal("OFF", Setting.m_SoundText.text);
    }

    [Fact]
    public void HomeFromAMissionReturnsToTheTitle()
    {
        Play(0);
        Common.Btn_BackToStart();
        // Opened from a mission, the settings show the horizontal group with Home; opened from the
        // title they don't.
        Assert.True(Setting.m_HorizontalGo.activeSelf);
        var mission = Now;
        // Home closes the mission windows, deactivates the mission and clears the current one.
        Setting.Btn_Home();
        Assert.True(Shown(WindowName.Window_Start));
        Assert.False(Shown(WindowName.Window_Bag) || Shown(WindowName.Window_Common) || Shown(WindowName.Window_Setting));
        Assert.False(mission.gameObject.activeSelf);
        Assert.Null(Now);
        Title.Btn_SettingClick();
        Assert.False(Setting.m_HorizontalGo.activeSelf);
    }
}
