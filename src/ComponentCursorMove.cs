/*
 * Moves a UI element 15 units toward m_Direction and back, forever, pausing while disabled and
 * resuming when enabled.
 */
using UnityEngine;
using DG.Tweening;

public class ComponentCursorMove : MonoBehaviour
{
    public CursorDirection m_Direction;
    RectTransform m_Trans;

    void Awake()
    {
        m_Trans = GetComponent<RectTransform>();

        Vector2 pos = m_Trans.anchoredPosition;

        switch (m_Direction)
        {
            case CursorDirection.Down:
                pos.y -= 15;
                break;
            case CursorDirection.Up:
                pos.y += 15;
                break;
            case CursorDirection.Left:
                pos.x -= 15;
                break;
            case CursorDirection.Right:
                pos.x += 15;
                break;
        }

        // Auto-kill is off so the looping tween survives pauses; for example, Up from (0,0) swings
        // between (0,0) and (0,15) every 0.5 seconds.
        m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
    }

    private void OnEnable()
    {
        m_Trans.DOPlayForward();
    }
    private void OnDisable()
    {
        m_Trans.DOPause();
    }
}
