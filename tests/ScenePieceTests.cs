// The scene pieces, built as a mission prefab holds them, in a booted game.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays a mission, builds pieces, works them as a player would, and often plays again to
/// check what loads.
/// </summary>
public class ScenePieceTests : PieceTest
{
    static Vector2 V(float x, float y) => new Vector2(x, y);

    [Fact]
    public void GetOrSetItemTakesItsItemGivesItemsAndCallsTheMission()
    {
        Play(1);
        // The piece needs a lollipop, which it uses up, gives a button, shows text 2045 when the
        // item is missing, and swaps one shown image for one hidden.
        GetOrSetItem Op() => Make<GetOrSetItem>("Op", null, o =>
        {
            o.m_OperationName = "SetM2Lollipop"; o.m_NeedItemName = "M2Lollipop"; o.m_FloatingTextId = "2045";
            o.m_ItemDestroy = true; o.m_GetItemName = new[] { "M2Button" }; o.m_HideImages = Imgs(o, 1);
            o.m_ShowImages = Imgs(o, 1, alpha: 0);
        });
        var op = Op();
        // Init is called by hand here; tapped empty-handed, the piece only shows text 2045 and
        // keeps m_Value at 0.
        op.Init(); Tap(op);
        Assert.True(Top == Say("2045") && op.m_Value == 0);
        Hold("M2Lollipop"); Tap(op);
        // With the lollipop, m_Value turns 1, the lollipop is used up and the button is given.
        Assert.True(op.m_Value == 1 && !Bag.HasItem("M2Lollipop") && Bag.HasItem("M2Button"));
        // Mission2's rope image reads 0 at this point; the image swap is finished by 1.1 seconds.
        Assert.Equal(0, ((Mission2)Mission).m_RopeDown.fillAmount); Run(1.1f);
        Assert.True(op.m_HideImages[0].color.a == 0 && op.m_ShowImages[0].color.a == 1);

        // Reloaded, Init alone restores the swapped images.
        Play(1); op = Op(); op.Init();
        Assert.True(op.m_HideImages[0].color.a == 0 && op.m_ShowImages[0].color.a == 1);

        // With a delay the mission's Pre method runs at once, the images change after it; a
        // second tap meanwhile gives nothing more.
        var cut = Make<GetOrSetItem>("Cut", null, o => { o.m_OperationName = "CutM2Rope"; o.m_DelayStart = 1; o.m_HideImages = Imgs(o, 1); o.m_GetItemName = new[] { "M2Key" }; });
        var knife = ((Mission2)Mission).m_KnifeImage;
        // The knife is cleared first so that the Pre method showing it can be seen; two taps still
        // save the cut once.
        knife.color = Color.clear; Tap(cut); Tap(cut);
        Assert.True(knife.color.a == 1 && Saved("CutM2Rope"));
        // Exactly one key slot shows that the second tap gave nothing more.
        Assert.Single(Bag.GetComponentsInChildren<BagItem>(), b => b.m_Info?.m_ItemName == "M2Key"); Run(0.9f);
        // At 0.9 seconds the delay of 1 has not yet run out, so the hidden image is still full; by
        // 2.1 seconds it has faded.
        Assert.Equal(1, cut.m_HideImages[0].color.a); Run(1.2f);
        Assert.Equal(0, cut.m_HideImages[0].color.a, 2);
    }

