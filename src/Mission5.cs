/*
 * Runs one mission scene from the flags saved in GameDataManager. Init shows an intro animation,
 * Open starts the music, and InitOperation puts placed mirrors and the ice-box state back. Placing
 * both mirrors from the bag, together with the curtain and box flags, leads to one reveal: three
 * lights show, then fade while the ice box fades out and the second door fades in and takes
 * clicks. Each mirror, curtain and box handler checks the flags it needs before starting that
 * reveal, so it can fire from whichever of them runs once the flags are in place. A balloon
 * button, two ladder-key checks and a two-stage finish button make up the rest of the scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission5 : MissionBase
{
    public RectTransform m_BalloonTrans;
    public Image m_GetM5Key3;
    public Image m_GetM5Key4;
    public Image m_IceBox;
    public Image m_GetM5Door2;
    public Image[] m_SetMirrowTriggers;
    public Image[] m_Mirrows;
    public Image[] m_Lights;

    /// <summary>
    /// Index 0..2 of the balloon's next stop, advanced in Btn_MoveBalloon.
    /// </summary>
    int m_BallStep;
    /// <summary>
    /// Counts Btn_Finish presses; 0 means the first press has not happened yet.
    /// </summary>
    int m_Step;

    public override void Init(MissionName Name)
    {
        base.Init(Name);
        // Anim4 opens only while the WatchChat14 flag is still unsaved.
        if (!GameDataManager.GetOpreationData("WatchChat14"))
        {
            WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim4");
        }
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.bgm1);
    }

    public override void InitOperation()
    {
        base.InitOperation();
        // Restores saved progress without animation: Visiable shows a placed mirror at once, while
        // Show is used when placing it. Turning off the trigger's raycast stops further clicks
        // from reaching the placement handler.
        if (GameDataManager.GetOpreationData("SetM5Mirrow1"))
        {
            m_SetMirrowTriggers[0].raycastTarget = false;
            m_Mirrows[0].Visiable();
        }
        if (GameDataManager.GetOpreationData("SetM5Mirrow2"))
        {
            m_SetMirrowTriggers[1].raycastTarget = false;
            m_Mirrows[1].Visiable();
        }
        // If all four reveal flags are saved but the door has not been taken yet, the scene jumps
        // straight to the end state of the reveal: ice box hidden, door visible.
        if (GameDataManager.GetOpreationData("RemoveM5Curtain")
            && GameDataManager.GetOpreationData("SetM5Mirrow2")
            && GameDataManager.GetOpreationData("SetM5Mirrow1")
            && GameDataManager.GetOpreationData("BreakM5Box")
            && !GameDataManager.GetOpreationData("GetM5Door2"))
        {
            m_IceBox.InVisiable(false);
            m_GetM5Door2.Visiable();
        }
    }

    public void GetSetM5Ladder10()
    {
        // The key stays clickable only until its GetM5Key3 flag is saved. GetSetM5Ladder21 does
        // the same for key 4.
        if (!GameDataManager.GetOpreationData("GetM5Key3"))
        {
            m_GetM5Key3.raycastTarget = true;
        }
        else
        {
            m_GetM5Key3.raycastTarget = false;
        }
    }

    public void GetSetM5Ladder21()
    {
        if (!GameDataManager.GetOpreationData("GetM5Key4"))
        {
            m_GetM5Key4.raycastTarget = true;
        }
        else
        {
            m_GetM5Key4.raycastTarget = false;
        }
    }

    public void BreakM5Box()
    {
        // Starts the reveal only when both mirror flags and the curtain flag are saved.
        if (GameDataManager.GetOpreationData("SetM5Mirrow1")
            && GameDataManager.GetOpreationData("SetM5Mirrow2")
            && GameDataManager.GetOpreationData("RemoveM5Curtain"))
        {
            // The fade-out is chained to the third light's Show tween finishing. Over 3 seconds
            // the lights and the ice box fade to alpha 0 and the door to alpha 1. The raycast swap
            // makes the door, not the box, receive clicks.
            m_Lights[0].Show();
            m_Lights[1].Show();
            m_Lights[2].Show().OnComplete(() =>
            {
                m_Lights[0].DOFade(0, 3);
                m_Lights[1].DOFade(0, 3);
                m_Lights[2].DOFade(0, 3);
                m_IceBox.DOFade(0, 3);
                m_GetM5Door2.DOFade(1, 3);
                m_IceBox.raycastTarget = false;
                m_GetM5Door2.raycastTarget = true;
            });
        }
    }
    public void RemoveM5Curtain()
    {
        // Same reveal as BreakM5Box, but here all four flags, RemoveM5Curtain included, must
        // already be saved.
        if (GameDataManager.GetOpreationData("RemoveM5Curtain")
            && GameDataManager.GetOpreationData("SetM5Mirrow2")
            && GameDataManager.GetOpreationData("SetM5Mirrow1")
            && GameDataManager.GetOpreationData("BreakM5Box"))
        {
            m_Lights[0].Show();
            m_Lights[1].Show();
            m_Lights[2].Show().OnComplete(() =>
            {
                m_Lights[0].DOFade(0, 3);
                m_Lights[1].DOFade(0, 3);
                m_Lights[2].DOFade(0, 3);
                m_IceBox.DOFade(0, 3);
                m_GetM5Door2.DOFade(1, 3);
                m_IceBox.raycastTarget = false;
                m_GetM5Door2.raycastTarget = true;
            });
        }
    }

    public void Btn_SetMirrow2()
    {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Acts only if the selected bag item is M5Mirrow2. The flag is saved before the reveal
        // check, and the check looks at the other three flags, so placing this mirror last still
        // opens the door.
        if (window.IsSelect("M5Mirrow2"))
        {
            GameDataManager.SaveOperationData("SetM5Mirrow2");
            window.UseItem(true);
            m_SetMirrowTriggers[1].raycastTarget = false;
            m_Mirrows[1].Show();
            if (GameDataManager.GetOpreationData("RemoveM5Curtain")
                && GameDataManager.GetOpreationData("SetM5Mirrow1")
                && GameDataManager.GetOpreationData("BreakM5Box"))
            {
                m_Lights[0].Show();
                m_Lights[1].Show();
                m_Lights[2].Show().OnComplete(() =>
                {
                    m_Lights[0].DOFade(0, 3);
                    m_Lights[1].DOFade(0, 3);
                    m_Lights[2].DOFade(0, 3);
                    m_IceBox.DOFade(0, 3);
                    m_GetM5Door2.DOFade(1, 3);
                    m_IceBox.raycastTarget = false;
                    m_GetM5Door2.raycastTarget = true;
                });
            }
        }
    }
    public void Btn_SetMirrow1()
    {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Counterpart of Btn_SetMirrow2 for slot 0 and the item M5Mirrow1, checking the other
        // mirror's flag instead.
        if (window.IsSelect("M5Mirrow1"))
        {
            GameDataManager.SaveOperationData("SetM5Mirrow1");
            window.UseItem(true);
            m_SetMirrowTriggers[0].raycastTarget = false;
            m_Mirrows[0].Show();
            if (GameDataManager.GetOpreationData("RemoveM5Curtain")
                && GameDataManager.GetOpreationData("SetM5Mirrow2")
                && GameDataManager.GetOpreationData("BreakM5Box"))
            {
                m_Lights[0].Show();
                m_Lights[1].Show();
                m_Lights[2].Show().OnComplete(() =>
                {
                    m_Lights[0].DOFade(0, 3);
                    m_Lights[1].DOFade(0, 3);
                    m_Lights[2].DOFade(0, 3);
                    m_IceBox.DOFade(0, 3);
                    m_GetM5Door2.DOFade(1, 3);
                    m_IceBox.raycastTarget = false;
                    m_GetM5Door2.raycastTarget = true;
                });
            }
        }
    }

    public void SetM5Door()
    {
        MissionManager.Instance.CloseAllPop();
    }

    public void Btn_MoveBalloon()
    {
        // While the balloon image does not take clicks, it snaps to x = 100 at once. Otherwise it
        // moves in 0.5 seconds to 50 + 50 * step, and the step cycles 0, 1, 2, since (2 + 1) % 3 =
        // 0. Presses therefore give x = 50, 100, 150, 50 and so on.
        if (!m_BalloonTrans.GetComponent<Image>().raycastTarget)
        {
            m_BalloonTrans.DOAnchorPosX(100, 0);
        }
        else
        {
            m_BalloonTrans.DOAnchorPosX(50 + m_BallStep * 50, 0.5F);
            m_BallStep = ++m_BallStep % 3;
            UIRoot.Instance.ShowTop("2069");
        }
    }

    public void Btn_Finish()
    {
        // The first press starts chat 17. Every later press opens Anim5, pauses the music and
        // plays bgm5 as an effect, because m_Step grows on each press.
        if (m_Step == 0)
        {
            Window_Chat.ChargeStartChat("17", false);
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim5");
            SoundManager.Instance.PauseBGM();
            SoundManager.Instance.PlayEffect(SoundName.bgm5);
        }
        m_Step++;
    }
}
