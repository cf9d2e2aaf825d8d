// The puzzles. Each is built as a mission prefab holds it (inactive in the mission, its
// triggers, key and operation name), Init'ed as MissionBase does, opened through MissionManager,
// driven by its buttons and drags, and built again after the mission is loaded again.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds each puzzle in code under the current mission, lets Lock fill arrays left null, Init it
/// and open it, then drives it with clicks, drags and bag selections. Opens checks the common end
/// state after 1.5 seconds, and Reopen plays mission 0 again and rebuilds the same puzzle from the
/// same setup action to show what the saved operation keeps. Errors logged while the mission starts
/// are counted in Play and left aside by NoErrors. The setups give keys, sizes and distances whose
/// traced numbers the asserts check.
/// </summary>
public class LockTests : GameTest
{
    static Window_Bag Bag => Window<Window_Bag>(WindowName.Window_Bag);
    static Sprite Art(string n) => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, n);
    /// <summary>
    /// DeltaAngle turns the stored z angle into a signed one, so 270 reads as -90.
    /// </summary>
    static float Z(Component c) => Mathf.DeltaAngle(0, c.transform.localEulerAngles.z);
    static Image Im(Component c) => c.GetComponent<Image>();
    static bool Opened(LockBase l) => GameDataManager.GetOpreationData(l.m_OpreationName);
    static string Texts(IEnumerable<Text> t) => string.Join(" ", t.Select(x => x.text));

    /// <summary>
    /// Number of errors already logged when Play finished starting the mission; NoErrors only looks
    /// at errors after it.
    /// </summary>
    int m_StartErrors;

    /// <summary>A booted game in mission 1 (loaded from its saves), the items added to its bag; the errors of the mission's own start are left aside.</summary>
    void Play(params string[] items)
    {
        // Boots, starts mission 0 and runs half a second so the mission is loaded from its saves,
        // before the error count is taken and items are put in the bag without floating.
        Boot();
        GameManager.Instance.StartMission(0);
        Run(0.5f);
        m_StartErrors = Errors.Count();
        foreach (var i in items) Bag.GetItem(GameDataManager.GetItemInfo(i), false);
    }

    static T Add<T>(string name, Component parent, params Type[] more) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // Extra component types are added before T, as the triggers need Button next to their
        // Image.
        foreach (var t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }

    /// <summary>The puzzle with n trigger buttons, an image it shows and M1Key to delete on opening, closing when done.</summary>
    static T Lock<T>(int n, Action<T> setup) where T : LockBase
    {
        // The puzzle object is inactive while it is configured and Init'ed, and is shown only
        // through OpenPop.
        var go = new GameObject("Pop" + typeof(T).Name);
        go.SetActive(false);
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        var l = go.AddComponent<T>();
        // The operation name is Open plus the type name, for example OpenLockSetItemBase, which
        // also starts the key of the slot data that SetItemLock test reads.
        l.m_OpreationName = "Open" + typeof(T).Name;
        l.m_CompleteClose = true;
        l.m_Triggers = Enumerable.Range(0, n).Select(i => Add<Image>("T" + i, l, typeof(Button))).ToArray();
        l.m_ShowImages = new[] { Add<Image>("Shown", l) };
        // The shown image starts transparent, so Opens can check that opening fades it to alpha 1.
        l.m_ShowImages[0].color = Color.clear;
        l.m_DeleteItemNames = new[] { "M1Key" };
        setup(l);
        // Every public array field the setup left null becomes an empty array of its element type
        // before Init runs.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType.IsArray && f.GetValue(l) == null) f.SetValue(l, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        l.Init();
        MissionManager.Instance.OpenPop(l);
        return l;
    }

    /// <summary>
    /// Sends a pointer click through the event system to the object, reaching its Button.
    /// </summary>
    static void Press(Component c) => ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    static void Click(LockBase l, params int[] ids) { foreach (var i in ids) Press(l.m_Triggers[i]); }
    /// <summary>
    /// Finds the item's slot in the bag and clicks it, selecting the item.
    /// </summary>
    static void Select(string item) { Bag.GetItem(item, out BagItem b); b.Btn_ItemClick(); }

    /// <summary>Drags the object by a world offset, as a finger does, and lets its tweens end.</summary>
    static void Drag(Component c, Vector2 by)
    {
        // The pointer starts at the screen point of the object's world position and moves by the
        // offset in one drag event before the drag ends; half a second then lets tweens finish.
        var e = new PointerEventData(EventSystem.current) { position = Camera.main.WorldToScreenPoint(c.transform.position) };
        ExecuteEvents.Execute(c.gameObject, e, ExecuteEvents.beginDragHandler);
        e.position += by;
        ExecuteEvents.Execute(c.gameObject, e, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(c.gameObject, e, ExecuteEvents.endDragHandler);
        Run(0.5f);
    }

    void NoErrors() => Assert.Empty(Errors.Skip(m_StartErrors));

    void Opens(LockBase l)
    {
        // Waits 1.5 seconds, then checks the saved operation, M1Key deleted from the bag, the
        // shown image opaque, every trigger ignoring raycasts, the puzzle closed by
        // m_CompleteClose and no new errors.
        Run(1.5f);
        Assert.True(Opened(l));
        Assert.False(Bag.HasItem("M1Key"));
        Assert.Equal(1, l.m_ShowImages[0].color.a);
        Assert.All(l.m_Triggers, t => Assert.False(t.raycastTarget));
        Assert.False(l.gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>The mission loaded again: the puzzle built again stands open.</summary>
    T Reopen<T>(int n, Action<T> setup) where T : LockBase
    {
        // Plays the mission again, so the puzzle built by the same setup reads its state from the
        // saves.
        Play();
        var l = Lock(n, setup);
        Assert.Equal(1, l.m_ShowImages[0].color.a);
        Assert.All(l.m_Triggers, t => Assert.False(t.raycastTarget));
        NoErrors();
        return l;
    }

    [Fact]
    public void TextLockCountsEachDigitRoundToItsKey()
    {
        Play("M1Key");
        // Each digit counts clicks modulo m_MaxKey 3: four clicks on digit 0 give 0, 1, 2, 0, 1
        // and one on digit 1 gives 1, so "1 1" is not the key {1, 2} until digit 1 is clicked once
        // more.
        Action<LockTextBase> s = l => { l.m_Texts = l.m_Triggers.Select(t => Add<Text>("N", t)).ToArray(); l.m_Key = new[] { 1, 2 }; l.m_MaxKey = 3; };
        var k = Lock(2, s);
        Click(k, 0, 0, 0, 0, 1);
        Assert.Equal("1 1", Texts(k.m_Texts));
        Assert.False(Opened(k));
        Click(k, 1);
        Opens(k);
        Assert.Equal("1 2", Texts(Reopen(2, s).m_Texts));
    }

    [Fact]
    public void SliderLockOpensWhenTheLastWheelHasRolled()
    {
        Play("M1Key");
        // Clicks 0, 1, 1 set the wheels to 1 and 2, the key, but the lock opens only once rolling
        // ends; a wheel stands at its value times m_ItemSpace, 40 and 2 × 40 = 80.
        Action<LockSliderText> s = l => { l.m_ContentTrans = l.m_Triggers.Select(t => Add<RectTransform>("C", t)).ToArray(); l.m_Key = new[] { 1, 2 }; l.m_ItemSpace = 40; };
        var k = Lock(2, s);
        Click(k, 0, 1, 1);
        Assert.False(Opened(k));
        Opens(k);
        Assert.Equal(80f, k.m_ContentTrans[1].anchoredPosition.y);
        k = Reopen(2, s);
        Assert.Equal(new[] { 40f, 80f }, k.m_ContentTrans.Select(c => c.anchoredPosition.y));
    }

    [Fact]
    public void DrawLockTurnsSpritesToTheKeyAndOpensTheDrawer()
    {
        Play("M1Key");
        // Clicks 0 and 1 give sprites 1 and 1; a second click on 0 gives 2 and 1, the key, and the
        // drawer slides to -135.
        Action<Pop1DrawLock> s = l => { l.m_Sprites = new[] { Art("D0"), Art("D1"), Art("D2") }; l.m_Key = new[] { 2, 1 }; l.m_OpenTrans = Add<RectTransform>("Drawer", l); };
        var k = Lock(2, s);
        Click(k, 0, 1);
        Assert.False(Opened(k));
        Click(k, 0);
        Opens(k);
        Assert.Equal(-135f, k.m_OpenTrans.anchoredPosition.y);
        k = Reopen(2, s);
        Assert.Equal("D2 D1", string.Join(" ", k.m_Triggers.Select(t => t.sprite.name)));
        Assert.Equal(-135f, k.m_OpenTrans.anchoredPosition.y);
    }

    [Fact]
    public void PumpkinHammerShowsOnceBothPumpkinLocksAreOpen()
    {
        Play();
        // Both pumpkin locks share one setup apart from their name and operation: the hammer stays
        // hidden after the first opens, shows once both operations are saved, and shows again on
        // reload from the first lock alone.
        Pop4PumpkinLock P(string op) => Lock<Pop4PumpkinLock>(1, l =>
        {
            l.name = l.m_OpreationName = op;
            l.m_Sprites = new[] { Art("P0"), Art("P1") };
            l.m_Key = new[] { 1 };
            l.m_HummerImage = Add<Image>("Hammer", l);
            l.m_HummerImage.color = Color.clear;
        });
        var a = P("OpenM4PumpkinLock1");
        Click(a, 0);
        Run(1.5f);
        Assert.True(Opened(a));
        Assert.Equal(0, a.m_HummerImage.color.a);
        var b = P("OpenM4PumpkinLock2");
        Click(b, 0);
        Run(1.5f);
        Assert.Equal(1, b.m_HummerImage.color.a);
        Play();
        Assert.Equal(1, P("OpenM4PumpkinLock1").m_HummerImage.color.a);
        NoErrors();
    }

    [Fact]
    public void RotateLockTurnsEachDialAQuarter()
    {
        Play("M1Key");
        // Each click turns a dial a quarter the negative way: dial 0 once reads -90, dial 1 twice
        // reads 180, and its third click gives -270, which DeltaAngle reads as 90, so both dials
        // match the key {1, 3}.
        Action<LockRotateBase> s = l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 3 }; };
        var k = Lock(2, s);
        foreach (var i in new[] { 0, 1, 1 }) { Click(k, i); Run(0.2f); }
        Assert.Equal(-90, Z(k.m_Triggers[0]), 1);
        Assert.Equal(180, Math.Abs(Z(k.m_Triggers[1])), 1);
        Assert.False(Opened(k));
        Click(k, 1);
        Opens(k);
        Assert.Equal(90, Z(k.m_Triggers[1]), 1);
        k = Reopen(2, s);
        Assert.Equal(-90, Z(k.m_Triggers[0]), 1);
        Assert.Equal(90, Z(k.m_Triggers[1]), 1);
    }

    [Fact]
    public void MoveLockSlidesEachPieceToItsKeyStep()
    {
        Play("M1Key");
        Action<LockMoveBase> s = l =>
        {
            // The triggers are the moving pieces themselves; each step moves a piece by m_Distance
            // (0, 30), so with key {2, 1} piece 0 ends at (0, 60) and piece 1, starting at (50,
            // 0), at (50, 30).
            l.m_MoveTrans = l.m_Triggers.Select(t => t.rectTransform).ToArray();
            l.m_MoveTrans[1].anchoredPosition = new Vector2(50, 0);
            l.m_MaxKey = 3; l.m_Key = new[] { 2, 1 }; l.m_Distance = new Vector2(0, 30);
        };
        var k = Lock(2, s);
        Click(k, 0, 1);
        Assert.False(Opened(k));
        Click(k, 0);
        Opens(k);
        var at = new[] { new Vector2(0, 60), new Vector2(50, 30) };
        Assert.Equal(at, k.m_MoveTrans.Select(t => t.anchoredPosition));
        Assert.Equal(at, Reopen(2, s).m_MoveTrans.Select(t => t.anchoredPosition));
    }

    [Fact]
    public void SelectLockWantsExactlyTheKeyedTriggers()
    {
        Play("M1Key");
        // A click toggles a trigger between white and grey; after 0 and 1 are grey, clicking 1
        // again turns it white and clicking 2 makes the grey set exactly {0, 2}.
        Action<LockSelectBase> s = l => l.m_Key = new List<int> { 0, 2 };
        var k = Lock(3, s);
        Click(k, 0, 1);
        Assert.Equal(new[] { Color.grey, Color.grey, Color.white }, k.m_Triggers.Select(t => t.color));
        Assert.False(Opened(k));
        Click(k, 1);
        Assert.Equal(Color.white, k.m_Triggers[1].color);
        Click(k, 2);
        Opens(k);
        Assert.All(Reopen(3, s).m_Triggers, t => Assert.Equal(Color.grey, t.color));
    }

    [Fact]
    public void SwapLockSwapsTwoChosenNumbers()
    {
        Play("M1Key");
        Action<LockSwapBase> s = l =>
        {
            // Slots show 1, 2, 3; a first click greys one, a second swaps the two, so 0 then 1
            // gives "2 1 3", and 1 then 2 gives "2 3 1", one of the keys, after which every number
            // fades out.
            l.m_Texts = l.m_Triggers.Select((t, i) => { var x = Add<Text>("N", t); x.text = (i + 1).ToString(); return x; }).ToArray();
            l.m_MyKey = new[] { 1, 2, 3 }; l.m_Keys = new[] { "321", "231" };
        };
        var k = Lock(3, s);
        Click(k, 0);
        Assert.Equal(Color.grey, k.m_Triggers[0].color);
        Click(k, 1);
        Assert.Equal("2 1 3", Texts(k.m_Texts));
        Assert.Equal(Color.white, k.m_Triggers[0].color);
        Assert.False(Opened(k));
        Click(k, 1, 2);
        Opens(k);
        Assert.All(k.m_Texts, t => Assert.Equal(0, t.color.a));
        Assert.All(Reopen(3, s).m_Texts, t => Assert.Equal(0, t.color.a));
    }

    [Fact]
    public void ClickLockFlashesAndStartsAgainOnAWrongOrder()
    {
        Play("M1Key");
        // The order 1, 2, 1 breaks the key "120": the triggers stop taking clicks and flash, and
        // after 0.6 seconds they are white and clickable again with the order started afresh.
        Action<LockClickBase> s = l => l.m_Key = "120";
        var k = Lock(3, s);
        Click(k, 1, 2, 1);
        Assert.All(k.m_Triggers, t => Assert.False(t.raycastTarget));
        Run(0.1f);
        Assert.NotEqual(Color.white, k.m_Triggers[0].color);
        Run(0.5f);
        Assert.All(k.m_Triggers, t => Assert.True(t.raycastTarget && t.color == Color.white));
        Assert.False(Opened(k));
        Click(k, 1, 2, 0);
        Opens(k);
        Reopen(3, s);
    }

    [Fact]
    public void RockerStepsThroughTheKeyedCellsAndResetsOnAWrongPath()
    {
        Play("M1Key");
        // three rows of four cells: the home cell (1,1) is 5, one right is 6, then one up is 2
        Action<LockRockerBase> s = l => { l.m_Key = "62"; l.m_Rocker = Add<RockerPart>("Rocker", l); l.m_Rocker.m_Lock = l; l.m_Rocker.m_ColCount = 4; };
        // The rocker puzzle has no triggers; it is moved only by dragging.
        var k = Lock(0, s);
        var r = k.m_Rocker;
        // A 10 drag leaves the rocker home; the (-60, 5) drag moves it one cell of 100 left; the
        // drag down then brings it back home and still draggable; right then up reaches cells 6
        // and 2, the key, ending at (100, 100).
        Drag(r, new Vector2(10, 0));
        Assert.Equal(Vector2.zero, r.m_trans.anchoredPosition);
        Drag(r, new Vector2(-60, 5));
        Assert.Equal(new Vector2(-100, 0), r.m_trans.anchoredPosition);
        Drag(r, new Vector2(0, -40));
        Assert.Equal(Vector2.zero, r.m_trans.anchoredPosition);
        Assert.True(Im(r).raycastTarget);
        Assert.False(Opened(k));
        Drag(r, new Vector2(60, 0));
        Drag(r, new Vector2(0, 40));
        Opens(k);
        Assert.Equal(new Vector2(100, 100), r.m_trans.anchoredPosition);
        Assert.False(Im(r).raycastTarget);
        Assert.False(Im(Reopen(0, s).m_Rocker).raycastTarget);
    }

    [Fact]
    public void JigsawPiecesAreSetFromTheBagKeptAndFittedInPlace()
    {
        Play("M1Key", "M5Mirrow1", "M5Mirrow2");
        Action<LockJigsawBase> s = l =>
        {
            // Parts 1 and 2 take the items m_PartName plus their number, M5Mirrow1 and M5Mirrow2;
            // both start hidden and unclickable, and m_NeedSetAll makes the lock wait for every
            // part to fit.
            l.m_PartName = "M5Mirrow"; l.m_NeedSetAll = true;
            l.m_Parts = new[] { 1, 2 }.Select(i =>
            {
                var p = Add<JigsawPart>("Piece" + i, l);
                p.m_Controller = l; p.m_RegionPos = new Vector2(i * 100, 0);
                var im = p.GetComponent<Image>(); im.color = Color.clear; im.raycastTarget = false;
                return p;
            }).ToArray();
        };
        var k = Lock(0, s);
        // Setting with M1Key selected does nothing, while M5Mirrow2 is taken from the bag and
        // shows the second part, clickable, after its tween.
        Select("M1Key");
        k.Btn_SetPart();
        Assert.True(Bag.HasItem("M1Key"));
        Select("M5Mirrow2");
        k.Btn_SetPart();
        Run(1.1f);
        var b = k.m_Parts[1];
        Assert.False(Bag.HasItem("M5Mirrow2"));
        Assert.True(b.m_Trigger.raycastTarget && b.m_Trigger.color.a == 1);
        // A drop far from the part's region leaves it loose, and the next load keeps it where it
        // was dropped.
        Drag(b, new Vector2(-150, 40));
        Assert.False(b.m_Complete);
        var at = b.m_trans.anchoredPosition;

        Play();
        k = Lock(0, s);
        var (a, b2) = (k.m_Parts[0], k.m_Parts[1]);
        Assert.Equal(at, b2.m_trans.anchoredPosition);
        Assert.True(b2.m_Trigger.raycastTarget && b2.m_Trigger.color.a == 1);
        Assert.False(a.m_Trigger.raycastTarget || a.m_Trigger.color.a > 0);
        Select("M5Mirrow1");
        k.Btn_SetPart();
        // A drop within (6, -6) of the region snaps the part exactly onto it; the lock opens only
        // when the second part fits as well.
        Drag(a, a.m_RegionPos - a.m_trans.anchoredPosition + new Vector2(6, -6));
        Assert.True(a.m_Complete);
        Assert.Equal(a.m_RegionPos, a.m_trans.anchoredPosition);
        Assert.False(Opened(k));
        Drag(b2, b2.m_RegionPos - b2.m_trans.anchoredPosition);
        Opens(k);
        Assert.All(Reopen(0, s).m_Parts, p => Assert.True(p.m_Complete && !p.m_Trigger.raycastTarget));
    }

    /// <summary>
    /// Cells run three to a row, each cell a step of (100, -80) from m_RegionPos (-100, 40); a
    /// board value names the piece in it, 1 for P1 and 2 for P2, and 0 an empty cell.
    /// </summary>
    static Action<LockChessMoveBase> Chess(int[] board, int[] key) => l =>
    {
        l.m_ColCount = 3; l.m_Distance = new Vector2(100, 80); l.m_RegionPos = new Vector2(-100, 40);
        l.m_MyKey = board; l.m_Key = key;
        l.m_MoveTrans = new[] { Add<RectTransform>("P1", l), Add<RectTransform>("P2", l) };
    };
    static string Board(LockChessMoveBase l) => string.Join(",", l.m_MyKey);

    [Fact]
    public void ChessPiecesMoveIntoTheEmptyCellToTheKey()
    {
        Play("M1Key");
        var s = Chess(new[] { 2, 0, 1 }, new[] { 2, 1, 0 });
        var k = Lock(3, s);
        // Cell 1 is empty, so clicking it does nothing and clicking cell 0 moves piece 2 in:
        // "0,2,1"; then 1 and 2 give "2,1,0", the key, with P1 in cell 1 at (0, 40) and P2 in cell
        // 0 at (-100, 40).
        Click(k, 1, 0);
        Assert.Equal("0,2,1", Board(k));
        Click(k, 1, 2);
        Opens(k);
        var at = new[] { new Vector2(0, 40), new Vector2(-100, 40) };
        Assert.Equal(at, k.m_MoveTrans.Select(t => t.anchoredPosition));
        Assert.Equal(at, Reopen(3, s).m_MoveTrans.Select(t => t.anchoredPosition));
    }

    [Fact]
    public void ChessPiecesAtTheEdgesDoNotWrapToTheNextRow()
    {
        Play();
        // Six triggers make two rows of three cells; after piece 1 moves into cell 1, clicking
        // cell 3, the first of the second row, leaves piece 2 there although cell 2, the end of
        // the first row, is empty.
        var k = Lock(6, Chess(new[] { -1, 0, 1, 2, -1, -1 }, new[] { 2, 1, 0, 0, 0, 0 }));
        Click(k, 2, 3);
        Assert.Equal("-1,1,0,2,-1,-1", Board(k));
        Click(k, 1, 3, 2);
        Assert.Equal("-1,2,1,0,-1,-1", Board(k));
        Run(0.2f);
        // On the final board P1 is in cell 2 at (-100 + 200, 40) = (100, 40) and P2 in cell 1 at
        // (0, 40), and the board is not the key.
        Assert.Equal(new[] { new Vector2(100, 40), new Vector2(0, 40) }, k.m_MoveTrans.Select(t => t.anchoredPosition));
        Assert.False(Opened(k));
        NoErrors();
    }

    [Fact]
    public void HanoiDiscsGoToTheColumnTheyAreDroppedOn()
    {
        Play("M1Key");
        Action<LockHanoiTowerBase> s = l =>
        {
            // Both discs start in column 0, each made first sibling, so disc 1 ends at the top;
            // disc 0 under it takes no clicks, and only column 2 wants both discs, 0 and 1.
            l.m_Parts = new[] { 0, 1 }.Select(i => { var p = Add<HanoiTowerPart>("Disc" + i, l, typeof(LayoutElement)); p.m_Key = i; p.m_Lock = l; return p; }).ToArray();
            l.m_Infos = new[] { -200, 0, 200 }.Select((x, c) =>
            {
                var v = (RectTransform)Add<VerticalLayoutGroup>("Column" + c, l).transform;
                v.anchoredPosition = new Vector2(x, 0); v.sizeDelta = new Vector2(100, 240);
                return new LockHaoiTowerInfo { m_VerticalLayout = v, m_Key = c == 2 ? new[] { 0, 1 } : new int[0], m_MyKey = new List<HanoiTowerPart>() };
            }).ToArray();
            foreach (var p in l.m_Parts) { p.transform.SetParent(l.m_Infos[0].m_VerticalLayout, false); p.transform.SetAsFirstSibling(); l.m_Infos[0].m_MyKey.Add(p); }
            l.m_Parts[0].GetComponent<Image>().raycastTarget = false;
        };
        var k = Lock(0, s);
        var (d0, d1) = (k.m_Parts[0], k.m_Parts[1]);
        // World offset from the disc to a column's centre, given to Drag as the drop point.
        Vector2 To(HanoiTowerPart p, int col) => (Vector2)(k.m_Infos[col].m_VerticalLayout.position - p.transform.position);
        Run(0.1f);
        var home = d1.m_trans.anchoredPosition;
        // A drop back on its own column, and one 300 above column 1, both leave disc 1 at home in
        // column 0.
        Drag(d1, To(d1, 0) + new Vector2(100, 0));
        Drag(d1, To(d1, 1) + new Vector2(0, 300));
        Assert.Equal(home, d1.m_trans.anchoredPosition);
        Assert.Same(k.m_Infos[0].m_VerticalLayout, d1.transform.parent);
        // A drop on column 1 moves disc 1 there and makes disc 0 clickable; both then go to column
        // 2, where disc 1 on top covers disc 0.
        Drag(d1, To(d1, 1));
        Assert.Same(k.m_Infos[1].m_VerticalLayout, d1.transform.parent);
        Assert.True(Im(d0).raycastTarget);
        Drag(d0, To(d0, 2));
        Drag(d1, To(d1, 2));
        Assert.False(Im(d0).raycastTarget);
        Opens(k);
        Assert.False(Im(d1).raycastTarget);
        k = Reopen(0, s);
        Assert.All(k.m_Parts, p => Assert.Same(k.m_Infos[2].m_VerticalLayout, p.transform.parent));
        Assert.Same(k.m_Parts[1].transform, k.m_Infos[2].m_VerticalLayout.GetChild(0));
    }

    [Fact]
    public void MazeTakesItsBallFromTheBagAndKeepsToItsPaths()
    {
        Play("M1Key", "M1Rag");
        static MazePointInfo M(params bool[] m) => new MazePointInfo { m_CanMove = m };
        Action<LockMazeBase> s = l =>
        {
            // On a two-column grid stepping 100 from (-50, 50), the asserted points (-50, 50),
            // (-50, -50) and (50, -50) are cells 0, 2 and 3, the last being m_FinishIndex.
            l.m_ColDount = 2; l.m_FinishIndex = 3; l.m_RegionPos = new Vector2(-50, 50); l.m_OffsetDis = new Vector2(100, 100);
            l.m_MazeInfos = new[] { M(false, true, false, false), M(false, true, true, false), M(true, false, false, true), M(true, false, true, false) };
            l.m_ItemImage = Add<Image>("Ball", l); l.m_ItemImage.color = Color.clear;
            l.m_NeedToSet = true; l.m_SetTrigger = Add<Image>("Slot", l, typeof(Button)); l.m_SetItemName = "M1Rag"; l.m_SetFloatingTextId = "2045";
        };
        var k = Lock(4, s);
        // Pressing the slot with nothing selected only shows text 2045; with M1Rag selected the
        // rag leaves the bag, the slot stops taking clicks and the ball appears in cell 0.
        Press(k.m_SetTrigger);
        Assert.Equal(LanguageManager.Instance.GetText("2045"), UIRoot.Instance.m_TopText.text);
        Select("M1Rag");
        Press(k.m_SetTrigger);
        Click(k, 3, 0);
        Run(1.1f);
        Assert.Equal(new Vector2(-50, 50), k.m_ItemImage.rectTransform.anchoredPosition);
        Assert.False(Bag.HasItem("M1Rag") || k.m_SetTrigger.raycastTarget);
        Assert.Equal(1, k.m_ItemImage.color.a);
        Click(k, 1);

        // After the reload the ball is in cell 2, placed and shown as before, and clicks 1 and 3
        // take it to the finish.
        Play();
        k = Lock(4, s);
        Assert.Equal(new Vector2(-50, -50), k.m_ItemImage.rectTransform.anchoredPosition);
        Assert.False(k.m_SetTrigger.raycastTarget);
        Assert.Equal(1, k.m_ItemImage.color.a);
        Click(k, 1, 3);
        Opens(k);
        Assert.Equal(new Vector2(50, -50), Reopen(4, s).m_ItemImage.rectTransform.anchoredPosition);
    }

    static readonly string[] Stones = { "M1StoneBlue", "M1StoneGreen", "M1StoneRed" };
    static Action<LockSetItemBase> SetItems(bool canGet) => l =>
    {
        // Item names and sprites pair by index, so M1StoneRed shows sprite R; slots start
        // transparent, and canGet decides whether a filled slot gives its item back.
        l.m_ItemNames = Stones; l.m_ItemSprites = new[] { Art("B"), Art("G"), Art("R") }; l.m_CanGet = canGet;
        foreach (var t in l.m_Triggers) t.color = Color.clear;
    };

    [Fact]
    public void SetItemLockTakesItemsBackAndTheMissionLoadsAgain()
    {
        Play(Stones.Prepend("M1Key").ToArray());
        var s = SetItems(true);
        var k = Lock(3, s);
        // A click with nothing selected and one with M1Key selected both leave the slot empty and
        // M1Key in the bag.
        Click(k, 0);
        Select("M1Key");
        Click(k, 0);
        Assert.True(Bag.HasItem("M1Key"));
        Select("M1StoneRed");
        Click(k, 0);
        Run(1.1f);
        Assert.Equal("R", k.m_Triggers[0].sprite.name);
        Assert.Equal(1, k.m_Triggers[0].color.a);
        Assert.False(Bag.HasItem("M1StoneRed"));
        // Slot 0 stores the index of the stone set in it, 2 for the red one, under the operation
        // name plus Set0, with -1 read when nothing is stored.
        Assert.Equal(2, GameDataManager.GetMissionData("OpenLockSetItemBaseSet0", -1));
        // With canGet true a second click gives the red stone back and empties the slot, and the
        // reload finds slot 0 still empty.
        Click(k, 0);
        Run(1.1f);
        Assert.True(Bag.HasItem("M1StoneRed"));
        Assert.Equal(0, k.m_Triggers[0].color.a);

        Play();
        k = Lock(3, s);
        Assert.Equal(0, k.m_Triggers[0].color.a);
        for (int i = 0; i < 3; i++) { Select(Stones[i]); Click(k, i); }
        Opens(k);
        Reopen(3, s);
    }

    [Fact]
    public void SetItemLockThatKeepsItsItemsWantsEachInItsOwnPlace()
    {
        Play("M1StoneGreen");
        var s = SetItems(false);
        var k = Lock(3, s);
        Select("M1StoneGreen");
        // With canGet false the green stone is refused by slot 0, kept in the bag, and taken by
        // slot 1, its own index.
        Click(k, 0);
        Assert.True(Bag.HasItem("M1StoneGreen"));
        Click(k, 1);
        Assert.False(Bag.HasItem("M1StoneGreen"));
        Play();
        k = Lock(3, s);
        // The reload shows slot 1 filled and no longer clickable, slot 0 empty and the lock still
        // shut.
        Assert.True(k.m_Triggers[1].color.a == 1 && !k.m_Triggers[1].raycastTarget);
        Assert.Equal(0, k.m_Triggers[0].color.a);
        Assert.False(Opened(k));
        NoErrors();
    }
}
