/*
 * Operation that slides RectTransforms to target anchored positions, optionally gated on a
 * selected bag item. With m_CanRewind, one paused sequence plays forward and backward, so clicks
 * toggle between start and target. Without it, the move runs once and later clicks do nothing.
 * Progress is kept in m_Value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// One tween: m_Delay is its start time inside the sequence, and m_Time is its duration in seconds.
/// </summary>
[System.Serializable]
public class MoveInfo
{
    public RectTransform m_Trans;
    public Vector2 m_TargetPos;
    public float m_Time = 1;
    public float m_Delay;
}


public class MoveItem : OperationBase, IPointerClickHandler
{
    public MoveInfo[] m_MoveInfos;

    public bool m_CanRewind;

    /// <summary>
    /// Created only when m_CanRewind is set; it stays null otherwise.
    /// </summary>
    Sequence m_Tweener;

    public override void Init()
    {
        if (m_CanRewind)
        {
            // Kept alive and paused so it can be replayed in both directions any number of times.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();

            for (int i=0; i< m_MoveInfos.Length; i++)
            {
                m_Tweener.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
            }

            // Complete jumps to the end, so a saved moved state appears without animation.
            if (m_Value == 1)
                m_Tweener.Complete();
        }
        else if (m_Value == 1)
        {
            // Non-rewindable moves need no tween on load; the targets are snapped into place.
            for (int i = 0; i < m_MoveInfos.Length; i++)
            {
                m_MoveInfos[i].m_Trans.anchoredPosition = m_MoveInfos[i].m_TargetPos;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        if(!string.IsNullOrEmpty(m_NeedItemName))
        {
            if(bag.IsSelect(m_NeedItemName))
            {
                // The item is used up only when the click will change something: every time if
                // rewindable, and only on the first move otherwise.
                if(m_ItemDestroy && (m_CanRewind || m_Value == 0))
                    bag.UseItem(m_ItemDestroy);
            }
            else
            {
                if (!string.IsNullOrEmpty(m_FloatingTextId))
                    UIRoot.Instance.ShowTop(m_FloatingTextId);

                return;
            }
        }
            

        if (m_Value == 1)
        {
            if (!m_CanRewind)
                return;

            // Plays the sequence back to the start positions.
            m_Tweener.PlayBackwards();

            m_Value = 0;
        }
        else
        {
            if (m_CanRewind)
            {
                m_Tweener.PlayForward();
            }
            else
            {
                // A fresh one-shot sequence; with delays 0 and 0.5 and times of 1, the moves end
                // at 1 and 1.5 seconds.
                Sequence tweener = DOTween.Sequence();

                for (int i = 0; i < m_MoveInfos.Length; i++)
                {
                    tweener.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
                }
            }

            m_Value = 1;
        }
    }
}
