/*
 * Implements a swap lock over numbered texts: the first click selects a trigger and greys it, and
 * the second swaps its m_MyKey value with the selected one and redraws both texts. The values are
 * then joined into one string, so {3, 1, 2} becomes "312". LockOpen runs if that string equals any
 * entry of m_Keys, so several orders can be accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSwapBase : LockBase
{
    public Text[] m_Texts;
    public string[] m_Keys;
    public int[] m_MyKey;
    /// <summary>
    /// A value of -1 means no trigger is selected yet.
    /// </summary>
    public int m_NowSelect = -1;

    protected override void OpenInit()
    {
        base.OpenInit();
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].InVisiable();
        }
    }
    public override void LockOpen()
    {
        base.LockOpen();
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].Hide();
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        if (m_NowSelect == -1)
        {
            m_NowSelect = index;
            m_Triggers[index].color = Color.grey;
        }
        else
        {
            // Clicking the selected trigger a second time swaps it with itself, which only clears
            // the selection.
            int key = m_MyKey[m_NowSelect];
            m_MyKey[m_NowSelect] = m_MyKey[index];
            m_MyKey[index] = key;
            m_Texts[m_NowSelect].text = m_MyKey[m_NowSelect].ToString();
            m_Texts[index].text = m_MyKey[index].ToString();
            // Only the first trigger is reset to white, because the second one was never greyed.
            m_Triggers[m_NowSelect].color = Color.white;
            m_NowSelect = -1;
            string myKey = string.Empty;
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                myKey += m_MyKey[i];
            }
            for (int i = 0; i < m_Keys.Length; i++)
            {
                if (m_Keys[i] == myKey)
                {
                    LockOpen();
                    return;
                }
            }
        }
    }
}
