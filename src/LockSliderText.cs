/*
 * Implements a rolling-digit lock: trigger i cycles a count through 0..m_MaxKey-1 and slides
 * m_ContentTrans[i] vertically to count × m_ItemSpace. When all counts match m_Key, LockOpen is
 * attached to the completion of the last tween, so the lock opens only after the final slide ends.
 */
using DG.Tweening;
using UnityEngine;

public class LockSliderText : LockBase
{
    public RectTransform[] m_ContentTrans;
    public int m_MaxKey = 10;
    public int[] m_Key;
    public float m_ItemSpace;
    private int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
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
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
        // For example, with m_ItemSpace 40, count 3 slides to y 120; wrapping from 9 to 0 with the
        // default m_MaxKey slides back to y 0.
        var tween = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);

        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        tween.OnComplete(LockOpen);
    }
}
