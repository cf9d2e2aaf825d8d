// Jobs 48–53: the scene pieces (operations, scratch and draw, dragging, components, effects, the
// tutorial overlay), built as a mission prefab holds them in a booted game with the mission open.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScenePieceTests : PieceTest
{
    [Fact]
    public void GetOrSetItemTakesItsItemGivesItemsAndCallsTheMission()
    {
        Play(1);
        GetOrSetItem Op() => Make<GetOrSetItem>("Op", null, o =>
        {
            o.m_OperationName = "SetM2Lollipop";
            o.m_NeedItemName = "M2Lollipop";
            o.m_FloatingTextId = "2045";
            o.m_ItemDestroy = true;
            o.m_GetItemName = new[] { "M2Button" };
            o.m_HideImages = Imgs(o, 1);
            o.m_ShowImages = Imgs(o, 1, alpha: 0);
        });
        var op = Op();
        op.Init();
        Tap(op);
        Assert.Equal(Say("2045"), Top);
        Assert.Equal(0, op.m_Value);
        Hold("M2Lollipop");
        Tap(op);
        Assert.Equal(1, op.m_Value);
        Assert.False(Bag.HasItem("M2Lollipop"));
        Assert.True(Bag.HasItem("M2Button"));
        Assert.Equal(0, ((Mission2)Mission).m_RopeDown.fillAmount);
        Run(1.1f);
        Assert.Equal(0, op.m_HideImages[0].color.a, 2);
        Assert.Equal(1, op.m_ShowImages[0].color.a, 2);

        Play(1);
        op = Op();
        op.Init();
        Assert.Equal(0, op.m_HideImages[0].color.a);
        Assert.Equal(1, op.m_ShowImages[0].color.a);

        // With a delay the mission's Pre method runs at once, the images change after it.
        var cut = Make<GetOrSetItem>("Cut", null, o => { o.m_OperationName = "CutM2Rope"; o.m_DelayStart = 1; o.m_HideImages = Imgs(o, 1); });
        var knife = ((Mission2)Mission).m_KnifeImage;
        knife.color = Color.clear;
        Tap(cut);
        Assert.Equal(1, knife.color.a);
        Assert.True(Saved("CutM2Rope"));
        Run(0.9f);
        Assert.Equal(1, cut.m_HideImages[0].color.a);
        Run(1.2f);
        Assert.Equal(0, cut.m_HideImages[0].color.a, 2);
    }

    [Fact]
    public void GetSetItemFlipsBetweenTakingAndPuttingBack()
    {
        Play(4);
        var m5 = (Mission5)Mission;
        GetSetItem Op(bool first) => Make<GetSetItem>("GS", null, o =>
        {
            o.m_OperationName = first ? "GetSetM5Ladder1" : "GetSetM5Ladder2";
            o.m_NeedItemName = o.m_ItemName = "M5Ladder";
            o.m_FirsetGet = first;
            o.m_ShowImages = Imgs(o, 1, alpha: 0);
        });
        GetSetItem take = Op(true), put = Op(false);
        take.Init();
        put.Init();
        Tap(put);
        Assert.Equal(0, put.m_Value);
        Tap(take);
        Assert.True(Bag.HasItem("M5Ladder"));
        Assert.Equal(1, take.m_Value);
        m5.m_GetM5Key4.raycastTarget = false;
        Pick("M5Ladder");
        Tap(put);
        Assert.Equal(1, put.m_Value);
        Assert.False(Bag.HasItem("M5Ladder"));
        Assert.True(m5.m_GetM5Key4.raycastTarget);

        Play(4);
        m5 = (Mission5)Mission;
        take = Op(true);
        put = Op(false);
        take.Init();
        put.Init();
        Assert.Equal(1, put.m_ShowImages[0].color.a);
        Tap(put);
        Assert.Equal(0, put.m_Value);
        Assert.True(Bag.HasItem("M5Ladder"));
        Run(1.1f);
        Assert.Equal(0, put.m_ShowImages[0].color.a, 2);
        Tap(take);
        Assert.Equal(1, take.m_Value);
        m5.m_GetM5Key3.raycastTarget = false;
        Pick("M5Ladder");
        Tap(take);
        Assert.Equal(0, take.m_Value);
        Assert.False(Bag.HasItem("M5Ladder"));
        Assert.True(m5.m_GetM5Key3.raycastTarget);
    }

    [Fact]
    public void MoveItemMovesOnceOrBackAndForthAndLoadsMoved()
    {
        Play(0);
        MoveItem Op(bool rewind) => Make<MoveItem>("Move", null, o =>
        {
            o.m_OperationName = rewind ? "MoveTestA" : "MoveTestB";
            o.m_CanRewind = rewind;
            o.m_NeedItemName = rewind ? null : "M1Rag";
            o.m_MoveInfos = new[] { new MoveInfo { m_Trans = Make<RectTransform>("T", o), m_TargetPos = new Vector2(100, 0), m_Time = 0.5f } };
        });
        Vector2 At(MoveItem m) => m.m_MoveInfos[0].m_Trans.anchoredPosition;
        MoveItem back = Op(true), once = Op(false);
        back.Init();
        once.Init();
        Tap(back);
        Run(0.6f);
        Assert.Equal(new Vector2(100, 0), At(back));
        Assert.Equal(1, back.m_Value);
        Tap(back);
        Run(0.6f);
        Assert.Equal(Vector2.zero, At(back));
        Assert.Equal(0, back.m_Value);
        Tap(back);

        Tap(once);
        Run(0.6f);
        Assert.Equal(Vector2.zero, At(once));
        Hold("M1Rag");
        Tap(once);
        Run(0.6f);
        Assert.Equal(new Vector2(100, 0), At(once));
        Assert.True(Bag.HasItem("M1Rag"));
        Tap(once);
        Run(0.6f);
        Assert.Equal(new Vector2(100, 0), At(once));

        Play(0);
        back = Op(true);
        once = Op(false);
        back.Init();
        once.Init();
        Assert.Equal(new Vector2(100, 0), At(back));
        Assert.Equal(new Vector2(100, 0), At(once));
        Tap(back);
        Run(0.6f);
        Assert.Equal(Vector2.zero, At(back));
    }

    static UIDETB Pad(string op, UIDETB.DrawType type, float x) => Make<UIDETB>(op, null, o =>
    {
        o.m_Image = o.gameObject.AddComponent<Image>();
        o.m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Cover" + op);
        o.m_OperationName = op;
        o.m_DrawType = type;
        o.m_BrushScale = 100;
        o.m_NeedItemName = type == UIDETB.DrawType.Eraser ? "M1Rag" : "M1Knife";
        o.m_ItemDestroy = type == UIDETB.DrawType.Draw;
        o.m_FloatingTextId = "2045";
    }, x, 100);

    /// <summary>Presses on the pad's left edge, moves across it a frame at a time and lets go.</summary>
    static void Stroke(UIDETB pad)
    {
        var p = Ptr(pad.transform.position.x - 50, 100).position;
        Input.SetMouseButton(0, true, p);
        ExecuteEvents.Execute(pad.gameObject, Ptr(), ExecuteEvents.pointerDownHandler);
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = p + new Vector2(i * 10, 0);
            Player.Frame();
        }
        Input.SetMouseButton(0, false, Input.mousePosition);
        ExecuteEvents.Execute(pad.gameObject, Ptr(), ExecuteEvents.pointerUpHandler);
    }

    [Fact]
    public void ScratchAndDrawCompleteWithTheSelectedItem()
    {
        Play(0);
        var dishes = Enumerable.Range(1, 4).Select(i => Pad("CleanM1Dish" + i, UIDETB.DrawType.Eraser, i * 110 - 400)).ToArray();
        foreach (var d in dishes) d.Init();
        Stroke(dishes[0]);
        Assert.Equal(Say("2045"), Top);
        Assert.Equal(1, ((Texture2D)dishes[0].m_Image.material.GetTexture("_RendTex")).GetPixel(50, 50).a);
        Give("M1Rag");
        foreach (var d in dishes)
        {
            Assert.True(Bag.HasItem("M1Rag"));
            Pick("M1Rag");
            Stroke(d);
            Assert.True(Saved(d.m_OperationName));
            Assert.False(d.m_Image.enabled || d.m_Image.raycastTarget);
        }
        var tex = (Texture2D)dishes[3].m_Image.material.GetTexture("_RendTex");
        Assert.Equal(0, tex.GetPixel(50, 50).a);
        Assert.Equal(1, tex.GetPixel(0, 0).a);
        Assert.False(Bag.HasItem("M1Rag"));

        var draw = Pad("DrawTest", UIDETB.DrawType.Draw, 300);
        draw.Init();
        Assert.Equal(0, ((Texture2D)draw.m_Image.material.GetTexture("_RendTex")).GetPixel(50, 50).a);
        Hold("M1Knife");
        Stroke(draw);
        Assert.True(Saved("DrawTest"));
        Assert.False(Bag.HasItem("M1Knife"));
        Assert.Equal(draw.m_Image.sprite.texture, draw.m_Image.material.GetTexture("_RendTex"));
        Assert.True(draw.m_Image.enabled);

        Play(0);
        var dish = Pad("CleanM1Dish1", UIDETB.DrawType.Eraser, 0);
        dish.Init();
        Assert.False(dish.m_Image.enabled || dish.enabled);
    }

    [Fact]
    public void DraggedPiecesFollowThePointerWithinTheirBounds()
    {
        Play(0);
        var tile = Make<DragBase>("Tile", null, d => { d.m_Min = new Vector2(-100, -100); d.m_Max = new Vector2(100, 100); }, 30);
        Drag(tile, new Vector2(10, 0), new Vector2(50, 20));
        Assert.Equal(new Vector2(70, 20), tile.m_trans.anchoredPosition);
        Drag(tile, new Vector2(70, 20), new Vector2(500, -500));
        Assert.Equal(new Vector2(100, -100), tile.m_trans.anchoredPosition);

        var knife = Make<RectTransform>("Knife", null, null, 0, -60);
        var broom = Make<DragBroom>("Broom", null, b => b.m_KnifeTrans = knife);
        Drag(broom, Vector2.zero, new Vector2(0, -5));
        Run(1.1f);
        Assert.Equal(1, broom.GetComponent<Image>().color.a);
        Drag(broom, new Vector2(0, -5), new Vector2(0, -30), new Vector2(0, -80));
        Assert.Equal(new Vector2(0, -80), knife.anchoredPosition);
        Run(1.1f);
        Assert.Equal(0, broom.GetComponent<Image>().color.a, 2);

        var mask = Make<RectTransform>("Mask", null, m => m.sizeDelta = new Vector2(200, 200));
        var pic = Make<RectTransform>("Pic", null, m => m.sizeDelta = new Vector2(800, 800));
        var lens = Make<MagnifierBase>("Lens", null, m => { m.m_MaskTrans = mask; m.m_BigPicTrans = pic; m.m_PixelRate = new Vector2(2, 2); });
        Drag(lens, Vector2.zero, new Vector2(100, 50));
        Assert.Equal(new Vector2(100, 50), mask.anchoredPosition);
        Assert.Equal(new Vector2(-200, -100), pic.anchoredPosition);
        Drag(lens, new Vector2(100, 50), new Vector2(400, 50));
        Assert.Equal(new Vector2(-300, -100), pic.anchoredPosition);
    }

    [Fact]
    public void ComponentsStartChatsShowTextsAndOfferTheSkip()
    {
        Play(0);
        const string Chat = "Window_Chat(Clone)";
        GameDataManager.SaveOperationData("WatchChat25");
        Tap(Make<ComponentChargeChat>("Watched", null, c => c.m_ParagraphId = "25"));
        Assert.Null(Find(Chat));
        var lockA = Make<Pop4GameBox>("LockA", null, l => l.m_OpreationName = "OpenTestA");
        Make<ComponentLockChat>("LockChat", null, c => { c.m_Lock = lockA; c.m_ParagraphId = "21"; });
        Run(0.1f);
        Assert.Null(Find(Chat));
        lockA.LockOpen();
        Run(0.1f);
        Find(Chat).SetActive(false);
        Tap(Make<ComponentChargeChat>("Chat", null, c => c.m_ParagraphId = "24"));
        Assert.NotNull(Find(Chat));

        Tap(Make<ComponentFloatingText>("Note", null, c => c.m_TextId = "2051"));
        Assert.Equal(Say("2051"), Top);
        Assert.True(UIRoot.Instance.m_TopText.enabled);

        var common = Window<Window_Common>(WindowName.Window_Common);
        var lockB = Make<Pop4GameBox>("LockB", null, l => l.m_OpreationName = "OpenTestB");
        var skip = Make<ComponentSkip>("Skip", null, c => { c.m_Lock = lockB; c.m_NeedPreOperation = "TestPre"; c.m_Num = 2; });
        Run(0.1f);
        Assert.False(common.m_SkipImage.enabled);
        GameDataManager.SaveOperationData("TestPre");
        Run(0.1f);
        Assert.True(common.m_SkipImage.enabled);
        skip.enabled = false;
        Assert.False(common.m_SkipImage.enabled);
        skip.enabled = true;
        GameDataManager.Gold = 3;
        common.Btn_Skip();
        Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
        Assert.True(Saved("OpenTestB"));
        Assert.Equal(1, GameDataManager.Gold);
        Assert.False(common.m_SkipImage.enabled);

        var cursor = Make<ComponentCursorMove>("Cursor", null, c => c.m_Direction = CursorDirection.Up);
        Run(0.5f);
        var y = cursor.transform.localPosition.y;
        Assert.Equal(15, y, 0.5);
        cursor.gameObject.SetActive(false);
        Run(0.3f);
        Assert.Equal(y, cursor.transform.localPosition.y);
        cursor.gameObject.SetActive(true);
        Run(0.3f);
        Assert.NotEqual(y, cursor.transform.localPosition.y);
    }

    [Fact]
    public void HotAirAndParticleMaskSetTheirMaterials()
    {
        Play(0);
        var air = Make<HotAir>("Air", null, h => { h.gameObject.AddComponent<Image>(); h.m_XOffset = 1; h.m_YOffset = -0.5f; h.m_Time = 2; h.m_Power = 0.3f; });
        var m = air.GetComponent<Image>().material;
        Assert.Equal(0.3f, m.GetFloat("_DistortionPower"));
        Run(1);
        Assert.Equal(0.5f, m.GetFloat("_DistortionScrollX"), 0.05);
        Assert.Equal(-0.25f, m.GetFloat("_DistortionScrollY"), 0.05);
        Run(1.5f);
        Assert.Equal(0.25f, m.GetFloat("_DistortionScrollX"), 0.05);
        air.enabled = false;
        float x = m.GetFloat("_DistortionScrollX");
        Run(0.5f);
        Assert.Equal(x, m.GetFloat("_DistortionScrollX"));

        var mask = Make<ParticleMask>("Mask", null, p => p.m_Material = new Material("Mask"), 100, 50);
        mask.Init();
        Assert.Equal(new[] { 50f, 0, 150, 100 }, new[] { "_MinX", "_MinY", "_MaxX", "_MaxY" }.Select(mask.m_Material.GetFloat));
        ((RectTransform)mask.transform).sizeDelta = new Vector2(200, 100);
        Assert.Equal(0, mask.m_Material.GetFloat("_MinX"));
        Assert.Equal(200, mask.m_Material.GetFloat("_MaxX"));
    }

    [Fact]
    public void GuidePassesOnlyWhatFallsInsideItsCircle()
    {
        Play(0);
        var layer = Make<RectTransform>("GuideLayer", UIRoot.Instance);
        int clicks = 0;
        Make<Button>("Target", layer, b => { b.gameObject.AddComponent<Image>(); b.onClick.AddListener(() => clicks++); }, 300, 100);
        var scroll = Make<ScrollRect>("Scroll", layer, s => { s.gameObject.AddComponent<Image>(); s.content = Make<RectTransform>("Content", s); }, -300);
        var guide = Make<Guide>("Guide", layer, g => { g.gameObject.AddComponent<Image>(); g.m_FingerTrans = Make<Image>("Finger", g, f => f.raycastTarget = false).rectTransform; });
        var mat = guide.GetComponent<Image>().material;
        bool done = false;
        guide.Init();
        guide.InitClick(new Vector2(300, 100), 60, "TapTest", () => done = true);
        Run(0.6f);
        Assert.Equal(60, mat.GetFloat("_Silder"), 0.5);
        Assert.Equal(new Vector2(300, 100), (Vector2)mat.GetVector("_Center"));
        ExecuteEvents.Execute(guide.gameObject, Ptr(), ExecuteEvents.pointerClickHandler);
        Assert.Equal(0, clicks);
        Assert.True(guide.gameObject.activeSelf);
        ExecuteEvents.Execute(guide.gameObject, Ptr(320, 120), ExecuteEvents.pointerClickHandler);
        Assert.Equal(1, clicks);
        Assert.True(done);
        Assert.False(guide.gameObject.activeSelf);

        guide.InitClick(new Vector2(-300, 0), 60, "DragTest", null, 1);
        Drag(guide, new Vector2(0, 200), new Vector2(0, 100));
        Assert.Equal(Vector2.zero, scroll.content.anchoredPosition);
        Assert.True(guide.gameObject.activeSelf);
        Drag(guide, new Vector2(-300, 0), new Vector2(-300, -80));
        Assert.Equal(new Vector2(0, -80), scroll.content.anchoredPosition);
        Assert.False(guide.gameObject.activeSelf);
    }
}
