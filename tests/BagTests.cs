// In a mission: hints (Window_Tips), skipping a puzzle, and the bag (Window_Bag) with its
// big pictures, combining, splitting and bag pops; then the bag's and the hint list's rules.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the mission windows only through their button handlers and the bag's public calls, then
/// checks texts, gold, saved operations, setting keys and the bag's order both on screen and in
/// GameDataManager.m_BagData. Several tests play a mission, change state, and play or start a
/// mission again to show what the saves keep. The hint test and the bag order test also check the
/// objects themselves, since hint items and bag slots are reused rather than made anew.
/// </summary>
public class BagTests : WindowTest
{
    /// <summary>
    /// Adds an item by name through the bag, with its info from GameDataManager; a floating item
    /// keeps its icon hidden until it has flown into its slot, which the third test checks after a
    /// second of play.
    /// </summary>
    static BagItem Get(string name, bool floating = false) => Bag.GetItem(GameDataManager.GetItemInfo(name), floating);
    static TipItem[] TipItems() => Tips.m_TipItemContent.GetComponentsInChildren<TipItem>();
    /// <summary>
    /// Names of the items in the bag's active slots in child order; inactive slots are left out,
    /// and a slot without info gives null.
    /// </summary>
    static string[] Slots() => Bag.m_VerticalTrans.Cast<Transform>().Where(t => t.gameObject.activeSelf)
        .Select(t => t.GetComponent<BagItem>().m_Info?.m_ItemName).ToArray();

