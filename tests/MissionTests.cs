// Conversations, panels and pop-ups, pause, the click effect, story animations,
// the missions' own methods, Window_CW's other messages and Window_Aprise.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Looks the chat window up fresh on each read, so the tests can keep checking it after it
    /// closes and reopens.
    /// </summary>
    static Window_Chat Chat => Window<Window_Chat>(WindowName.Window_Chat);
    static string Text(string id) => LanguageManager.Instance.GetText(id);
    /// <summary>
    /// Casts the running mission to the expected type; the cast throws when a different mission is
    /// running, which fails the test at once.
    /// </summary>
    static T Mission<T>() where T : MissionBase => (T)MissionManager.Instance.m_MissionNow;
    /// <summary>
    /// Reads the setting "Mission" plus the number, so Unlocked(3) reads "Mission3"; it is false
    /// when nothing has been saved.
    /// </summary>
    static bool Unlocked(int mission) => GameDataManager.GetSetttingData("Mission" + mission, false);

    // GDTAdsMgr's object, made once per process by its static constructor, is gone after the first
    // test's scene reset, so AdManager.Start's last call fails in every later test: not the game's fault.
    void NoErrors()
    {
        // Drops every logged error whose text names the AdManager.Start frame; any error left
        // fails the test, and the message lists them one per line.
        var errors = Errors.Where(e => !e.Contains("at AdManager.Start()")).ToList();
        Assert.False(errors.Any(), string.Join("\n", errors));
    }

    static void ClickThroughChat()
    {
        // Clicks and then steps a frame until the chat hides. The cap of 30 ends a chat that never
        // closes, and the assert after the loop turns that into a failure.
        for (int i = 0; i < 30 && Chat.gameObject.activeSelf; i++) { Chat.Btn_ContentClick(); Player.Frame(); }
        Assert.False(Chat.gameObject.activeSelf);
    }

    static void Click(Vector2 screen)
    {
        // The press and the release each get their own frame, so the game sees the button go down
        // and come back up as two separate events.
        Input.SetMouseButton(0, true, screen);
        Player.Frame();
        Input.SetMouseButton(0, false, screen);
        Player.Frame();
    }

    /// <summary>A panel or pop as a mission prefab holds it: an inactive child of the mission.</summary>
    static T Piece<T>(string name, Vector2 size) where T : Component
    {
        // The piece is parented with worldPositionStays false and deactivated before its component
        // is added. Unity then holds back the component's Awake and OnEnable until the panel or
        // pop code shows it.
        var go = new GameObject(name);
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        ((RectTransform)go.transform).sizeDelta = size;
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Unity names instantiated copies name plus "(Clone)". If the animation was never
    /// instantiated, Find returns null and GetComponent throws a NullReferenceException.
    /// </summary>
    static AnimationEvent Anim(string name) =>
        Window<Window_Anim>(WindowName.Window_Anim).transform.Find(name + "(Clone)").GetComponent<AnimationEvent>();

    [Fact]
    public void ConversationTypesEachLineAndIsSavedOnceWatched()
    {
        Boot();
        int finished = 0;
        Window_Chat.SetFinishCallBack(() => finished++);
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        Run(0.2f);
        var chat = Chat;
        string line1 = Text("1001"), typed = chat.m_ContentText.text;
        Assert.True(typed.Length > 0 && typed.Length < line1.Length && line1.StartsWith(typed), typed);
        // A click while typing completes the current line instead of moving on; the next click
        // advances.
        chat.Btn_ContentClick();
        Assert.Equal(line1, chat.m_ContentText.text);
        Assert.Equal(Text("1083"), chat.m_ChNameTexts[0].text);
        chat.Btn_ContentClick();
        Run(0.2f);
        Assert.NotEqual(Text("1002"), chat.m_ContentText.text);
        Run(3);
        Assert.Equal(Text("1002"), chat.m_ContentText.text);
        Assert.Equal(Text("1082"), chat.m_ChNameTexts[1].text);
        // The speaker who is not talking is tinted grey, and the speaker who is talking is white.
        Assert.Equal(Color.grey, chat.m_ChImages[0].color);
        Assert.Equal(Color.white, chat.m_ChImages[1].color);
        // The finish callback fires only when the last click closes the chat, not on each line.
        Assert.Equal(0, finished);
        chat.Btn_ContentClick();
        Assert.False(chat.gameObject.activeSelf);
        Assert.Equal(1, finished);
        // Closing a chat saves "WatchChat1" under the "Mission1" key, so ChargeStartChat refuses
        // to start that chat again.
        Assert.Contains("WatchChat1", ReadSave("Mission1"));
        Assert.False(Window_Chat.ChargeStartChat("1"));
        NoErrors();
    }

    [Fact]
    public void ChatSpeakersTakeSidesAndOnlySavedParagraphsStaySeen()
    {
        Boot();
        GameManager.Instance.StartMission(1);
        // An unknown chat id is not started and returns false.
        Assert.False(Window_Chat.ChargeStartChat("99"));
        int calls = 0;
        Assert.True(Window_Chat.ChargeStartChat("18", false));
        Window_Chat.SetFinishCallBack(() => calls++);
        // the last one registers the following chat's callback, as a chain of chats does
        Window_Chat.SetFinishCallBack(() => { calls += 10; Window_Chat.SetFinishCallBack(() => calls += 100); });
        var chat = Chat;
        Run(0.1f);
        chat.Btn_ContentClick();
        Run(0.2f);
        // the first speaker (the girl) on the left, her name's plate fitted to it
        Assert.Equal(Text("1082"), chat.m_ChNameTexts[0].text);
        Assert.Equal(Color.white, chat.m_ChImages[0].color);
        // The left name plate is stretched to the name's preferred width plus 60, within a
        // tolerance of 1.
        Assert.Equal(chat.m_ChNameTexts[0].preferredWidth + 60, chat.m_ChNameBgTrans[0].sizeDelta.x, 1);
        chat.Btn_ContentClick();
        chat.Btn_ContentClick();
        Run(0.2f);
        Assert.Equal(Text("1083"), chat.m_ChNameTexts[1].text);
        Assert.Equal(Color.grey, chat.m_ChImages[0].color);
        // While the right side speaks, the left name plate collapses to zero width.
        Assert.Equal(0, chat.m_ChNameBgTrans[0].sizeDelta.x);
        chat.Btn_ContentClick();
        chat.Btn_ContentClick();
        Run(0.2f);
        // a speaker without name or picture swaps back to the left, shown as neither
        Assert.Equal(Color.clear, chat.m_ChImages[0].color);
        Assert.Equal(Color.grey, chat.m_ChImages[1].color);
        Assert.Equal(0, chat.m_ChNameBgTrans[0].sizeDelta.x);
        Assert.Equal(0, chat.m_ChNameBgTrans[1].sizeDelta.x);
        ClickThroughChat();
        // After the first chat the count is 1 + 10 = 11. Both callbacks registered before that
        // chat ran, and the +100 one registered inside the finish callback did not fire yet. The
        // second run adds only that +100, giving 111.
        Assert.Equal(11, calls);
        Assert.Equal("", chat.m_ChNameTexts[0].text);
        Assert.False(GameDataManager.GetOpreationData("WatchChat18"));
        Assert.True(Window_Chat.ChargeStartChat("18", false));
        ClickThroughChat();
        Assert.Equal(111, calls);
    }

    [Fact]
    public void PanelsOpenBehindTheBlackAndPopsCloseInOrder()
    {
        Boot();
        GameManager.Instance.StartMission(0);
        var mission = MissionManager.Instance.m_MissionNow;
        var root = UIRoot.Instance;
        var black = root.m_LoadingBg;
        var dark = Piece<PanelBase>("DarkPanel", new Vector2(1136, 640));
        var plain = Piece<PanelBase>("Panel", new Vector2(1136, 640));
        // The odd field name is kept as it stands; setting its element 0 makes this panel's
        // Btn_Open fade through the black loading image.
        dark.m_IsDrakOpenClose[0] = true;
        dark.Btn_Open();
        // At 0.5 s the panel is still hidden, and the black is half faded (alpha between 0.2 and
        // 0.8) and blocks clicks. By 1.1 s the panel shows and the black stops blocking. After
        // another 1.1 s the black is fully clear.
        Run(0.5f);
        Assert.False(dark.gameObject.activeSelf);
        Assert.InRange(black.color.a, 0.2f, 0.8f);
        Assert.True(black.raycastTarget);
        Run(0.6f);
        Assert.True(dark.gameObject.activeSelf);
        Assert.False(black.raycastTarget);
        Run(1.1f);
        Assert.Equal(0, black.color.a);
        // Without the dark flag, the panel opens within the same call, with no fade and no
        // waiting.
        plain.Btn_Open();
        Assert.True(plain.gameObject.activeSelf);
        // The common window's close button closes the plain panel, opened last, at once and leaves
        // the dark one open.
        Window<Window_Common>(WindowName.Window_Common).Btn_PanelClose();
        Assert.False(plain.gameObject.activeSelf);
        // The dark panel closes through the black as well: it is still active right after the
        // call, and hidden only 1.1 s later.
        mission.Btn_ClosePanel();
        Assert.True(dark.gameObject.activeSelf);
        Run(1.1f);
        Assert.False(dark.gameObject.activeSelf);
        Run(1.1f);
        Assert.Equal(0, black.color.a);

        var big = Piece<PopBase>("BigPop", new Vector2(600, 400));
        var small = Piece<PopBase>("SmallPop", new Vector2(200, 100));
        small.m_ShowFg = false;
        big.Btn_Open();
        // Opening a pop moves it under the shared pop panel and turns on the close mask and the
        // frame.
        Assert.Same(root.m_PopPanel, big.transform.parent);
        Assert.True(big.gameObject.activeSelf && root.m_PopCloseMask.enabled && root.m_PopFg.enabled);
        Assert.Equal(new Vector2(600, 400), root.m_PopPanel.sizeDelta);
        // The frame is sized larger than the pop by a fixed amount: 600 × 400 becomes 695 × 499,
        // that is 95 wider and 99 taller.
        Assert.Equal(new Vector2(695, 499), root.m_PopFg.rectTransform.sizeDelta);
        // The smaller pop opened on top resizes the shared panel to 200 × 100. Closing it restores
        // the big pop's 600 × 400, and the big pop's frame stays on.
        small.Btn_Open();
        Assert.Equal(new Vector2(200, 100), root.m_PopPanel.sizeDelta);
        small.Btn_Close();
        Assert.False(small.gameObject.activeSelf);
        Assert.True(big.gameObject.activeSelf && root.m_PopFg.enabled);
        Assert.Equal(new Vector2(600, 400), root.m_PopPanel.sizeDelta);
        // The root close button closes the remaining pop and turns off the close mask.
        root.Btn_ClosePop();
        Assert.False(big.gameObject.activeSelf || root.m_PopCloseMask.enabled);
        NoErrors();
    }

    [Fact]
    public void GoingToTheBackgroundPausesUntilThePauseWindowCloses()
    {
        Boot();
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        Run(0.2f);
        string typed = Chat.m_ContentText.text;
        // Pausing the player simulates going to the background. The pause window appears and
        // timeScale becomes 0, so the typed text does not change over the next 2 s.
        Player.Pause(true);
        var pause = Window<Window_Pause>(WindowName.Window_Pause);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run(2);
        Assert.Equal(typed, Chat.m_ContentText.text);
        pause.Btn_CloseWindow();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Run(2);
        Assert.Equal(Text("1001"), Chat.m_ContentText.text);
    }

    [Fact]
    public void AClickOffTheUiPlaysTheEffectAtThePointer()
    {
        Boot();
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        var effect = Window<Window_Common>(WindowName.Window_Common).m_ClickEffectTrans;
        var image = effect.GetComponent<Image>();
        var corner = new Vector2(40, 600);
        // The expected world point is the click measured from the centre of a 1136 × 640 screen:
        // (40 − 568, 600 − 320) = (−528, 280).
        var world = new Vector3(40 - 568, 600 - 320, 0);
        Run(0.5f);
        Click(corner); // the conversation's mask takes it
        Run(0.2f);
        Assert.NotEqual(world, effect.position);
        // The conversation's mask swallows the click, so the effect stays at scale zero and never
        // reaches the pointer.
        Assert.Equal(Vector3.zero, effect.localScale);
        ClickThroughChat();
        Click(corner);
        // With the chat gone, the effect jumps to the pointer in the click's own frames.
        Assert.Equal(world, effect.position);
        Run(0.2f);
        // Its scale and alpha are mid-animation at 0.2 s, and both are back to zero 0.5 s later.
        Assert.InRange(effect.localScale.x, 0.05f, 0.95f);
        Assert.InRange(image.color.a, 0.05f, 0.95f);
        Run(0.5f);
        Assert.Equal(Vector3.zero, effect.localScale);
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void StoryAnimationsGoOnToTheConversationOrTheNextMission()
    {
        Boot();
        GameManager.Instance.StartMission(1);
        var anim = Window<Window_Anim>(WindowName.Window_Anim);
        var common = Window<Window_Common>(WindowName.Window_Common);
        // Starting mission 1 shows the story animation and hides the common window until the
        // animation's event runs.
        Assert.True(anim.gameObject.activeSelf);
        Assert.False(common.gameObject.activeSelf);
        Anim("Anim1").Anim1();
        Player.Frame();
        // The Anim1 event closes the animation window, removes its instantiated children and shows
        // the common window. It also starts the chat that is saved as "WatchChat4" once it has
        // been clicked through.
        Assert.False(anim.gameObject.activeSelf);
        Assert.Equal(0, anim.transform.childCount);
        Assert.True(common.gameObject.activeSelf);
        ClickThroughChat();
        Assert.True(GameDataManager.GetOpreationData("WatchChat4"));

        GameManager.Instance.StartMission(3);
        ClickThroughChat();
        // Index 3 stays locked until the Anim2 event, which Mission4's Btn_Next leads to. That
        // event unlocks index 3, records it as the last mission and leaves Mission4 current.
        Assert.False(Unlocked(3));
        Mission<Mission4>().Btn_Next();
        Assert.False(common.gameObject.activeSelf);
        Anim("Anim2").Anim2();
        Player.Frame();
        Assert.False(anim.gameObject.activeSelf);
        Assert.True(Unlocked(3));
        Assert.Equal(3, GameDataManager.LastMission);
        Assert.Equal(MissionName.Mission4, MissionManager.Instance.m_MissionNow.m_MissionName);
        NoErrors();
    }

    [Fact]
    public void MissionMethodsChangeTheSceneAndSaveAndTheLastEndsAtTheTitle()
    {
        Boot();
        var start = Window<Window_Start>(WindowName.Window_Start);
        start.Btn_UnlockAll();
        GameManager.Instance.StartMission(3);
        var m4 = Mission<Mission4>();
        // Collecting the coin twice still leaves exactly one "M4Coin" in the bag data, and the bag
        // is saved under "Mission4Bag".
        m4.Btn_GetCoin();
        m4.Btn_GetCoin();
        Run(1);
        var bag = Window<Window_Bag>(WindowName.Window_Bag);
        Assert.True(bag.HasItem("M4Coin"));
        Assert.Single(GameDataManager.m_BagData, "M4Coin");
        Assert.Contains("M4Coin", ReadSave("Mission4Bag"));
        // This order of star clicks, with 7 clicked twice, completes the stars. Afterwards every
        // star trigger stops taking raycasts, and the edge axe trigger takes them.
        foreach (int star in new[] { 0, 1, 2, 7, 3, 4, 5, 7, 6 }) m4.Btn_StarClick(star);
        Assert.True(GameDataManager.GetOpreationData("CompleteM4Stars"));
        Assert.All(m4.m_StarTriggers, s => Assert.False(s.raycastTarget));
        Assert.True(m4.m_EdgeAxeTrigger.raycastTarget);

        GameManager.Instance.StartMission(4);
        Anim("Anim4").Anim4();
        ClickThroughChat();
        var m5 = Mission<Mission5>();
        // The first Btn_Finish starts a chat. Only the call made after that chat leads to Anim5,
        // whose chat ends the game.
        m5.Btn_Finish();
        ClickThroughChat();
        m5.Btn_Finish();
        Anim("Anim5").Anim5();
        ClickThroughChat();
        // After 1.1 s the title is back and the mission, bag, animation and common windows are
        // hidden; the black finishes fading after another 1.1 s.
        Run(1.1f);
        Assert.True(start.gameObject.activeSelf);
        Assert.False(m5.gameObject.activeSelf || bag.gameObject.activeSelf);
        Assert.False(Window<Window_Anim>(WindowName.Window_Anim).gameObject.activeSelf);
        Assert.False(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        Run(1.1f);
        Assert.Equal(0, UIRoot.Instance.m_LoadingBg.color.a);
        NoErrors();
    }

    [Fact]
    public void NextUnlocksAndOpensTheFollowingMissionOnlyOnceItsWayIsOpen()
    {
        Boot();
        var start = Window<Window_Start>(WindowName.Window_Start);
        start.Btn_OpenMissionPanel();
        var m1 = Mission<Mission1>();
        // With no stones saved, Next only shows the hint 2045 on the top text.
        m1.Btn_Next();
        Assert.Equal(Text("2045"), UIRoot.Instance.m_TopText.text);
        foreach (var stone in new[] { "Blue", "Green", "Red" }) GameDataManager.SaveOperationData("GetM1Stone" + stone);
        // With all three stones saved but "SetM1AllStones" not yet saved, Next shows hint 2051 and
        // stays on Mission1 without unlocking it.
        m1.Btn_Next();
        Assert.Equal(Text("2051"), UIRoot.Instance.m_TopText.text);
        Assert.False(Unlocked(1));
        Assert.Same(m1, MissionManager.Instance.m_MissionNow);
        GameDataManager.SaveOperationData("SetM1AllStones");
        // Once the stones are set, Next opens Mission2, unlocks index 1, and saves
        // "Mission1Finish" and last mission 1. It also hides the title's mission lock image.
        m1.Btn_Next();
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.False(m1.gameObject.activeSelf);
        Assert.True(Unlocked(1) && GameDataManager.GetSetttingData("Mission1Finish", false));
        Assert.Equal(1, GameDataManager.LastMission);
        Assert.False(start.m_MissionLock.enabled);
        Mission<Mission2>().Btn_Next();
        Assert.Equal(MissionName.Mission3, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.True(Unlocked(2));
        Assert.Equal(2, GameDataManager.LastMission);
        Assert.Contains("SetM1AllStones", ReadSave("Mission1"));
    }

    [Fact]
    public void MessageWindowShowsConnectionFailedAndCongratulationAndAprisePointsToTheStore()
    {
        Boot();
        int urls = Application.OpenedUrls.Count;
        var start = Window<Window_Start>(WindowName.Window_Start);
        GameManager.Instance.StartMission(0);
        UIRoot.Instance.ShowTransLoading();
        // The assertions keep using cw after each later OpenWindow call, so they expect that call
        // to hand back the same window instance.
        var cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        cw.ShowConnectionFailed();
        Assert.Equal(Text("112"), cw.m_CWTitleText.text);
        Assert.Equal(Text("113"), cw.m_CWContent.text);
        Assert.True(cw.m_CWOkGo.activeSelf);
        // Showing connection failed shows only the OK button and stops the loading black from
        // blocking clicks.
        Assert.False(cw.m_CWYNGo.activeSelf || UIRoot.Instance.m_LoadingBg.raycastTarget);
        cw.Btn_CWYes();
        Assert.False(cw.gameObject.activeSelf);
        Assert.NotNull(MissionManager.Instance.m_MissionNow);

        int chosen = 0;
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowCongratulation(() => chosen++);
        Assert.Equal(Text("114"), cw.m_CWTitleText.text);
        Assert.Equal(Text("115"), cw.m_CWContent.text);
        Assert.True(cw.m_CWYNGo.activeSelf);
        // Cancelling the congratulation returns to the title and runs the callback once, without
        // opening any URL.
        cw.Btn_CWCancel();
        Assert.True(start.gameObject.activeSelf);
        Assert.Equal(1, chosen);
        Assert.Equal(urls, Application.OpenedUrls.Count);
        GameManager.Instance.StartMission(0);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowCongratulation(() => chosen++);
        // Yes also runs the callback and returns to the title, and it opens AppConst.LikeUrl as
        // the latest URL.
        cw.Btn_CWYes();
        Assert.True(start.gameObject.activeSelf);
        Assert.Equal(2, chosen);
        Assert.Equal(AppConst.LikeUrl, Application.OpenedUrls.Last());

        GameManager.Instance.StartMission(0);
        var aprise = WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise);
        Assert.Equal(Text("2049"), aprise.m_ContentText.text);
        Assert.Equal(Text("209"), aprise.m_ApriseText.text);
        Assert.Equal(Text("203"), aprise.m_CancelText.text);
        // The Aprise button opens one more URL, two in total since the count was taken. It closes
        // the Aprise window and the chat and returns to the title with no mission running.
        aprise.Btn_Aprise();
        Assert.Equal(urls + 2, Application.OpenedUrls.Count);
        Assert.False(aprise.gameObject.activeSelf || Chat.gameObject.activeSelf);
        Assert.True(start.gameObject.activeSelf);
        Assert.Null(MissionManager.Instance.m_MissionNow);
        NoErrors();
    }
}
