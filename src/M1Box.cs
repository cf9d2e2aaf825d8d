/*
 * Runs a box puzzle with two parts: three trigger slots that each take a turnip slice from the
 * bag, and three sockets for blue, green and red stones. Progress lives in GameDataManager
 * operation flags, so Init and OnEnable rebuild the view from saved keys. Once all three slices
 * are placed, the digit texts appear. Each trigger click then advances two of the three digits
 * modulo 4. Matching m_Key, or pressing the common window's skip button, calls LockOpen, which
 * saves the open flag and swaps the closed object for the open one. Placing the last stone saves a
 * separate completion flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1Box : BagPopBase
{
    public Image[] m_StoneImages;
    public Image[] m_Triggers;
    public Text[] m_Texts;
    public GameObject m_CloseGo;
    public GameObject m_OpenGo;
    public int m_SkipNum;
    Window_Bag m_Bag;

    /// <summary>
    /// Index i matches m_Triggers[i] and the saved key SetM1TurnipSlice{i}.
    /// </summary>
    bool[] m_SetTurnip = new bool[3];
    /// <summary>
    /// Compared with the three current digits joined as text.
    /// </summary>
    string m_Key= "312";
    /// <summary>
    /// Each digit stays in 0–3 and starts at 0. The digits are not written to GameDataManager, so
    /// they exist only in this instance.
    /// </summary>
    int[] m_MyKey = new int[3];
    bool[] m_SetStones = new bool[3];

    public override void Init(params string[] paramter)
    {
        base.Init(paramter);
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // An opened box skips all puzzle setup, but the stones below are still restored.
        if (GameDataManager.GetOpreationData("OpenM1Box"))
        {
            m_CloseGo.SetActive(false);
            m_OpenGo.SetActive(true);
        }
        else
        {
            bool all = true;
            for (int i = 0; i < m_SetTurnip.Length; i++)
            {
                m_SetTurnip[i] = GameDataManager.GetOpreationData("SetM1TurnipSlice" + i);
                if (m_SetTurnip[i])
                {
                    m_Triggers[i].Visiable();
                    m_Triggers[i].GetComponent<Button>().transition= Selectable.Transition.ColorTint;
                }
                // Stays true only if every slot is already filled.
                all &= m_SetTurnip[i];
            }
            if (all)
            {
                for (int j = 0; j < m_Texts.Length; j++)
                {
                    m_Texts[j].Visiable();
                }
                // The skip button is offered only while the box is still closed and fully loaded.
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_SkipNum, () => { LockOpen(); });
            }
        }
        for (int i = 0; i < m_SetStones.Length; i++)
        {
            if (GameDataManager.GetOpreationData("SetM1Stone" + i))
            {
                m_SetStones[i] = true;
                m_StoneImages[i].Visiable();
            }
        }
    }

    public void Btn_SetStone()
    {
        int stoneIndex;
        // The bag selection is checked in the fixed order blue, green, red. With no stone
        // selected, nothing is saved or consumed.
        if (m_Bag.IsSelect("M1StoneBlue"))
        {
            stoneIndex = 0;
        }
        else if (m_Bag.IsSelect("M1StoneGreen"))
        {
            stoneIndex = 1;
        }
        else if (m_Bag.IsSelect("M1StoneRed"))
        {
            stoneIndex = 2;
        }
        else
        {
            return;
        }
        GameDataManager.SaveOperationData("SetM1Stone" + stoneIndex);
        m_Bag.UseItem();
        m_StoneImages[stoneIndex].Show();
        m_SetStones[stoneIndex] = true;
        // Any empty socket ends here. Only the placement that fills the last one saves
        // SetM1AllStones and runs the follow-up.
        for (int i = 0; i < m_SetStones.Length; i++)
        {
            if (!m_SetStones[i])
            {
                return;
            }
        }
        GameDataManager.SaveOperationData("SetM1AllStones");
        // The next-mission cursor needs both the door flag and all stones, the same rule Mission1
        // applies from the door side.
        if (GameDataManager.GetOpreationData("OpenM1Door"))
        {
            ((Mission1)MissionManager.Instance.m_MissionNow).m_NextMissionCursor.Show();
        }
        Window_Chat.ChargeStartChat("24");

    }

    public void LockOpen()
    {
        // Reached from a correct code or from the skip button callback.
        GameDataManager.SaveOperationData("OpenM1Box");
        m_CloseGo.SetActive(false);
        m_OpenGo.SetActive(true);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
        Window_Chat.ChargeStartChat("19");
    }

    public void Btn_TriggerClick(int index)
    {
        if (m_SetTurnip[index])
        {
            // Trigger 0 moves digits 0 and 1, trigger 1 moves digits 0 and 2, and trigger 2 moves
            // digits 1 and 2. From 000, one click on trigger 0 gives 110. Two clicks on trigger 1
            // then give 211 and 312, which matches the key.
            if (index == 0)
            {
                m_MyKey[0] = (m_MyKey[0]+1)%4;
                m_MyKey[1] = (m_MyKey[1]+1)%4;
            }
            else if (index == 1)
            {
                m_MyKey[0] = (m_MyKey[0]+1)%4;
                m_MyKey[2] = (m_MyKey[2]+1)%4;
            }
            else
            {
                m_MyKey[1] = (m_MyKey[1]+1)%4;
                m_MyKey[2] = (m_MyKey[2]+1)%4;
            }
            string myKey = string.Empty;
            // Each digit is a single character because it never exceeds 3.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                myKey += m_MyKey[i];
                m_Texts[i].text = m_MyKey[i].ToString();
            }
            if (myKey==m_Key)
            {
                LockOpen();
            }
        }
        else
        {
            // Without a selected slice, a hint is shown and the slot stays empty.
            if (!m_Bag.IsSelect("M1TurnipSlice"))
            {
                UIRoot.Instance.ShowTop("2012");
                return;
            }
            else
            {
                GameDataManager.SaveOperationData("SetM1TurnipSlice" + index);
                m_Triggers[index].Show();
                m_SetTurnip[index] = true;
                m_Triggers[index].GetComponent<Button>().transition = Selectable.Transition.ColorTint;
            }
            // Only the click that fills the last empty slot continues. The bag item is consumed
            // once, here, not per slot.
            for (int i = 0; i < m_SetTurnip.Length; i++)
            {
                if (!m_SetTurnip[i])
                {
                    return;
                }
            }
            m_Bag.UseItem();
            for (int j = 0; j < m_Texts.Length; j++)
            {
                m_Texts[j].Show();
            }
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_SkipNum, () => { LockOpen(); });
        }
    }
    /// <summary>
    /// Re-reads the slice flags on every enable and offers the skip button again, because OnDisable
    /// always hides it.
    /// </summary>
    private void OnEnable()
    {
        if (GameDataManager.GetOpreationData("OpenM1Box"))
        {
            return;
        }
        bool all = true;
        for (int i = 0; i < m_SetTurnip.Length; i++)
        {
            m_SetTurnip[i] = GameDataManager.GetOpreationData("SetM1TurnipSlice" + i);
            all &= m_SetTurnip[i];
        }
        if (all)
        {
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_SkipNum, () => { LockOpen(); });
        }
    }
    /// <summary>
    /// Runs whether or not the box has been opened.
    /// </summary>
    private void OnDisable()
    {
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
    }
}
