/*
 * Builds four looping, paused DOTween sequences for the transforms in m_InserctTrans. Open plays
 * them all while the pop is shown, and Close pauses them. SetAutoKill(false) keeps each sequence
 * alive after it pauses or completes a loop, so later opens can resume it. m_InserctTrans needs at
 * least four entries, since indices 0–3 are used directly.
 */
using UnityEngine;
using DG.Tweening;

public class Pop1InserctWall : PopBase
{
    public RectTransform[] m_InserctTrans;
    Sequence[] m_InserctTweeners;
    public override void Init(params string[] paramters)
    {
        m_InserctTweeners = new Sequence[m_InserctTrans.Length];
        // Spins the parent of entry 0 a full -360° about z in 4 s at constant speed, restarting
        // forever.
        m_InserctTweeners[0] = DOTween.Sequence().Insert(0, m_InserctTrans[0].parent.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Restart).SetAutoKill(false).Pause();
        // Entry 1 has four 1 s legs: to x 50, then y 150, x 250 and y 50. A 0.1 s relative -90°
        // turn starts each of the last three legs, so one loop lasts 4 s.
        m_InserctTweeners[1] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[1].DOAnchorPosX(50, 1))
            .Insert(1, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[1].DOAnchorPosY(150, 1))
            .Insert(2, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[1].DOAnchorPosX(250, 1))
            .Insert(3, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(3, m_InserctTrans[1].DOAnchorPosY(50, 1))
            .SetLoops(-1, LoopType.Restart).SetAutoKill(false).Pause();
        // Entry 2 has three linear 1 s legs with relative -120° turns between them, giving a 3 s
        // loop.
        m_InserctTweeners[2] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[2].DOAnchorPosX(-250, 1).SetEase(Ease.Linear))
            .Insert(1, m_InserctTrans[2].DORotate(new Vector3(0, 0, -120), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[2].DOAnchorPos(new Vector2(-150, -50), 1).SetEase(Ease.Linear))
            .Insert(2, m_InserctTrans[2].DORotate(new Vector3(0, 0, -120), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[2].DOAnchorPos(new Vector2(-50, -150), 1).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart).SetAutoKill(false).Pause();
        // Entry 3 has four linear 1 s legs with relative -90° turns before the last three, giving
        // a 4 s loop.
        m_InserctTweeners[3] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[3].DOAnchorPos(new Vector2(150, -150), 1).SetEase(Ease.Linear))
            .Insert(1, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[3].DOAnchorPos(new Vector2(50, -100), 1).SetEase(Ease.Linear))
            .Insert(2, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[3].DOAnchorPos(new Vector2(150, -50), 1).SetEase(Ease.Linear))
            .Insert(3, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(3, m_InserctTrans[3].DOAnchorPos(new Vector2(250, -100), 1).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart).SetAutoKill(false).Pause();

    }
    public override void Open()
    {
        base.Open();
        for (int i = 0; i < m_InserctTweeners.Length; i++)
        {
            // PlayForward resumes each sequence from where Close paused it.
            m_InserctTweeners[i].PlayForward();
        }
    }

    public override void Close()
    {
        base.Close();
        for (int i = 0; i < m_InserctTweeners.Length; i++)
        {
            m_InserctTweeners[i].Pause();
        }
    }
}
