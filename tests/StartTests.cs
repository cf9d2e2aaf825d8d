// The start, and progress kept in the saves.
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Reads a text straight from the language data: the row whose first text is the id, then the
    /// column at the language's index.
    /// </summary>
    static string DataText(string id, Language language)
    {
        var path = Path.Combine(Application.streamingAssetsPath, "AssetBundles/Windows/gamedatas/LanguageText.json");
        var row = JObject.Parse(File.ReadAllText(path))["Infos"].First(r => (string)r["Texts"][0] == id);
        return (string)row["Texts"][(int)language];
    }

    [Fact]
    public void StartOpensTheTitleInTheSystemLanguage()
    {
        // The culture is set before Boot so that the start picks its language from it.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        Boot();
        var start = Window<Window_Start>(WindowName.Window_Start);
        Assert.True(start.gameObject.activeInHierarchy);
        Assert.Equal((int)Language.German, GameDataManager.Language);
        Assert.Equal(DataText("150", Language.German), start.m_MissionName.text);
        Assert.Equal(DataText("200", Language.German), start.m_RestoreText.text);
        // A fresh start marks Mission0 in the settings.
        Assert.True(GameDataManager.GetSetttingData("Mission0", false));
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.Equal("bgm1", SoundManager.Instance.m_ASBGM.clip.name);
        Assert.NotNull(UIRoot.Instance);
        Assert.NotNull(AdManager.Instance);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SettingsAndMissionSavesAreReadBackOnTheNextStart()
    {
        Boot();
        // The install time is kept and read back unchanged on the next start.
        string installTime = GameDataManager.GetSetttingData("InstallTime", "");
        Assert.Contains("InstallTime", ReadSave("Setting"));
        GameManager.Instance.StartMission(0);
        GameDataManager.SaveOperationData("OpenM1Door");
        GameDataManager.SaveGetBagData("M1Key");

        Boot();
        Assert.Equal(installTime, GameDataManager.GetSetttingData("InstallTime", ""));
        // The next start remembers mission 0 as the last one played, and its operation and bag
        // saves come back when it opens.
        Assert.Equal(0, GameDataManager.LastMission);
        GameManager.Instance.StartMission(0);
        Assert.True(GameDataManager.GetOpreationData("OpenM1Door"));
        Assert.True(Window<Window_Bag>(WindowName.Window_Bag).HasItem("M1Key"));
    }

    [Fact]
    public void BrokenMissionAndBagSavesStartTheMissionFresh()
    {
        // Saves for mission index 1 are named Mission2; both are made unreadable.
        WriteSave("Mission2", "{not json");
        WriteSave("Mission2Bag", "{not json");
        Boot();
        GameManager.Instance.StartMission(1);
        // Both broken saves are reported and dropped, and the mission still opens empty.
        Assert.Contains(Log, l => l.Contains("道具存档信息损坏！"));
        Assert.Empty(GameDataManager.m_BagData);
        Assert.Equal("关卡存档损坏！", UIRoot.Instance.m_FloatingText.text);
        Assert.Empty(GameDataManager.m_MissionDic);
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
    }
}
