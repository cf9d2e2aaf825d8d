// The puzzles and pops, built as a mission prefab holds them, opened through MissionManager.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Builds scene pieces as a mission prefab holds them and drives them as the player does.
public abstract class PieceTest : GameTest
{
    /// <summary>
    /// The bag window, fetched through Window by its window name each time the property is read.
    /// </summary>
    protected static Window_Bag Bag => Window<Window_Bag>(WindowName.Window_Bag);
    /// <summary>
    /// The mission MissionManager has open now; Make parents pieces under its transform when it is
    /// given no parent.
    /// </summary>
    protected static MissionBase Mission => MissionManager.Instance.m_MissionNow;
    protected static string Top => UIRoot.Instance.m_TopText.text;
    protected static string Say(string id) => LanguageManager.Instance.GetText(id);
    /// <summary>
    /// Whether an operation key is recorded in the save data; the tests read a puzzle as done once
    /// its key is saved.
    /// </summary>
    protected static bool Saved(string key) => GameDataManager.GetOpreationData(key);

    // Boots the game and opens mission n (0-based); a fresh save has its opening story seen.
    protected void Play(int n)
    {
        // A save is written only when none is on disk, so the save a test's first Play leaves
        // behind is what its second Play loads. Save names are 1-based: Play(3) checks "Mission4"
        // and, if it is missing, writes it with "WatchChat7" marked, the chat number taken from
        // the array at index n.
        if (!System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "Mission" + (n + 1))))
            WriteSave("Mission" + (n + 1), "{\"keys\":[\"WatchChat" + new[] { 1, 4, 10, 7, 14 }[n] + "\"],\"values\":[\"1\"]}");
        // Boots, opens the mission, then lets 0.2 seconds pass before the test acts.
        Boot(); GameManager.Instance.StartMission(n); Run(0.2f);
    }

    // An object with a T under parent (else the mission), its fields set before it wakes as a
    // prefab's are (arrays left out empty, as Unity's serializer leaves them).
    protected static T Make<T>(string name, Component parent, Action<T> set = null, float x = 0, float y = 0, bool on = true) where T : Component
    {
        var go = new GameObject(name);
        // The object is inactive before its component is added, so Awake and OnEnable wait until
        // set has filled the fields. The parent check uses Unity's bool conversion, so null falls
        // back to the mission, and worldPositionStays false keeps the local placement.
        go.SetActive(false); go.transform.SetParent(parent ? parent.transform : Mission.transform, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        var c = go.AddComponent<T>();
        // Each public field of array type that is still null gets an empty array of its element
        // type, so code that loops over it finds no elements rather than null.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        // set runs while the object sleeps, so it may add components and children, or call Init as
        // some tests do.
        set?.Invoke(c);
        // Waking here runs the component's start-up with its fields in place; on false leaves it
        // asleep for Pop.
        go.SetActive(on);
        return c;
    }
    /// <summary>
    /// An empty rect under p (or the mission) at (x, y).
    /// </summary>
    protected static RectTransform Rt(Component p, float x = 0, float y = 0) => Make<RectTransform>("R", p, null, x, y);
    /// <summary>
    /// n images I0, I1 and so on, spaced 10 apart along x, each with a Button when button is set;
    /// alpha 0 is how a hidden image starts here, and the tests read alpha 1 as shown.
    /// </summary>
    protected static Image[] Imgs(Component p, int n, bool button = false, float alpha = 1) =>
        Enumerable.Range(0, n).Select(i => Make<Image>("I" + i, p, m => { if (button) m.gameObject.AddComponent<Button>(); m.color = new Color(1, 1, 1, alpha); }, i * 10)).ToArray();

    // A pop as a mission holds it: inactive, Init as MissionBase calls it, then opened.
    protected static T Pop<T>(Action<T> set) where T : PopBase
    {
        // Made asleep, so Init runs on the fields set has filled before the pop ever wakes.
        var p = Make(typeof(T).Name, null, set, on: false);
        p.Init(); p.Btn_Open();
        return p;
    }

    /// <summary>
    /// Each name is looked up with GetItemInfo and added to the bag; the two flags are passed as
    /// they stand.
    /// </summary>
    protected static void Give(params string[] items) { foreach (var i in items) Bag.GetItem(GameDataManager.GetItemInfo(i), false, true); }
    /// <summary>
    /// Selects an item by clicking its bag slot; the item must already be in the bag.
    /// </summary>
    protected static void Pick(string item) { Bag.GetItem(item, out var b); b.Btn_ItemClick(); }
    /// <summary>
    /// Most pieces act on the selected item, so this gives and selects in one step.
    /// </summary>
    protected static void Hold(string item) { Give(item); Pick(item); }

    // The screen point of a world point (the camera's origin is the screen's centre).
    protected static PointerEventData Ptr(Vector2 w = default) => new PointerEventData(EventSystem.current) { position = w + new Vector2(Screen.width, Screen.height) / 2 };
    // A tap reaches a graphic only while it is a raycast target, as the event system's raycast does.
    protected static void Tap(Component c) { if (c.GetComponent<Graphic>()?.raycastTarget != false) ExecuteEvents.Execute(c.gameObject, Ptr(), ExecuteEvents.pointerClickHandler); }
    /// <summary>
    /// Sends begin at the first point, a drag at each later point and end at the last; with one
    /// point no drag event fires and begin and end share that point.
    /// </summary>
    protected static void Drag(Component c, params Vector2[] at)
    {
        ExecuteEvents.Execute(c.gameObject, Ptr(at[0]), ExecuteEvents.beginDragHandler);
        foreach (var p in at.Skip(1)) ExecuteEvents.Execute(c.gameObject, Ptr(p), ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(c.gameObject, Ptr(at[^1]), ExecuteEvents.endDragHandler);
    }
    /// <summary>
    /// The z angle as a signed value in -180..180, so a tilt stored as 350 degrees reads -10.
    /// </summary>
    protected static float Z(Component c) => Mathf.DeltaAngle(0, c.transform.eulerAngles.z);
}

/// <summary>
/// Each test plays a mission, builds one pop, works it through to success or failure, then often
/// plays again to check what the save restores.
/// </summary>
public class PopTests : PieceTest
{
    /// <summary>
    /// The symbols of the eight trigger buttons in trigger order, so the index of a flashed symbol
    /// is the trigger to tap.
    /// </summary>
    static readonly string[] Keys = { "↑", "→", "↓", "←", "Y", "B", "A", "X" };

    static Pop4GameBox GameBox() => Pop<Pop4GameBox>(b =>
    {
        // Eight trigger buttons and eight texts; m_CompleteClose makes the box shut itself once
        // opened, as the first test checks.
        b.m_OpreationName = "OpenM4GameBox"; b.m_CompleteClose = true; b.m_Triggers = Imgs(b, 8, true);
        b.m_Texts = Enumerable.Range(0, 8).Select(i => Make<Text>("T", b)).ToArray();
        // One shown image that starts hidden and that the opened box makes visible.
        b.m_ShowImages = Imgs(b, 1, alpha: 0);
    });

    // Pays the coin: the keys flash, then the buttons take taps.
    static string[] Flash(Pop4GameBox box)
    {
        Hold("M4Coin"); box.Btn_SetCoin();
        // Paying takes the coin, and the buttons refuse taps while the keys flash; four seconds
        // covers the flash.
        Assert.False(Bag.HasItem("M4Coin") || box.m_Triggers[0].raycastTarget); Run(4);
        Assert.True(box.m_Triggers[0].raycastTarget);
        // The eight texts then read as the key sequence in order.
        return box.m_Texts.Select(t => t.text).ToArray();
    }

    [Fact]
    public void GameBoxOpensToTheFlashedKeysAndStaysOpen()
    {
        Play(3); var box = GameBox();
        // For each flashed symbol in turn, taps the trigger at that symbol's index in Keys.
        foreach (var k in Flash(box)) Tap(box.m_Triggers[Array.IndexOf(Keys, k)]);
        // The open is saved at once; after 1.1 seconds the shown image is fully visible and the
        // box has closed itself.
        Assert.True(Saved("OpenM4GameBox")); Run(1.1f);
        Assert.True(box.m_ShowImages[0].color.a == 1 && !box.gameObject.activeSelf);

        // The second Play loads the save the first one wrote, so the box comes up already open,
        // with dead buttons and its image shown.
        Play(3); box = GameBox();
        Assert.True(!box.m_Triggers[0].raycastTarget && box.m_ShowImages[0].color.a == 1);
    }

    static Pop5Puppet Puppet() => Pop<Pop5Puppet>(p =>
    {
        // Four strings, each a line rect with a toy image as its child, so swapping toys means
        // swapping their parents.
        p.m_OpreationName = "OpenM5Puppet"; p.m_Triggers = Imgs(p, 4, true);
        p.m_LineTrans = Imgs(p, 4).Select(i => i.rectTransform).ToArray();
        p.m_ToyTrans = p.m_LineTrans.Select(l => Make<Image>("Toy", l).rectTransform).ToArray();
        // m_OrderKey is the toy order and m_HeightKey the line heights the puzzle asks for; M5Key3
        // is taken from the bag on opening.
        p.m_OrderKey = new[] { 1, 0, 3, 2 }; p.m_HeightKey = new[] { 0, 3, 3, 1 };
        p.m_DeleteItemNames = new[] { "M5Key3" }; p.m_ShowImages = Imgs(p, 1, alpha: 0);
    });

    [Fact]
    public void GameBoxStaysShutToAWrongKey()
    {
        Play(3); var box = GameBox();
        // Each tap goes one trigger past the right one (7 wraps to 0), so every key is wrong.
        foreach (var k in Flash(box)) Tap(box.m_Triggers[(Array.IndexOf(Keys, k) + 1) % 8]);
        Assert.False(Saved("OpenM4GameBox"));
        // After a wrong sequence no trigger takes taps.
        Assert.All(box.m_Triggers, t => Assert.False(t.raycastTarget));
    }

    [Fact]
    public void PuppetOpensWhenOrderAndHeightsMatch()
    {
        Play(4); Give("M5Key3");
        var p = Puppet();
        // A first tap selects toy 0 and greys it.
        Tap(p.m_Triggers[0]);
        Assert.Equal(Color.grey, p.m_ToyTrans[0].GetComponent<Image>().color);
        Tap(p.m_Triggers[1]);
        Assert.True(p.m_ToyTrans[1].parent == p.m_LineTrans[0] && p.m_ToyTrans[0].parent == p.m_LineTrans[1]);
        // Swapping 2 and 3 gives the order 1, 0, 3, 2, matching m_OrderKey; the heights are still
        // one press short, so nothing is saved yet.
        Tap(p.m_Triggers[2]); Tap(p.m_Triggers[3]); p.Btn_DownClick(0); p.Btn_DownClick(3);
        Assert.False(Saved("OpenM5Puppet"));
        p.Btn_DownClick(3); Run(0.2f);
        Assert.True(p.m_LineTrans[3].sizeDelta == new Vector2(2, 50) && Saved("OpenM5Puppet") && !Bag.HasItem("M5Key3"));

        Play(4); p = Puppet();
        // Reloaded, the solved puppet refuses taps and shows its image.
        Assert.True(!p.m_Triggers[2].raycastTarget && p.m_ShowImages[0].color.a == 1);
    }

    static Pop4LLK Llk() => Pop<Pop4LLK>(p =>
    {
        // 70 tile buttons and 14 sprites; the pop itself deals the sprites onto the tiles, so the
        // test reads each tile's sprite to find the pairs.
        p.m_OpreationName = "OpenM4LLK"; p.m_Triggers = Imgs(p, 70, true);
        p.m_LLKSprites = Enumerable.Range(0, 14).Select(i => Sprite.Create(new Texture2D(1, 1) { name = "L" + i }, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
    });

    [Fact]
    public void LinkGameOpensWhenEveryPairIsMatched()
    {
        Play(3); var t = Llk().m_Triggers;
        // Groups tile indices by the sprite dealt to them and splits each group into twos, so
        // every pair tapped is alike; the game must stay unsaved until the last pair.
        foreach (var pair in Enumerable.Range(0, 70).GroupBy(i => t[i].sprite).SelectMany(g => g.Chunk(2)))
        {
            Assert.False(Saved("OpenM4LLK"));
            Tap(t[pair[0]]); Tap(t[pair[1]]);
        }
        Assert.True(Saved("OpenM4LLK"));

        // Reloaded, the cleared board refuses every tap.
        Play(3); Assert.All(Llk().m_Triggers, i => Assert.False(i.raycastTarget));
    }

    [Fact]
    public void LinkGamePairsOnlyLikeTiles()
    {
        Play(3); var t = Llk().m_Triggers; // tiles 0 and 17 alike, 1 and 14 alike
        // Tapping a tile selects it (grey); tapping it again lets it go (white).
        Tap(t[0]); Assert.Equal(Color.grey, t[0].color);
        Tap(t[0]); Assert.Equal(Color.white, t[0].color);
        // Tapping an unlike tile moves the selection to it: 0 turns white and 1 grey.
        Tap(t[0]); Tap(t[1]);
        Assert.True(t[0].color == Color.white && t[1].color == Color.grey);
        // A like tile clears the pair: both stop taking taps while tile 0 stays in play.
        Tap(t[14]);
        Assert.False(t[1].raycastTarget || t[14].raycastTarget || !t[0].raycastTarget);
        // Clearing another pair still leaves tiles on the board, so the game is not saved.
        Tap(t[0]); Tap(t[17]);
        Assert.False(t[0].raycastTarget || t[17].raycastTarget || Saved("OpenM4LLK"));
    }

    static Pop2Seesaw Seesaw() => Pop<Pop2Seesaw>(p =>
    {
        // Two sides to tap, four plates that start hidden, the beam to tilt, a pointer, and one
        // holder per side that the plates move under.
        p.m_TriggerImages = Imgs(p, 2, true); p.m_PlateImages = Imgs(p, 4, alpha: 0); p.m_SeesawTrans = Rt(p);
        p.m_PointerTrans = Rt(p); p.m_HorizontalTrans = new[] { Rt(p), Rt(p) };
    });

    static void SetPlate(Pop2Seesaw s, int plate, int side)
    {
        // Selects the plate, puts it on the side and waits 0.3 seconds for the beam to turn.
        Pick("M2Plate" + plate); s.Btn_SetPlate(side); Run(0.3f);
    }

    [Fact]
    public void SeesawBalancedGivesTheKeyAndStaysBalanced()
    {
        Play(1); Give("M2Plate0", "M2Plate1", "M2Plate2", "M2Plate3");
        var s = Seesaw();
        // Plates 0 and 3 on side 0 against plate 1 on side 1 tilt the beam to 10 degrees.
        SetPlate(s, 0, 0); SetPlate(s, 3, 0); SetPlate(s, 1, 1);
        Assert.Equal(10, Z(s.m_SeesawTrans), 1);
        Assert.False(Saved("OpenM2Seesaw"));
        // Plate 2 on side 1 levels the beam at 0 and completes the puzzle: the key is given and
        // the plate stays on the beam.
        SetPlate(s, 2, 1);
        Assert.Equal(0, Z(s.m_SeesawTrans), 1);
        Assert.True(Saved("OpenM2Seesaw") && Bag.HasItem("M2Key") && !Bag.HasItem("M2Plate2"));
        // Once balanced, side 0 and plate 3 no longer take taps.
        Assert.False(s.m_TriggerImages[0].raycastTarget || s.m_PlateImages[3].raycastTarget);

        Play(1); s = Seesaw();
        // Reloaded, plate 2 sits under side 1's holder and is visible.
        Assert.True(s.m_PlateImages[2].transform.parent == s.m_HorizontalTrans[1] && s.m_PlateImages[2].color.a == 1);
        Assert.False(s.m_TriggerImages[1].raycastTarget);
    }

    [Fact]
    public void SeesawTipsToTheHeavierSideAndAPlateTakenBackLoadsAsNotSet()
    {
        Play(1); Give("M2Plate1", "M2Plate2");
        var s = Seesaw();
        // Plate 1 alone on side 1 tilts the beam to -6; adding plate 2 on side 0 brings it to 4,
        // and plate 2 alone reads 10.
        SetPlate(s, 1, 1);
        Assert.Equal(-6, Z(s.m_SeesawTrans), 1);
        SetPlate(s, 2, 0);
        Assert.Equal(4, Z(s.m_SeesawTrans), 1);
        s.Btn_GetPlate(1); Run(0.3f);
        Assert.Equal(10, Z(s.m_SeesawTrans), 1);
        // The taken plate goes back to the bag and its saved side becomes -1, which loads as not
        // set.
        Assert.True(Bag.HasItem("M2Plate1") && GameDataManager.GetMissionData("SetM2Plate1", 0) == -1);

        Play(1); s = Seesaw();
        // Reloaded, plate 1 sits under the pop itself and plate 2 under side 0's holder, with the
        // beam back at 10.
        Assert.True(s.m_PlateImages[1].transform.parent == s.transform && s.m_PlateImages[2].transform.parent == s.m_HorizontalTrans[0]);
        Assert.Equal(10, Z(s.m_SeesawTrans), 1);
    }

    [Fact]
    public void Mission1BagPopsCutTheTurnipAndOpenTheBox()
    {
        // Selecting the turnip is what brings its M1Turnip piece up for FindObjectOfType to find.
        Play(0); Give("M1Knife"); Hold("M1Turnip");
        var turnip = Object.FindObjectOfType<M1Turnip>();
        turnip.Btn_TurnipClick();
        // Without the knife selected, the click does nothing.
        Assert.True(turnip.gameObject.activeInHierarchy);
        Pick("M1Knife"); turnip.Btn_TurnipClick(); Run(0.1f);
        // With the knife, the turnip piece is destroyed (Unity's == null), the turnip becomes a
        // slice and the knife is kept.
        Assert.True(turnip == null && !Bag.HasItem("M1Turnip") && Bag.HasItem("M1TurnipSlice") && Bag.HasItem("M1Knife"));

        Hold("M1Box");
        var box = Object.FindObjectOfType<M1Box>(); // its view, prefabs/M1Box
        box.Btn_TriggerClick(0);
        // A trigger clicked without the slice selected only shows text 2012.
        Assert.Equal(Say("2012"), Top);
        Pick("M1TurnipSlice");
        // With the slice selected, the clicks use it up and turn on the common window's skip
        // image.
        for (int i = 0; i < 3; i++) box.Btn_TriggerClick(i);
        var common = Window<Window_Common>(WindowName.Window_Common);
        Assert.True(common.m_SkipImage.enabled && !Bag.HasItem("M1TurnipSlice"));
        // Clicks on 0, 1, 1 set the digits to 312, which opens the box and turns the skip image
        // off again.
        foreach (int i in new[] { 0, 1, 1 }) box.Btn_TriggerClick(i);
        Assert.Equal("312", string.Concat(box.m_Texts.Select(t => t.text)));
        Assert.True(Saved("OpenM1Box") && box.m_OpenGo.activeSelf && !box.m_CloseGo.activeSelf && !common.m_SkipImage.enabled);

        // Reloaded, selecting the box shows it already open.
        Play(0); Pick("M1Box"); box = Object.FindObjectOfType<M1Box>();
        Assert.True(box.m_OpenGo.activeSelf && !box.m_CloseGo.activeSelf);
        // The stones go in one at a time, each selected and set; SetM1AllStones must not be saved
        // before the third.
        foreach (var c in new[] { "Blue", "Green", "Red" }) { Assert.False(Saved("SetM1AllStones")); Hold("M1Stone" + c); box.Btn_SetStone(); }
        Run(1.1f);
        // After 1.1 seconds the third stone shows and its item is gone.
        Assert.True(Saved("SetM1AllStones") && !Bag.HasItem("M1StoneRed") && box.m_StoneImages[2].color.a == 1);
    }

    [Fact]
    public void Mission1ScenePopsTakeTheBroomAndTheMouseTrap()
    {
        Play(0);
        // Local makers, so the reload below builds the same pops again.
        Pop1BedDown Bed() => Pop<Pop1BedDown>(p => { p.m_Trigger = Make<Image>("T", p); p.m_BroomTrans = Rt(p); });
        Pop1MouseHole Hole() => Pop<Pop1MouseHole>(p =>
        {
            var i = Imgs(p, 4, alpha: 0);
            p.m_SetTrigger = i[0]; p.m_SetMouseTripImage = i[1]; p.m_BrandImage = i[2]; p.m_KeyImage = i[3];
            // The key image starts hidden and untappable; closing the hole after the trap is set
            // is what brings it up.
            i[3].raycastTarget = false;
        });
        var bed = Bed();
        bed.Btn_SetBroom();
        // Without the broom, the pop only shows text 2011.
        Assert.Equal(Say("2011"), Top);
        Hold("M1Broom"); bed.Btn_SetBroom(); Run(0.6f);
        // With the broom, after 0.6 seconds it has slid to y -45, the trigger is off and the broom
        // is used up.
        Assert.True(bed.m_BroomTrans.anchoredPosition.y == -45 && !bed.m_Trigger.raycastTarget && !Bag.HasItem("M1Broom"));
        bed.Btn_Close();

        var hole = Hole();
        hole.Btn_SetMouseTrip();
        // Without the trap, the pop only shows text 2020.
        Assert.Equal(Say("2020"), Top);
        Hold("M1MouseTrap"); hole.Btn_SetMouseTrip();
        Assert.False(hole.m_SetTrigger.raycastTarget || Bag.HasItem("M1MouseTrap"));
        hole.Btn_Close();
        Assert.True(hole.m_KeyImage.raycastTarget && hole.m_KeyImage.color.a == 1);
        // Reopening lets the key be taken; taking it saves GetM1Key and turns the key image off.
        hole.Btn_Open(); hole.Btn_GetKey();
        Assert.True(Bag.HasItem("M1Key") && Saved("GetM1Key") && !hole.m_KeyImage.raycastTarget);

        Play(0); bed = Bed();
        Assert.True(bed.m_BroomTrans.anchoredPosition.y == -45 && !bed.m_Trigger.raycastTarget);
        hole = Hole();
        // Reloaded, the trap shows and the taken key stays hidden.
        Assert.True(hole.m_SetMouseTripImage.color.a == 1 && hole.m_KeyImage.color.a == 0);
    }

    [Fact]
    public void WallInsectsMoveWhileOpenAndSpidersWalkOnAClick()
    {
        // Each insect rect sits under its own parent rect, so a parent's turn and the child's
        // slide show separately.
        Play(0); var wall = Pop<Pop1InserctWall>(p => p.m_InserctTrans = Enumerable.Range(0, 4).Select(i => Rt(Rt(p))).ToArray());
        var bug = wall.m_InserctTrans[1]; Run(0.5f);
        var at = bug.anchoredPosition;
        // After 0.5 seconds insect 1 has moved right and insect 0's parent has turned past -10
        // degrees.
        Assert.True(at.x > 0 && Z(wall.m_InserctTrans[0].parent) < -10);
        wall.Btn_Close(); Run(0.5f);
        // While the wall is closed, its insects hold still.
        Assert.Equal(at, bug.anchoredPosition);
        wall.Btn_Open(); Run(0.2f);
        // Reopened, they move on from where they stopped.
        Assert.True(bug.anchoredPosition.x > at.x);

        // dynamic lets the three spider types, whose members are named alike, sit in one array and
        // be called the same way.
        Play(4); var spiders = new dynamic[]
        {
            Pop<Pop5Spider1>(p => { p.m_SpiderTrans = Rt(p); p.m_RotateTrans = Rt(p); }),
            Pop<Pop5Spider2>(p => { p.m_SpiderTrans = Rt(p); p.m_RotateTrans = Rt(p); }),
            Pop<Pop5Spider3>(p => p.m_SpiderTrans = Rt(p)),
        };
        // A click starts each spider walking.
        foreach (var s in spiders) s.Btn_SpiderClick();
        Run(0.25f);
        double Y3() => spiders[2].m_SpiderTrans.anchoredPosition.y;
        // Spider 3 climbs about 50 in a quarter second.
        Assert.Equal(50, Y3(), 10.0);
        spiders[2].Btn_SpiderClick(); // walking: a click does not restart it
        Run(0.25f);
        Assert.Equal(100, Y3(), 10.0);
        // Six seconds lets every spider finish at (0, -100), where a click starts it again.
        Run(6);
        var end = new Vector2(0, -100);
        foreach (var s in spiders) { Assert.Equal(end, (Vector2)s.m_SpiderTrans.anchoredPosition); s.Btn_SpiderClick(); }
        Run(0.1f);
        Assert.All(spiders, s => Assert.NotEqual(end, (Vector2)s.m_SpiderTrans.anchoredPosition));
    }
}
