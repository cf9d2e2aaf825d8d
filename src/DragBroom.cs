/*
 * Lets the player drag this image; once it comes within 50 units of the knife, the knife snaps to
 * it and follows it, and releasing it low enough while carrying the knife hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DragBroom : DragBase
{
    public RectTransform m_KnifeTrans;
    bool m_GetKnife;
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // Pickup is one-way. With the knife at (0,0) and the broom at (30,40), the distance is
        // exactly 50, which does not count; the next step closer sets the flag, and it stays set.
        if (!m_GetKnife && Vector2.Distance(m_KnifeTrans.anchoredPosition, m_trans.anchoredPosition) < 50)
        {
            m_GetKnife = true;
        }
        if (m_GetKnife)
        {
            m_KnifeTrans.anchoredPosition = m_trans.anchoredPosition;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Hides only when both conditions hold. base.OnEndDrag is not called here.
        if (m_trans.anchoredPosition.y < -10 && m_GetKnife)
        {
            GetComponent<Image>().Hide();
        }
    }
}