    [Fact]
    public void HintsCostGoldOnceAndStayUnlocked()
    {
        Play(0);
        // With 3 gold the three hints cost 2, 3 and 5, so only the first can be paid for.
        GameDataManager.Gold = 3;
        Common.Btn_Help();
        var items = TipItems();
        Assert.Equal(new[] { "2", "3", "5" }, items.Select(i => i.m_ConsumeText.text));
        Assert.Equal(new[] { Text("3001"), Text("3002"), Text("3003") }, items.Select(i => i.m_NameText.text));
        Assert.Equal("3", Tips.m_GoldCountText.text);

        // Paying for the first hint: the confirm text is message 105 with [consume] set to 2, yes
        // takes gold from 3 to 1, the tip picture opens and the item hides its price and gold
        // background.
        items[0].m_Button.onClick.Invoke();
        Assert.Equal(Text("105").Replace("[consume]", "2"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal("1", Tips.m_GoldCountText.text);
        Assert.True(Tips.m_TipPanel.activeSelf);
        Assert.Equal("Level0Tip0", Tips.m_TipPic.sprite.name);
        Assert.False(items[0].m_ConsumeText.enabled || items[0].m_GoldBg.enabled);
        Tips.Btn_CloseTip();
        // A hint already paid for opens straight away, with no confirm window and no gold taken.
        items[0].m_Button.onClick.Invoke();
        Assert.True(Tips.m_TipPanel.activeSelf);
        Assert.False(Shown(WindowName.Window_CW));
        Assert.Equal(1, GameDataManager.Gold);

        Tips.Btn_CloseTip();
        // The third hint costs 5 against 1 gold, so the confirm window shows message 111 and yes
        // closes the hints for the store.
        items[2].m_Button.onClick.Invoke();
        Assert.Equal(Text("111"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.False(Shown(WindowName.Window_Tips));
        Assert.True(Shown(WindowName.Window_Store));

        // Playing the mission again keeps the first hint paid for: only its price stays hidden.
        Play(0);
        Common.Btn_Help();
        Assert.Equal(new[] { false, true, true }, TipItems().Select(i => i.m_ConsumeText.enabled));
    }

    [Fact]
    public void SkipPaysGoldAndOpensTheBox()
    {
        Play(0);
        // The three SetM1TurnipSlice operations are saved before the box item is clicked; the skip
        // image and text are checked enabled right after.
        for (int i = 0; i < 3; i++) GameDataManager.SaveOperationData("SetM1TurnipSlice" + i);
        Get("M1Box").Btn_ItemClick();
        var box = Find("M1Box(Clone)").GetComponent<M1Box>();
        Assert.True(Common.m_SkipImage.enabled && Common.m_SkipText.enabled);

        // With the gold the mission starts with, yes only brings up message 111 and the box stays
        // shut.
        Common.Btn_Skip();
        CW.Btn_CWYes();
        Assert.Equal(Text("111"), CW.m_CWContent.text);
        Assert.False(GameDataManager.GetOpreationData("OpenM1Box"));
        CW.Btn_CWCancel();

        // With 5 gold the skip costs 3: message 109 shows the price, yes saves OpenM1Box, opens
        // the box, leaves 2 gold and hides the skip.
        GameDataManager.Gold = 5;
        Common.Btn_Skip();
        Assert.Equal(Text("109").Replace("[consume]", "3"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.True(GameDataManager.GetOpreationData("OpenM1Box"));
        Assert.True(box.m_OpenGo.activeSelf && !box.m_CloseGo.activeSelf);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.False(Common.m_SkipImage.enabled);
    }

    [Fact]
    public void ItemsFlyInKeepTheirOrderAndAreSelectedUsedAndDeleted()
    {
        Play(0);
        Input.mousePosition = new Vector3(300, 200);
        // Both items are floating: their icons stay hidden until a second of play has passed, and
        // the slots and saved bag data follow the order of the Get calls.
        var key = Get("M1Key", true);
        var knife = Get("M1Knife", true);
        Assert.False(key.m_Icon.enabled);
        Run(1);
        Assert.True(key.m_Icon.enabled && knife.m_Icon.enabled);
        Assert.Equal(new[] { "M1Key", "M1Knife" }, Slots());
        Assert.Equal(new[] { "M1Key", "M1Knife" }, GameDataManager.m_BagData);

        // Selecting shows the select frame and outline, scales the icon to 1.25 and puts the
        // item's name in the top text; a second click deselects and scales it back to 1.
        key.Btn_ItemClick();
        Assert.True(Bag.IsSelect("M1Key") && key.m_Select.enabled && key.m_Icon.GetComponent<UnityEngine.UI.Outline>().enabled);
        Assert.Equal(1.25f, key.m_IconTrans.localScale.x);
        Assert.Equal(Text("M1Key"), UIRoot.Instance.m_TopText.text);
        Assert.True(UIRoot.Instance.m_TopText.enabled);
        key.Btn_ItemClick();
        Assert.False(Bag.IsSelect("M1Key") || key.m_Select.enabled);
        Assert.Equal(1f, key.m_IconTrans.localScale.x);

        // UseItem acts on the selected knife: it leaves the bag, the selection and the Mission1Bag
        // save file.
        knife.Btn_ItemClick();
        Bag.UseItem();
        Assert.False(Bag.HasItem("M1Knife") || Bag.IsSelect("M1Knife"));
        Assert.DoesNotContain("M1Knife", ReadSave("Mission1Bag"));
        Bag.DeleteItem("M1Key");
        Assert.Empty(GameDataManager.m_BagData);
        Assert.False(Bag.HasItem("M1Key"));
    }

    [Fact]
    public void BigPicturesShowAndABagPopDeletesItsItemWhenDone()
    {
        Play(0);
        var map = Get("M3Map");
        // The map has a big picture: clicking shows it, clicking the picture with no combination
        // or split keeps the map, and closing hides it and clears the selection.
        map.Btn_ItemClick();
        Assert.True(Bag.m_CSIcon.enabled && Bag.m_CSBg.enabled);
        Assert.Equal("M3MapBig", Bag.m_CSIcon.sprite.name);
        Bag.Btn_BigIconClick();
        Assert.True(Bag.HasItem("M3Map"));
        Bag.Btn_CloseBig();
        Assert.False(Bag.m_CSIcon.enabled || Bag.IsSelect("M3Map"));

        var knife = Get("M1Knife");
        // Clicking the turnip opens its pop with the close mask; with the knife selected, a click
        // in the pop cuts it, and a tenth of a second later the pop is gone, the turnip is swapped
        // for a slice, the knife stays and CutM1Turnip is saved.
        Get("M1Turnip").Btn_ItemClick();
        var pop = Find("M1Turnip(Clone)");
        Assert.True(pop.activeInHierarchy && UIRoot.Instance.m_PopCloseMask.enabled);
        knife.Btn_ItemClick();
        pop.GetComponent<M1Turnip>().Btn_TurnipClick();
        Run(0.1f);
        Assert.Null(Find("M1Turnip(Clone)"));
        Assert.False(Bag.HasItem("M1Turnip"));
        Assert.True(Bag.HasItem("M1TurnipSlice") && Bag.HasItem("M1Knife"));
        Assert.True(GameDataManager.GetOpreationData("CutM1Turnip"));
        Assert.False(UIRoot.Instance.m_PopCloseMask.enabled);
    }

    [Fact]
    public void SlotsAreReusedAndTheBagScrollsPastSix()
    {
        Play(0);
        var content = Bag.m_VerticalTrans;
        // The bag starts with six slots; a seventh item adds a seventh slot and, after half a
        // second, scrolls the content up by 100.
        Assert.Equal(6, content.childCount);
        var names = new[] { "M1Key", "M1Knife", "M1Broom", "M1Rag", "M1MouseTrap", "M1StoneBlue", "M1StoneGreen" };
        foreach (var n in names) Get(n);
        Run(0.5f);
        Assert.Equal(7, content.childCount);
        Assert.Equal(100, content.anchoredPosition.y);

        // Deleting one item scrolls back to 0, and the next item reuses the freed slot, so there
        // are still seven children; the deleted name drops out and the new one goes last.
        Bag.DeleteItem("M1Knife");
        Run(0.5f);
        Assert.Equal(0, content.anchoredPosition.y);
        Get("M1StoneRed");
        Assert.Equal(7, content.childCount);
        var order = names.Where(n => n != "M1Knife").Append("M1StoneRed").ToArray();
        Assert.Equal(order, Slots());
        Assert.Equal(order, GameDataManager.m_BagData);
    }

    [Fact]
    public void CombiItemsCombineAndSplitItemsSplitByTheBagsRules()
    {
        Play(0);
        var bag = Bag;
        // The bag's tables are replaced: M4Paper1 with M4Paper2 combines into M4Paper with
        // M4Paper2 kept, as m_Destroy2 is false, and M4Seesaw, whose second part is empty, splits
        // into M4Saw and M4Handle.
        bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "M4Paper1", m_Part2Name = "M4Paper2", m_CombiName = new[] { "M4Paper" }, m_Destroy2 = false } };
        bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "M4Seesaw", m_Part2Name = "", m_CombiName = new[] { "M4Saw", "M4Handle" } } };
        var paper1 = Get("M4Paper1");
        var paper2 = Get("M4Paper2");
        var seesaw = Get("M4Seesaw");

        paper2.Btn_ItemClick();
        Assert.Equal("M4Paper2Big", bag.m_CSIcon.sprite.name);
        // With M4Paper2 selected, clicking its partner keeps M4Paper2's big picture; clicking the
        // picture then removes M4Paper1, keeps M4Paper2 and selects the new M4Paper.
        paper1.Btn_ItemClick();
        Assert.Equal("M4Paper2Big", bag.m_CSIcon.sprite.name);
        bag.Btn_BigIconClick();
        Assert.False(bag.HasItem("M4Paper1") || bag.m_CSIcon.enabled);
        Assert.True(bag.HasItem("M4Paper2") && bag.IsSelect("M4Paper"));

        seesaw.Btn_ItemClick();
        Assert.Equal("M4SeesawBig", bag.m_CSIcon.sprite.name);
        // A split removes M4Seesaw, adds both results and selects the first of them.
        bag.Btn_BigIconClick();
        Assert.False(bag.HasItem("M4Seesaw"));
        Assert.True(bag.HasItem("M4Saw") && bag.HasItem("M4Handle") && bag.IsSelect("M4Saw"));

        // With the combination table emptied, the second click switches the big picture to
        // M4Paper1's, clicking it keeps both papers, and the bag logs its message for a missing
        // combination or split.
        bag.m_CombiInfos = new CSInfo[0];
        var again = Get("M4Paper1");
        bag.Btn_CloseBig();
        paper2.Btn_ItemClick();
        again.Btn_ItemClick();
        Assert.Equal("M4Paper1Big", bag.m_CSIcon.sprite.name);
        bag.Btn_BigIconClick();
        Assert.True(bag.HasItem("M4Paper1") && bag.HasItem("M4Paper2"));
        Assert.Contains(Log, l => l.Contains("不存在组合／拆解道具"));
    }

    [Fact]
    public void HintItemsAreReusedAcrossMissions()
    {
        // A Mission3 save file is written before booting, so the mission is read from it when it
        // starts.
        WriteSave("Mission3", "{\"keys\":[\"WatchChat10\"],\"values\":[\"1\"]}");
        Play(0);
        // Saving Level0Tip0 marks the first hint of mission 0 as paid for, as the first test's
        // purchase does.
        GameDataManager.SaveSetting("Level0Tip0", "1");
        Common.Btn_Help();
        var first = TipItems();
        Tips.Btn_CloseWindow();

        GameManager.Instance.StartMission(3);
        Common.Btn_Help();
        var items = TipItems();
        // Hint items are reused: mission 3 keeps the three objects of mission 0 and adds a fourth,
        // and since GetComponentsInChildren leaves out inactive objects, mission 2 lists only the
        // first two; the paid-for mark follows the mission's own tips, not the reused object.
        Assert.Equal(first, items.Take(3));
        Assert.Equal(new[] { "2", "3", "4", "5" }, items.Select(i => i.m_ConsumeText.text));
        Assert.Equal(Text("3012"), items[3].m_NameText.text);
        Assert.True(items[0].m_GoldBg.enabled);
        Tips.Btn_CloseWindow();

        GameManager.Instance.StartMission(2);
        Common.Btn_Help();
        Assert.Equal(first.Take(2), TipItems());
        Assert.Equal(new[] { Text("3007"), Text("3008") }, TipItems().Select(i => i.m_NameText.text));
        Tips.Btn_CloseWindow();

        GameManager.Instance.StartMission(0);
        Common.Btn_Help();
        Assert.Equal(first, TipItems());
        Assert.Equal(new[] { false, true, true }, TipItems().Select(i => i.m_GoldBg.enabled));
    }
}
