/*
 * The in-mission HUD. It shows the mission name, an optional skip button, and buttons for help,
 * settings, and closing panels or pops. Each frame it checks for a mouse press; when the press
 * hits no UI graphic, it replays a rotate-shrink-fade effect at the press point. That effect is
 * one tween sequence built once in Init and reused. The skip button stores a cost and a callback,
 * and hands both to Window_CW.ShowSkipConfirm when clicked.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
    public Image m_SkipImage;
    public Text m_MissionNameText;
    public Text m_SkipText;
    public RectTransform m_ClickEffectTrans;

    /// <summary>
    /// Kept alive with SetAutoKill(false) so ShowClickEffect can replay it with Restart.
    /// </summary>
    private Sequence m_ClickTweener;
    private string m_MissionNameID;
    private System.Action m_SkipCallBack;
    private int m_SkipNum;

    public override void Init(WindowName name)
    {
        base.Init(name);


        // Spins the effect a full turn linearly over 0.5s. From 0.1s it also scales to zero and
        // fades out over 0.4s, so all three tweens end together at 0.5s.
        m_ClickTweener = DOTween.Sequence()
         .Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear))
          .Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f))
          .Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f))
          .SetAutoKill(false);

        // Jumping to the end leaves the effect shrunk and transparent, so it stays hidden until
        // the first click.
        m_ClickTweener.Complete();//先用一次
        m_SkipText.SetText(TextID.BtnSkip);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }

    public void ShowClickEffect()
    {
        //检测是否点中按钮
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
        // Any hit from the UI raycaster means the press landed on a graphic such as a button, so
        // no effect is shown.
        if (results.Count > 0)
        {
            return;
        }

        // Converts the press position to world space with the main camera to place the effect
        // there.
        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickTweener.Restart();
    }

    public void RefreshName(MissionBase Mission)
    {
        // The text key is the mission enum value plus 150; for example, value 2 gives key "152".
        // Window_Start uses the same offset.
        m_MissionNameID = ((int)Mission.m_MissionName + 150).ToString();
        m_MissionNameText.text = LanguageManager.Instance.GetText(m_MissionNameID);
    }

    public void RefreshLanguageText()
    {
        // Reuses the key stored by RefreshName, so RefreshName must have run first.
        m_MissionNameText.text = LanguageManager.Instance.GetText(m_MissionNameID);
        m_SkipText.SetText(TextID.BtnSkip);
    }

    public void ShowSkipBtn(int SkipNum, System.Action SkipCallBack)
    {
        m_SkipImage.enabled = m_SkipText.enabled = true;
        // A non-null callback is what lets Btn_Skip open the confirmation dialog.
        m_SkipCallBack = SkipCallBack;
        m_SkipNum = SkipNum;
    }

    public void HideSkipBtn()
    {
        m_SkipImage.enabled = m_SkipText.enabled = false;
        // With the callback cleared, Btn_Skip only plays the sound.
        m_SkipCallBack = null;
    }

    //点击事件
    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }

    //点击事件
    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_SkipCallBack != null)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(m_SkipNum, m_SkipCallBack);
        }
    }

    //点击事件
    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Opens the settings window with its horizontal group shown; Window_Start opens the same
        // window with that group hidden.
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
    }

    //点击事件
    public void Btn_PanelClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }
    //点击事件
    public void Btn_PopClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }
}
