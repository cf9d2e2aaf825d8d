/*
 * Implements a lock of sliders: trigger i moves m_MoveTrans[i] in steps of m_Distance from its
 * starting position. Each click advances that slider's step count through 0..m_MaxKey-1, wrapping
 * to 0, and tweens it to its start position plus step × m_Distance. LockOpen runs when every count
 * equals m_Key. CloseInit records the start positions, and OpenInit offsets each slider straight
 * to its solved step.
 */
using DG.Tweening;
using UnityEngine;

public class LockMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;
    public int m_MaxKey;
    public int[] m_Key;
    public Vector2 m_Distance;

    private Vector2[] m_RegionPos;
    private int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
            Vector2 offset = new Vector2(m_Key[i] * m_Distance.x, m_Key[i] * m_Distance.y);

            m_MoveTrans[i].anchoredPosition += offset;
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        m_RegionPos = new Vector2[m_Triggers.Length];
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Every offset is measured from these starting positions. For example, step 2 with
            // m_Distance (0, 30) targets start + (0, 60).
            m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        // Wraps around: with m_MaxKey 4, step 3 becomes 0 and the slider tweens back to its start.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
        Vector2 offset = new Vector2(m_MyKey[index] * m_Distance.x, m_MyKey[index] * m_Distance.y);

        m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + offset, 0.1f);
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
