/*
 * Controls the first mission's scene. Init restores the next-mission cursor from saved flags,
 * replaces any M1Knife2 in the bag with M1Knife, and starts chat. The public methods react to
 * single puzzle steps by reading and writing GameDataManager flags. Btn_Next advances only after
 * all stones are set; otherwise it shows a hint chosen by whether all three stones have been
 * collected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission1 : MissionBase
{
    public Image m_NextMissionCursor;
    public Image m_SetDoorHandImage;
    public Image m_ShovelImage;
    public override void Init(MissionName Name)
    {
        base.Init(Name);

        // The cursor needs both flags. Whichever of OpenM1Door or M1Box.Btn_SetStone supplies the
        // second flag shows it later.
        if (GameDataManager.GetOpreationData("OpenM1Door") && GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            m_NextMissionCursor.Visiable();
        }

        // Each M1Knife2 entry found is replaced by an M1Knife item.
        for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
        {
            if (GameDataManager.m_BagData[i] == "M1Knife2")
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.GetItem(GameDataManager.GetItemInfo("M1Knife"), false, true);
                bag.DeleteItem("M1Knife2");
            }
        }
        Window_Chat.ChargeStartChat("1");
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.bgm1);
    }

    public void PreSetM1DoorHand()
    {
        m_SetDoorHandImage.Show();
    }

    public void CutM1Brand()
    {
        // Consumes the selected item only if the turnip was already cut, mirroring M1Turnip.
        if (GameDataManager.GetOpreationData("CutM1Turnip"))
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem();
        }
    }

    public void CleanM1Dish1()
    {
        DeleteRag();
    }

    public void CleanM1Dish2()
    {
        DeleteRag();
    }

    public void CleanM1Dish3()
    {
        DeleteRag();
    }

    public void CleanM1Dish4()
    {
        DeleteRag();
    }

    void DeleteRag()
    {
        // Each dish handler runs this same check. The bag's M1Rag is removed only when all four
        // dish flags are saved.
        bool all = GameDataManager.GetOpreationData("CleanM1Dish1") &
            GameDataManager.GetOpreationData("CleanM1Dish2") &
            GameDataManager.GetOpreationData("CleanM1Dish3") &
            GameDataManager.GetOpreationData("CleanM1Dish4");
        if (all)
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M1Rag");
        }
    }

    public void PreShovelM1Earth()
    {
        m_ShovelImage.Visiable();
        // Moves the shovel to (-137,-98) in 0.5 s, then rotates it to 10° about z in 0.5 s.
        DOTween.Sequence()
            .Append(m_ShovelImage.rectTransform.DOAnchorPos(new Vector2(-137,-98),0.5f))
            .Append(m_ShovelImage.rectTransform.DORotate(new Vector3(0,0,10),0.5f))
            .Append(m_ShovelImage.Hide());
    }

    public void OpenM1Door()
    {
        if (GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            m_NextMissionCursor.Show();
        }
    }

    public void Btn_Next()
    {
        if (GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            // Goes to mission index 1 and records Mission1Finish as "1".
            GameManager.Instance.GoTo(1);
            GameDataManager.SaveSetting("Mission1Finish", "1");
        }
        else
        {
            // The hint differs by whether all three stones were picked up but not yet placed.
            bool all = GameDataManager.GetOpreationData("GetM1StoneBlue") && GameDataManager.GetOpreationData("GetM1StoneGreen") && GameDataManager.GetOpreationData("GetM1StoneRed");
            if (all)
            {
                UIRoot.Instance.ShowTop("2051");
            }
            else
            {
                UIRoot.Instance.ShowTop("2045");
            }
        }
    }
}
