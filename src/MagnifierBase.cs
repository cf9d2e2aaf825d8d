/*
 * Magnifier lens. Dragging moves a mask to the lens position and slides a large picture the
 * opposite way, scaled by m_PixelRate, so the mask shows the matching enlarged area. Init sets the
 * drag bounds so the picture edge never passes the mask edge.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class MagnifierBase : DragBase
{
    public RectTransform m_MaskTrans;
    public RectTransform m_BigPicTrans;
    public Vector2 m_PixelRate;

    protected Vector2 m_MagnifierRegionPos;

    public override void Init()
    {
        base.Init();
        m_MagnifierRegionPos = m_trans.anchoredPosition;

        // Example: a picture 800 wide, a mask 200 wide and a rate of 2 give an offset of 300, so
        // the lens may move 150 to either side of its start.
        Vector2 Offset = (m_BigPicTrans.sizeDelta - m_MaskTrans.sizeDelta) * 0.5f;
        m_Max.x = m_MagnifierRegionPos.x + Offset.x / m_PixelRate.x;
        m_Max.y = m_MagnifierRegionPos.y + Offset.y / m_PixelRate.y;
        
        m_Min.x = m_MagnifierRegionPos.x - Offset.x / m_PixelRate.x;
        m_Min.y = m_MagnifierRegionPos.y - Offset.y / m_PixelRate.y;


    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        m_MaskTrans.anchoredPosition = m_trans.anchoredPosition;

        Vector2 NowPos = new Vector2((m_MagnifierRegionPos.x - m_trans.anchoredPosition.x) * m_PixelRate.x,
                                    (m_MagnifierRegionPos.y - m_trans.anchoredPosition.y) * m_PixelRate.y);

        m_BigPicTrans.anchoredPosition =  NowPos;
    }
}
