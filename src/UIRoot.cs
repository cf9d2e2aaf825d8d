/*
 * Drives the shared UI overlays with DOTween: a full-screen loading and black cover, a spinning
 * loading sign, floating and top notice text, and the scaling popup layer. Init must run first,
 * since it sets the static Instance, fits the CanvasScaler to the screen aspect and builds the
 * tweens with auto-kill off so they can be replayed. The loading cover image also serves as the
 * black fade for MissionManager's panel transitions, so loading and fade calls change the same
 * colour and input blocking.
 */
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }
    public Image m_LoadingBg;
    public Image m_LoadingSign;
    public Image m_FloatingBg;
    public Image m_TopMaskBg;
    public Text m_FloatingText;
    public Text m_TopText;
    public RectTransform m_MissionPanel;
    public RectTransform[] m_WindowPanels;
    public Canvas m_Canvas { get; private set; }
    public GraphicRaycaster m_GraphicRaycast;

    public Image m_PopCloseMask;
    public Image m_PopFg;
    public RectTransform m_PopPanel;
    public RectTransform m_PopScaleTrans;
    private RectTransform m_PopFgTrans;
    private RectMask2D m_PopCutOutMask;
    

    private RectTransform m_FloatingTrans;

    private Tweener m_LoadingSignTweener;
    private Tweener m_CloseLoadingTweener;
    private Tweener m_CloseBlackTweener;
    private Tweener m_PopScaleTweener;
    private Sequence m_FloatingTweener;

    /// <summary>
    /// Set in Init and used to size the loading cover and the popup close mask.
    /// </summary>
    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;
    public void Init()
    {
        Instance = this;
        m_Canvas = GetComponent<Canvas>();
        m_FloatingTrans = m_FloatingBg.rectTransform;
        m_PopFgTrans = m_PopFg.rectTransform;
        m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();
        CanvasScaler cs = GetComponent<CanvasScaler>();
        float standardRatio = cs.referenceResolution.x / cs.referenceResolution.y;
        float ratio = (float)Screen.width / Screen.height;
        Debug.Log("屏幕宽度:" + Screen.width);
        Debug.Log("屏幕高度:" + Screen.height);
        Debug.Log("屏幕宽高比:" + ratio);
        // When the screen is at least as wide as the reference aspect, the else branch scales by
        // width relative to 1136 at a height of 640. For example, a 1280x640 screen gives
        // heightScale 1, scale about 1.127 and a full-screen size of about 1280x721.
        if (standardRatio > ratio)
        {
            cs.matchWidthOrHeight = 0;					//手机屏幕的宽比基础屏幕宽小，基于宽度缩放
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = cs.referenceResolution;
        }
        else
        {
            cs.matchWidthOrHeight = 1;					//手机屏幕的宽比基础屏幕宽大，基于高度缩放
            float heightScale = (float)Screen.height / 640f;
            float scale = (float)Screen.width / (1136f * heightScale);
            m_FullScreenScale = new Vector3(scale, scale, 1);
            m_FullScreenSize = new Vector2(1136 * scale, 640f * scale);
        }

        // The sign turns a full circle over 2 seconds and is visible only while its tween plays,
        // since OnPlay and OnPause toggle the image.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).
           SetEase(Ease.Linear).OnPlay(() => { m_LoadingSign.enabled = true; }).
               OnPause(() => { m_LoadingSign.enabled = false; }).SetAutoKill(false).Pause();
        m_FloatingTweener = DOTween.Sequence().Append(m_FloatingTrans.DOLocalMoveY(200, 3)).Insert(0, m_FloatingBg.DOFade(0, 3)).
            Insert(0, m_FloatingText.DOFade(0, 3)).SetAutoKill(false).Pause();
        m_CloseLoadingTweener = m_LoadingBg.DOFade(0, 2).SetAutoKill(false).Pause();
        // The black tween fades the cover to clear over 1 second and is completed at once so it
        // rests at its end state. ShowBlack plays it backwards to bring in black, and HideBlack
        // plays it forwards to fade the black out.
        m_CloseBlackTweener = m_LoadingBg.DOFade(0, 1).SetAutoKill(false);
        m_CloseBlackTweener.Complete();
        m_LoadingBg.enabled = true;
        m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();

        Vector2 size = m_FullScreenSize;
        m_LoadingBg.rectTransform.sizeDelta = size;
        m_PopCloseMask.rectTransform.sizeDelta = size;
    }

    public void ShowFloatingText(TextID textId, bool restart = true)
    {
        m_FloatingText.SetText(textId);
        // The background is sized to the text's preferred size plus a 50-unit margin on each axis
        // before the rise-and-fade replays.
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
        if (restart)
            m_FloatingTweener.Restart(true, -1);
    }
    public void ShowFloatingText(string text, bool restart = true)
    {
        m_FloatingText.text = text;
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
        if (restart)
            m_FloatingTweener.Restart(true, -1);
    }
    public void ShowTop(string ID)
    {
        m_TopText.text = LanguageManager.Instance.GetText(ID);
        m_TopMaskBg.enabled = m_TopText.enabled = true;
        // The top text hides after 3 seconds through the coroutine registered under the key
        // FloatingText.
        CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
    }
    IEnumerator DelayHideText()
    {
        yield return new WaitForSeconds(3);
        m_TopText.enabled = m_TopMaskBg.enabled = false;
    }

    public void ShowTransLoading()
    {
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart(true, -1);
    }
    public void ShowLoading(bool ShowLoadIcon = true)
    {
        m_LoadingBg.color = Color.black;
        m_LoadingBg.raycastTarget = true;
        if (ShowLoadIcon)
            m_LoadingSignTweener.Restart(true, -1);
    }
    public void CloseLoading(bool Fade=false)
    {
        // With Fade the cover clears through the 2-second close tween; otherwise it turns clear at
        // once. Input is unblocked immediately either way.
        m_LoadingSignTweener.Pause();
        m_LoadingBg.raycastTarget = false;
        if (Fade)
        {
            m_CloseLoadingTweener.Restart();
        }
        else
        {
            m_LoadingBg.color = Color.clear;
        }
    }

    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.color = Color.clear;
        // Completing any running CloseLoading fade here leaves only the black tween driving the
        // cover colour.
        m_CloseLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = true;
        if (RightNow)
        {
            m_LoadingBg.color = Color.black;
            if (FinishCallBack != null)
            {
                FinishCallBack();
            }
        }
        else
        {
            // OnRewind replaces the previously set callback, so only the latest FinishCallBack
            // runs when the backwards fade reaches black.
            m_CloseBlackTweener.OnRewind(FinishCallBack);
            m_CloseBlackTweener.PlayBackwards();
        }
    }
    public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_CloseLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = false;
        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
            if (FinishCallBack != null)
            {
                FinishCallBack();
            }
        }
        else
        {
            m_CloseBlackTweener.OnComplete(FinishCallBack);
            m_CloseBlackTweener.PlayForward();
        }
    }

    public void ShowPops(bool MaskEnable, Vector2 Size)
    {
        //UI前景添加
        if (!m_PopCloseMask.enabled)
            m_PopScaleTweener.Restart(true, -1);
        m_PopCloseMask.enabled = true;
        m_PopFg.enabled = m_PopCutOutMask.enabled = MaskEnable;
        if (MaskEnable)
        {
            m_PopPanel.sizeDelta = Size;
            m_PopFgTrans.sizeDelta = Size + (new Vector2(95f,99f));//(add fg_pop.size)-(popPanel.size) size=>{95,99}      
        }

    }
    public void HidePops()
    {
        m_PopCloseMask.enabled = false;
        // Rewinding returns the scale to the tween's start, ready for the next ShowPops.
        m_PopScaleTweener.Rewind(true);
    }
    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }
}
