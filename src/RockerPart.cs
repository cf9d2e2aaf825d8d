/*
 * Slider tile on a grid of m_RowCount by m_ColCount cells spaced m_OffsetDis apart. A drag is
 * locked to one axis once it passes 15% of a cell and is bounded to the neighbouring cells. On
 * release the tile either springs back or snaps one cell further and reports its new index to
 * m_Lock. m_RegionPos is the resting position and m_NowRowIndex and m_NowColIndex are the cell;
 * CalculateMinMax turns these into DragBase's clamp bounds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class RockerPart : DragBase
{
    
    public int m_RowCount = 3;
    public int m_ColCount = 3;
    public int m_OffsetDis = 100;
    public int m_NowRowIndex = 1;
    public int m_NowColIndex = 1;
    private float m_MinMoveDis ;
    private float m_MoveSpeed ;

    private int m_DefaultRowIndex;
    private int m_DefaultColIndex;

    protected Vector2 m_DefaultPos;
    private Vector2 m_RegionPos;

    public LockRockerBase m_Lock;
    internal Image m_Trigger;
    public override void Init()
    {
        base.Init();
        // With m_OffsetDis at 100, the snap speed is 200 per second and the lock-in distance is
        // 15.
        m_MoveSpeed = m_OffsetDis * 2;
        m_MinMoveDis = m_OffsetDis * 0.15f;
        m_RegionPos = m_DefaultPos = m_trans.anchoredPosition;
        m_DefaultRowIndex = m_NowRowIndex;
        m_DefaultColIndex = m_NowColIndex;
        m_Trigger = GetComponent<Image>();
        CalculateMinMax();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        m_RegionPos = m_trans.anchoredPosition;
        // Input on the tile stays off until the return or snap tween finishes.
        m_Trigger.raycastTarget = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        Vector2 Offset = m_NowPos - m_RegionPos;
        float x = Mathf.Abs(Offset.x);
        float y = Mathf.Abs(Offset.y);
        // Below the threshold both axes move freely; beyond it, the smaller axis is pinned to the
        // rest position.
        if (x > m_MinMoveDis || y > m_MinMoveDis)
        {
            if (x > y)
            {
                m_NowPos.y = m_RegionPos.y;
            }
            else
            {
                m_NowPos.x = m_RegionPos.x;
            }
        }
        m_trans.anchoredPosition = m_NowPos;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        Vector2 Offset = m_NowPos - m_RegionPos;
        float x = Mathf.Abs(Offset.x);
        float y = Mathf.Abs(Offset.y);
        if (x > y)
        {
            if (x < m_MinMoveDis)
            {
                m_trans.DOAnchorPos(m_RegionPos, x / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
            }
            else
            {
                if (Offset.x > 0)
                {
                    m_NowColIndex++;
                    m_RegionPos.x += m_OffsetDis;
                }
                else
                {
                    m_NowColIndex--;
                    m_RegionPos.x -= m_OffsetDis;
                }
                // The duration covers only the remaining distance: dragging 40 of 100 leaves 60,
                // which at a speed of 200 takes 0.3 seconds.
                Tweener tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - x) / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
                CalculateMinMax();
                // The index is the column plus the row times m_ColCount. On the default 3 by 3
                // grid, row 2 and column 1 give 1 + 2 * 3 = 7.
                int NowIndex = m_NowColIndex + m_NowRowIndex * m_ColCount;
                m_Lock.AddMyKey(NowIndex, tweener);
            }

          
        }
        else
        {
            if (y < m_MinMoveDis)
            {
                m_trans.DOAnchorPos(m_RegionPos, y / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
            }
            else
            {
                // Positive y is up on screen, so dragging up lowers the row index.
                if (Offset.y > 0)
                {
                    m_NowRowIndex--;
                    m_RegionPos.y += m_OffsetDis;
                }
                else
                {
                    m_NowRowIndex++;
                    m_RegionPos.y -= m_OffsetDis;

                }
                Tweener tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - y) / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
                CalculateMinMax();
                int NowIndex = m_NowColIndex + m_NowRowIndex * m_ColCount;
                m_Lock.AddMyKey(NowIndex, tweener);
            }
        }
        
       
    }


    /// <summary>
    /// Restores the starting cell and position at once, without a tween, with that cell's clamp
    /// bounds.
    /// </summary>
    public void ResetRocker()
    {
        m_Trigger.raycastTarget = true;
        m_NowColIndex = m_DefaultColIndex;
        m_NowRowIndex = m_DefaultRowIndex;
        m_RegionPos = m_trans.anchoredPosition = m_DefaultPos;
        CalculateMinMax();

        
    }

    private void CalculateMinMax()
    {
        // The bounds start at the rest position and open by one cell toward each neighbour that
        // exists. At column 0 of 3, x may move only from the rest position to the rest position
        // plus 100.
        m_Max = m_Min = m_RegionPos;
        
        if(m_NowColIndex < m_ColCount - 1)
        {
            m_Max.x += m_OffsetDis;
        }
        if(m_NowColIndex > 0)
        {
            m_Min.x -= m_OffsetDis;
        }
            if(m_NowRowIndex < m_RowCount - 1)
        {
            m_Min.y -= m_OffsetDis;
        }
        // Max y pairs with a row above 0 because moving up means both a larger y and a lower row.
        if(m_NowRowIndex > 0)
        {
            m_Max.y += m_OffsetDis;
        }
        
    }
}