    [Fact]
    public void GetSetItemFlipsBetweenTakingAndPuttingBack()
    {
        Play(4);
        // The first-get piece starts with the ladder in place to take, and the other starts empty
        // to put it on; Init is called inside set, before the piece wakes.
        GetSetItem Op(bool first) => Make<GetSetItem>("GS", null, o =>
        {
            o.m_OperationName = first ? "GetSetM5Ladder1" : "GetSetM5Ladder2";
            o.m_NeedItemName = o.m_ItemName = "M5Ladder"; o.m_FirsetGet = first;
            o.m_ShowImages = Imgs(o, 1, alpha: 0); o.Init();
        });
        GetSetItem take = Op(true), put = Op(false);
        var m5 = (Mission5)Mission;
        // Tapping the empty spot does nothing; tapping the full one gives the ladder.
        Tap(put); Tap(take);
        Assert.True(put.m_Value == 0 && take.m_Value == 1 && Bag.HasItem("M5Ladder"));
        // The key image is cleared first so that placing the ladder can be seen to make it
        // tappable again.
        m5.m_GetM5Key4.raycastTarget = false; Pick("M5Ladder"); Tap(put);
        Assert.True(put.m_Value == 1 && !Bag.HasItem("M5Ladder") && m5.m_GetM5Key4.raycastTarget);

        // Reloaded, the second spot keeps the ladder, so tapping it takes the ladder back and its
        // image fades.
        Play(4); take = Op(true); put = Op(false); m5 = (Mission5)Mission;
        Assert.Equal(1, put.m_ShowImages[0].color.a);
        Tap(put);
        Assert.True(put.m_Value == 0 && Bag.HasItem("M5Ladder")); Run(1.1f);
        Assert.Equal(0, put.m_ShowImages[0].color.a, 2);
        // Tapped with nothing selected, the first spot keeps m_Value 1.
        Tap(take);
        Assert.Equal(1, take.m_Value);
        // With the ladder selected, it takes it back, turns to 0 and makes the other key image
        // tappable.
        m5.m_GetM5Key3.raycastTarget = false; Pick("M5Ladder"); Tap(take);
        Assert.True(take.m_Value == 0 && !Bag.HasItem("M5Ladder") && m5.m_GetM5Key3.raycastTarget);
    }

    [Fact]
    public void MoveItemMovesOnceOrBackAndForthAndLoadsMoved()
    {
        Play(0);
        MoveItem Op(bool rewind) => Make<MoveItem>("Move", null, o =>
        {
            // back needs no item and toggles; once needs the rag, uses it up and moves only one
            // way. Each moves its rect to (100, 0) in half a second.
            o.m_OperationName = rewind ? "MoveTestA" : "MoveTestB"; o.m_CanRewind = rewind;
            o.m_NeedItemName = rewind ? null : "M1Rag"; o.m_ItemDestroy = !rewind;
            o.m_MoveInfos = new[] { new MoveInfo { m_Trans = Rt(o), m_TargetPos = V(100, 0), m_Time = 0.5f } };
            o.Init();
        });
        Vector2 At(MoveItem m) => m.m_MoveInfos[0].m_Trans.anchoredPosition;
        // Waits 0.6 seconds, past the half second the move takes.
        void Click(MoveItem m) { Tap(m); Run(0.6f); }
        MoveItem back = Op(true), once = Op(false);
        Click(back);
        Assert.True(At(back) == V(100, 0) && back.m_Value == 1);
        Click(back);
        Assert.True(At(back) == Vector2.zero && back.m_Value == 0);
        // A tap with no wait starts the move again, and the reload below finds back at (100, 0).
        Tap(back);

        // Without the rag, the move does not start.
        Click(once);
        Assert.Equal(Vector2.zero, At(once));
        Hold("M1Rag"); Click(once);
        Assert.True(At(once) == V(100, 0) && !Bag.HasItem("M1Rag"));
        // A second rag does nothing once the piece has moved: the rect stays and the rag is kept.
        Hold("M1Rag"); Click(once);
        Assert.True(At(once) == V(100, 0) && Bag.HasItem("M1Rag"));

        Play(0); back = Op(true); once = Op(false);
        // Reloaded, both stand moved, and back can still be moved back.
        Assert.True(At(back) == V(100, 0) && At(once) == V(100, 0));
        Click(back);
        Assert.Equal(Vector2.zero, At(back));
    }

    static UIDETB Pad(string op, UIDETB.DrawType type, float x) => Make<UIDETB>(op, null, o =>
    {
        // The image's sprite is the pad's cover, loaded by name from the textures bundle.
        o.m_Image = o.gameObject.AddComponent<Image>();
        o.m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Cover" + op);
        o.m_OperationName = op; o.m_DrawType = type; o.m_BrushScale = 100;
        // An eraser pad takes the rag and a draw pad the knife, and only the draw pad uses its
        // item up.
        o.m_NeedItemName = type == UIDETB.DrawType.Eraser ? "M1Rag" : "M1Knife";
        o.m_ItemDestroy = type == UIDETB.DrawType.Draw; o.m_FloatingTextId = "2045"; o.Init();
    }, x, 100);

