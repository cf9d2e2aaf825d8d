/*
 * Base for draggable UI tiles. Init caches the RectTransform, its parent and the canvas camera.
 * OnBeginDrag records the gap between the pointer and the tile. OnDrag then places the tile at the
 * pointer plus that gap, clamped on each axis between m_Min and m_Max. Subclasses override Init
 * and the drag callbacks and call base to keep this behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragBase : MonoBehaviour,IDragHandler,IBeginDragHandler,IEndDragHandler
{
    public RectTransform m_trans { get;protected set; }
    public RectTransform m_parent { get; protected set; }
    protected Camera m_camera;

    protected Vector2 m_NowPos;
    protected Vector2 m_Offset;



    public Vector2 m_Max = new Vector2(9999, 9999);
    public Vector2 m_Min = new Vector2(-9999, -9999);

    private bool m_Init = false;

    private void Awake()
    {
        // Skips Init when it has already run, so an earlier explicit Init call is not repeated.
        if (m_Init) return;
        Init();
    }

    public virtual void Init()
    {
        m_trans = transform as RectTransform;
        m_parent = m_trans.parent.transform as RectTransform;
        m_camera = UIRoot.Instance.m_Canvas.worldCamera;
        m_Init = true;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out m_Offset);

        // The offset is anchoredPosition minus the pointer point, so adding it back in OnDrag
        // keeps the tile from jumping. A pointer at (10,0) on a tile at (30,0) gives (20,0).
        m_Offset = m_trans.anchoredPosition - m_Offset;
    }


    public virtual void OnDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out m_NowPos);

        m_NowPos += m_Offset;

        m_NowPos.x = Mathf.Clamp(m_NowPos.x,m_Min.x,m_Max.x);
        m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);

        m_trans.anchoredPosition = m_NowPos;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {

    }
}
