/*
 * Three popups each run one spider animation as a reusable DOTween sequence. The first click
 * builds the sequence, and DOTween's default autoplay starts it. SetAutoKill(false) keeps it alive
 * after it finishes, so later clicks replay it with Restart; clicks are ignored while it is still
 * playing. In each path, zero-duration DORotate steps turn the spider instantly between linear
 * moves, because Append runs the steps one after another.
 */
using DG.Tweening;
using UnityEngine;

public class Pop5Spider1 : PopBase
{
    public RectTransform m_SpiderTrans;
    public RectTransform m_RotateTrans;

    Sequence m_Sequence;
    public void Btn_SpiderClick()
    {
        if (m_Sequence == null)
        {
            // Walks a square through x = -100, y = 100, x = 100 and y = -100, then back to x = 0,
            // rotating to 0, -90, -180 and 90 at the corners. After a 1-second pause,
            // m_RotateTrans turns a full circle in 2 seconds. FastBeyond360 is what makes the -360
            // target a visible full turn rather than no rotation.
            m_Sequence = DOTween.Sequence()
            .Append(m_SpiderTrans.DOAnchorPosX(-100, 0.25F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(Vector3.zero, 0))
            .Append(m_SpiderTrans.DOAnchorPosY(100, 0.5F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -90), 0))
            .Append(m_SpiderTrans.DOAnchorPosX(100, 0.5F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -180), 0))
            .Append(m_SpiderTrans.DOAnchorPosY(-100, 0.5F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 90), 0))
            .Append(m_SpiderTrans.DOAnchorPosX(0, 0.25F).SetEase(Ease.Linear))
            .AppendInterval(1)
            .Append(m_RotateTrans.DORotate(new Vector3(0, 0, -360), 2, 
                RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .SetAutoKill(false);
        }
        else
        {
            if (!m_Sequence.IsPlaying())
            {
                m_Sequence.Restart();
            }
        }
    }
}

public class Pop5Spider2 : PopBase
{
    public RectTransform m_SpiderTrans;
    public RectTransform m_RotateTrans;

    Sequence m_Sequence;
    public void Btn_SpiderClick()
    {
        if (m_Sequence == null)
        {
            // Uses the reverse order. The 2-second spin of m_RotateTrans comes first; after 1
            // second the spider follows a triangle through x = -100, (0, 100) and (100, -100),
            // then returns to x = 0.
            m_Sequence = DOTween.Sequence()
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 90), 0))
            .Append(m_RotateTrans.DORotate(new Vector3(0, 0, -360), 2, 
                RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .AppendInterval(1)
            .Append(m_SpiderTrans.DOAnchorPosX(-100, 0.25F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -30), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(0, 100), 0.75F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -150), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(100, -100), 0.75F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 90), 0))
            .Append(m_SpiderTrans.DOAnchorPosX(0, 0.25F).SetEase(Ease.Linear))
            .SetAutoKill(false);
        }
        else
        {
            if (!m_Sequence.IsPlaying())
            {
                m_Sequence.Restart();
            }
        }
    }
}

public class Pop5Spider3 : PopBase
{
    public RectTransform m_SpiderTrans;

    Sequence m_Sequence;
    public void Btn_SpiderClick()
    {
        if (m_Sequence == null)
        {
            // Climbs to y = 100, turns 180 degrees and drops to y = -100. After 1 second it traces
            // a diamond via (-100, 0), (0, 100), (100, 0) and (0, -100); this popup has no
            // rotating part.
            m_Sequence = DOTween.Sequence()
            .Append(m_SpiderTrans.DORotate(Vector3.zero, 0))
            .Append(m_SpiderTrans.DOAnchorPosY(100, 0.5F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 180), 0))
            .Append(m_SpiderTrans.DOAnchorPosY(-100, 0.5F).SetEase(Ease.Linear))
            .AppendInterval(1)
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 30), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(-100, 0), 0.25F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -30), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(0, 100), 0.25F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, -150), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(100, 0), 0.25F).SetEase(Ease.Linear))
            .Append(m_SpiderTrans.DORotate(new Vector3(0, 0, 150), 0))
            .Append(m_SpiderTrans.DOAnchorPos(new Vector2(0, -100), 0.25F).SetEase(Ease.Linear))
            .SetAutoKill(false);
        }
        else
        {
            if (!m_Sequence.IsPlaying())
            {
                m_Sequence.Restart();
            }
        }
    }
}