    /// <summary>
    /// The middle pixel of the texture being painted; on an eraser pad, alpha 1 means still
    /// covered.
    /// </summary>
    static Color Mid(UIDETB pad) => ((Texture2D)pad.m_Image.material.GetTexture("_RendTex")).GetPixel(50, 50);

    // Presses on the pad's left edge, moves across it a frame at a time and lets go.
    static void Stroke(UIDETB pad)
    {
        // The screen point of the pad's left edge at height 100.
        var p = Ptr(V(pad.transform.position.x - 50, 100)).position;
        Input.SetMouseButton(0, true, p);
        ExecuteEvents.Execute(pad.gameObject, Ptr(), ExecuteEvents.pointerDownHandler);
        // Eleven frames move the mouse 100 to the right of the edge in steps of 10.
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = p + V(i * 10, 0); Player.Frame();
        }
        Input.SetMouseButton(0, false, Input.mousePosition);
        ExecuteEvents.Execute(pad.gameObject, Ptr(), ExecuteEvents.pointerUpHandler);
    }

    [Fact]
    public void ScratchAndDrawCompleteWithTheSelectedItem()
    {
        // Four dishes at x -290, -180, -70 and 40.
        Play(0); var dishes = Enumerable.Range(1, 4).Select(i => Pad("CleanM1Dish" + i, UIDETB.DrawType.Eraser, i * 110 - 400)).ToArray();
        Stroke(dishes[0]);
        // Without the rag, the stroke only shows text 2045 and leaves the cover.
        Assert.True(Top == Say("2045") && Mid(dishes[0]).a == 1);
        Give("M1Rag");
        foreach (var d in dishes)
        {
            Assert.True(Bag.HasItem("M1Rag"));
            Pick("M1Rag"); Stroke(d);
            // A cleaned dish is saved, and its image is turned off and made untappable.
            Assert.True(Saved(d.m_OperationName) && !d.m_Image.enabled && !d.m_Image.raycastTarget);
        }
        // The one rag serves all four dishes and is gone after the last.
        Assert.True(Mid(dishes[3]).a == 0 && !Bag.HasItem("M1Rag"));

        var draw = Pad("DrawTest", UIDETB.DrawType.Draw, 300);
        // A draw pad starts blank.
        Assert.Equal(0, Mid(draw).a);
        Hold("M1Knife"); Stroke(draw);
        Assert.True(Saved("DrawTest") && !Bag.HasItem("M1Knife") && draw.m_Image.enabled);
        // Once drawn, the texture the pad paints on is the sprite's own.
        Assert.Equal(draw.m_Image.sprite.texture, draw.m_Image.material.GetTexture("_RendTex"));

        Play(0); var dish = Pad("CleanM1Dish1", UIDETB.DrawType.Eraser, 0);
        // Reloaded, a cleaned dish has its image off and its component disabled.
        Assert.False(dish.m_Image.enabled || dish.enabled);
    }

    [Fact]
    public void DraggedPiecesFollowThePointerWithinTheirBounds()
    {
        Play(0); var tile = Make<DragBase>("Tile", null, d => { d.m_Min = V(-100, -100); d.m_Max = V(100, 100); }, 30);
        Drag(tile, V(10, 0), V(50, 20));
        // The piece moves by the pointer's movement, not to the pointer: 30 + (50 - 10) = 70 in x
        // and 0 + 20 = 20 in y.
        Assert.Equal(V(70, 20), tile.m_trans.anchoredPosition);
        Drag(tile, V(70, 20), V(500, -500));
        // A move of (430, -520) would reach (500, -500); the bounds clamp it to (100, -100).
        Assert.Equal(V(100, -100), tile.m_trans.anchoredPosition);

        var knife = Rt(null, 0, -60);
        var broom = Make<DragBroom>("Broom", null, b => b.m_KnifeTrans = knife);
        // A short drag leaves the broom showing.
        Drag(broom, V(0, 0), V(0, -5)); Run(1.1f);
        Assert.Equal(1, broom.GetComponent<Image>().color.a);
        Drag(broom, V(0, -5), V(0, -30), V(0, -80));
        // A drag past the knife carries it to the pointer's y, and the broom then fades out.
        Assert.Equal(V(0, -80), knife.anchoredPosition); Run(1.1f);
        Assert.Equal(0, broom.GetComponent<Image>().color.a, 2);

        RectTransform mask = Rt(null), pic = Rt(null);
        mask.sizeDelta = V(200, 200); pic.sizeDelta = V(800, 800);
        var lens = Make<MagnifierBase>("Lens", null, m => { m.m_MaskTrans = mask; m.m_BigPicTrans = pic; m.m_PixelRate = V(2, 2); });
        Drag(lens, V(0, 0), V(100, 50));
        // The mask follows the pointer by (100, 50); the picture moves the opposite way at
        // m_PixelRate 2, to (-200, -100).
        Assert.True(mask.anchoredPosition == V(100, 50) && pic.anchoredPosition == V(-200, -100));
        Drag(lens, V(100, 50), V(400, 50));
        // A further 300 in x would take the picture to -800; it stops at -300.
        Assert.Equal(V(-300, -100), pic.anchoredPosition);
    }

    [Fact]
    public void ComponentsStartChatsShowTextsAndOfferTheSkip()
    {
        Play(0); const string Chat = "Window_Chat(Clone)";
        GameDataManager.SaveOperationData("WatchChat25");
        // A chat already watched does not open again.
        Tap(Make<ComponentChargeChat>("Watched", null, c => c.m_ParagraphId = "25"));
        Assert.Null(Find(Chat));
        var lockA = Make<Pop4GameBox>("LockA", null, l => l.m_OpreationName = "OpenTestA");
        // A lock chat waits for its lock.
        Make<ComponentLockChat>("LockChat", null, c => { c.m_Lock = lockA; c.m_ParagraphId = "21"; }); Run(0.1f);
        Assert.Null(Find(Chat));
        // Opening the lock opens the chat, which is then hidden so the next check sees a fresh
        // one.
        lockA.LockOpen(); Run(0.1f); Find(Chat).SetActive(false);
        Tap(Make<ComponentChargeChat>("Chat", null, c => c.m_ParagraphId = "24"));
        Assert.NotNull(Find(Chat));

        Tap(Make<ComponentFloatingText>("Note", null, c => c.m_TextId = "2051"));
        // The text goes to the top text and turns it on.
        Assert.True(Top == Say("2051") && UIRoot.Instance.m_TopText.enabled);

        var common = Window<Window_Common>(WindowName.Window_Common);
        var skipImage = common.m_SkipImage;
        var lockB = Make<Pop4GameBox>("LockB", null, l => l.m_OpreationName = "OpenTestB");
        var skip = Make<ComponentSkip>("Skip", null, c => { c.m_Lock = lockB; c.m_NeedPreOperation = "TestPre"; c.m_Num = 2; }); Run(0.1f);
        // The skip image waits for the pre operation to be saved.
        Assert.False(skipImage.enabled);
        GameDataManager.SaveOperationData("TestPre"); Run(0.1f);
        Assert.True(skipImage.enabled);
        skip.enabled = false;
        // Disabling the component turns the skip image off.
        Assert.False(skipImage.enabled);
        skip.enabled = true; GameDataManager.Gold = 3;
        common.Btn_Skip();
        Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
        // Confirming the skip costs m_Num gold (3 to 1), opens its lock and hides the image.
        Assert.True(Saved("OpenTestB") && GameDataManager.Gold == 1 && !skipImage.enabled);

        var cursor = Make<ComponentCursorMove>("Cursor", null, c => c.m_Direction = CursorDirection.Up); Run(0.5f);
        float Y() => cursor.transform.localPosition.y;
        var y = Y();
        // Moving up, the cursor is near 15 after half a second.
        Assert.Equal(15, y, 0.5);
        cursor.gameObject.SetActive(false); Run(0.3f);
        // While inactive it holds still; once awake again it moves on.
        Assert.Equal(y, Y());
        cursor.gameObject.SetActive(true); Run(0.3f);
        Assert.NotEqual(y, Y());
    }

    [Fact]
    public void HotAirAndParticleMaskSetTheirMaterials()
    {
        Play(0); var air = Make<HotAir>("Air", null, h => { h.gameObject.AddComponent<Image>(); h.m_XOffset = 1; h.m_YOffset = -0.5f; h.m_Time = 2; h.m_Power = 0.3f; });
        var m = air.GetComponent<Image>().material;
        // The power is set on start; the scroll grows by offset over m_Time each second, so one
        // second gives 1 / 2 = 0.5 and -0.5 / 2 = -0.25.
        Assert.Equal(0.3f, m.GetFloat("_DistortionPower")); Run(1);
        Assert.Equal(0.5f, m.GetFloat("_DistortionScrollX"), 0.05);
        Assert.Equal(-0.25f, m.GetFloat("_DistortionScrollY"), 0.05);
        air.enabled = false;
        float x = m.GetFloat("_DistortionScrollX"); Run(0.5f);
        // Disabled, the scroll holds.
        Assert.Equal(x, m.GetFloat("_DistortionScrollX"));

        var mask = Make<ParticleMask>("Mask", null, p => p.m_Material = new Material("Mask"), 100, 50);
        float[] Bounds() => new[] { "_MinX", "_MinY", "_MaxX", "_MaxY" }.Select(mask.m_Material.GetFloat).ToArray();
        mask.Init();
        // At (100, 50) with the default 100 by 100 size, the bounds are the centre plus or minus
        // 50: 50..150 by 0..100.
        Assert.Equal(new[] { 50f, 0, 150, 100 }, Bounds());
        ((RectTransform)mask.transform).sizeDelta = V(200, 100);
        // Widening to 200 updates the bounds without another Init: 0..200 in x.
        Assert.Equal(new[] { 0f, 0, 200, 100 }, Bounds());
    }

    [Fact]
    public void GuidePassesOnlyWhatFallsInsideItsCircle()
    {
        Play(0); var layer = Rt(UIRoot.Instance); // above the windows
        int clicks = 0;
        Make<Button>("Target", layer, b => { b.gameObject.AddComponent<Image>(); b.onClick.AddListener(() => clicks++); }, 300, 100);
        var scroll = Make<ScrollRect>("Scroll", layer, s => { s.gameObject.AddComponent<Image>(); s.content = Make<Image>("Content", s).rectTransform; }, -300);
        var guide = Make<Guide>("Guide", layer, g => { g.gameObject.AddComponent<Image>(); g.m_FingerTrans = Make<Image>("Finger", g, f => f.raycastTarget = false).rectTransform; });
        var mat = guide.GetComponent<Image>().material;
        bool done = false;
        void Click(Vector2 at) => ExecuteEvents.Execute(guide.gameObject, Ptr(at), ExecuteEvents.pointerClickHandler);
        // A circle of radius 60 at (300, 100) over the target; after 0.6 seconds the material
        // holds both.
        guide.Init(); guide.InitClick(V(300, 100), 60, "TapTest", () => done = true); Run(0.6f);
        Assert.True(mat.GetFloat("_Silder") == 60 && (Vector2)mat.GetVector("_Center") == V(300, 100));
        // A click outside the circle is held back and the guide stays.
        Click(V(0, 0));
        Assert.True(clicks == 0 && guide.gameObject.activeSelf);
        // (320, 120) lies about 28 from the centre, inside 60, so it reaches the button, calls
        // back and closes the guide.
        Click(V(320, 120));
        Assert.True(clicks == 1 && done && !guide.gameObject.activeSelf);

        // The extra 1 sets up a drag guide; a drag starting outside the circle leaves the scroll
        // unmoved.
        guide.InitClick(V(-300, 0), 60, "DragTest", null, 1); Drag(guide, V(0, 200), V(0, 100));
        Assert.True(scroll.content.anchoredPosition == Vector2.zero && guide.gameObject.activeSelf);
        // Started inside, the drag passes to the scroll, whose content follows by -80.
        Drag(guide, V(-300, 0), V(-300, -80));
        Assert.True(scroll.content.anchoredPosition == V(0, -80) && !guide.gameObject.activeSelf);
    }
}
