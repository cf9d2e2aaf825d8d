/*
 * Drawer lock that moves m_OpenTrans to y = -135: at once when it starts open, and with a 0.5 s
 * tween when unlocked.
 */
using UnityEngine;
using DG.Tweening;

public class Pop1DrawLock : LockSpriteBase
{
    public RectTransform m_OpenTrans;

    protected override void OpenInit()
    {
        base.OpenInit();
        m_OpenTrans.anchoredPosition = new Vector2(0, -135);
    }
    public override void LockOpen()
    {
        base.LockOpen();
        m_OpenTrans.DOAnchorPosY(-135, 0.5f);
    }
}
