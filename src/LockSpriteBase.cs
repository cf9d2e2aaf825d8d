/*
 * Implements a picture-cycling lock: each trigger click steps that trigger's index through
 * m_Sprites, wrapping at the array length, and shows the matching sprite. LockOpen runs when every
 * index equals m_Key, and OpenInit shows the key sprites directly.
 */
using UnityEngine;

public class LockSpriteBase : LockBase
{
    public Sprite[] m_Sprites;
    public int[] m_Key;

    private int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        m_MyKey[index] = (m_MyKey[index] + 1) % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }
}
