/*
 * Implements a memory lock. Inserting the coin item draws eight random symbols and blinks them
 * until they are hidden; then the eight buttons let the player enter them again in order. Each
 * press fills the next slot. After the eighth press, any mismatch disables the buttons and flashes
 * the texts red, so another coin is needed, while a full match calls LockOpen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop4GameBox : LockBase
{
    public Image m_CoinTrigger;
    public Text[] m_Texts;

    int m_NowIndex;
    /// <summary>
    /// Button index i shows symbol m_Keys[i]; m_Values and m_MyKey hold these indices, not the
    /// symbols.
    /// </summary>
    private string[] m_Keys = new string[] { "↑", "→", "↓", "←", "Y", "B", "A", "X" };
    private int[] m_Values = new int[8];
    private int[] m_MyKey = new int[8];

    public void Btn_SetCoin()
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("M4Coin"))
        {
            window.UseItem(true);
            RandomValues();
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        m_MyKey[m_NowIndex] = index;
        m_Texts[m_NowIndex].text = m_Keys[index];
        m_Texts[m_NowIndex].color = Color.white;
        // On the eighth press (m_NowIndex 7) the whole entry is compared. The early return on a
        // mismatch skips the increment, and RandomValues later resets the index to 0.
        if (m_NowIndex + 1 >= m_Values.Length)
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Values[i])
                {
                    for (int j = 0; j < m_Triggers.Length; j++)
                    {
                        m_Triggers[j].raycastTarget = false;
                    }
                    for (int e = 0; e < m_Texts.Length; e++)
                    {
                        m_Texts[e].color = Color.clear;
                        m_Texts[e].DOColor(Color.red, 0.1F).SetLoops(4, LoopType.Yoyo);
                    }
                    return;
                }
            }
            LockOpen();
        }
        m_NowIndex++;
    }

    void RandomValues()
    {
        for (int j = 0; j < m_Triggers.Length; j++)
        {
            m_Triggers[j].raycastTarget = false;
        }
        for (int i = 0; i < m_Values.Length; i++)
        {
            // The int overload of Random.Range excludes 8, so each value is 0..7, and repeats are
            // allowed.
            m_Values[i] = Random.Range(0, 8);
            m_Texts[i].text = m_Keys[m_Values[i]];

        }
        m_NowIndex = 0;
        // Seven half-second yoyo loops (3.5 seconds) end on a forward pass at alpha 0, so the
        // symbols are hidden when input opens. Only text 0 gets the callback, so the buttons are
        // enabled once.
        for (int i = 1; i < m_Texts.Length; i++)
        {
            m_Texts[i].color = Color.black;
            m_Texts[i].DOFade(0, 0.5F).SetEase(Ease.Linear).SetLoops(7, LoopType.Yoyo);
        }
        m_Texts[0].color = Color.black;
        m_Texts[0].DOFade(0, 0.5F).SetEase(Ease.Linear).SetLoops(7, LoopType.Yoyo).OnComplete(() =>
        {
            for (int j = 0; j < m_Triggers.Length; j++)
            {
                m_Triggers[j].raycastTarget = true;
            }
        });
    }

}
