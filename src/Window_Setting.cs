/*
 * The settings dialog. It cycles through the languages, toggles sound with a sliding switch
 * animation, and opens the like page, more games, the store, or the home screen. RefreshLanguage
 * only rewrites texts when the language has changed since its last run, and it also pushes the
 * change to the start window and the common HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Window_Setting : WindowBase
{
    public Image m_SoundTrigger;
    public Text m_TitleText;
    public Text m_LanguageTitleText;
    public Text m_LanguageText;
    public Text m_SoundTitleText;
    public Text m_SoundText;
    public RectTransform m_MaskTrans;
    public RectTransform m_LanguageBgTrans;
    public RectTransform m_SoundBtnTrans;
    public GameObject m_HorizontalGo;
    public GameObject m_MoreGameGo;
    /// <summary>
    /// Starts at 0, so the first RefreshLanguage call runs unless Language is 0.
    /// </summary>
    private int m_NowLanguage; //当前的语言
    private Tweener m_SoundTweener;
    public override void Init(WindowName name)
    {
        base.Init(name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        // Slides the switch knob to x = 23 over 0.25s. Reaching either end re-enables
        // raycastTarget, which Btn_SoundClick turns off to block clicks during the slide. The
        // tween is paused and never auto-killed, so it can be played forward and backward
        // repeatedly.
        m_SoundTweener = m_SoundBtnTrans.DOAnchorPosX(23, 0.25f).OnRewind(delegate () { m_SoundTrigger.raycastTarget = true; }).OnComplete(delegate ()
        {
            m_SoundTrigger.raycastTarget = true;
        }).SetAutoKill(false).Pause();

        if (GameDataManager.IsOpenSound)
        {
            m_SoundText.text = "ON";
        }
        else
        {
            m_SoundText.text = "OFF";
            // When sound starts off, the tween jumps straight to its end so the knob sits in the
            // off position without animating.
            m_SoundTweener.Complete();
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshLanguage();
        // The more-games entry is only switched on when both flags are true; nothing here switches
        // it off again.
        if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
        {
            m_MoreGameGo.SetActive(true);
        }
    }

    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_TitleText.SetText(TextID.SettingTitle);
        m_LanguageTitleText.SetText(TextID.LanguageTitle);
        m_SoundTitleText.SetText(TextID.SoundTitle);
        m_LanguageText.SetText(TextID.Language);

        // Resizes the language background to fit the text plus 50 units of padding.
        m_LanguageBgTrans.sizeDelta = new Vector2(m_LanguageText.preferredWidth + 50, m_LanguageBgTrans.sizeDelta.y);
        m_NowLanguage = GameDataManager.Language;

        // The start window is used without a null check, so it must exist whenever the language is
        // refreshed.
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshLanguage();
        Window_Common window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (window_Common != null)
        {
            window_Common.RefreshLanguageText();
        }
    }
    //点击事件
    public void Btn_LanguageClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Cycles through 1..7. For example, 7 % 7 + 1 = 1 and 3 % 7 + 1 = 4; a stored 0 becomes 1.
        GameDataManager.Language = GameDataManager.Language % 7 + 1;
        // Loads the new language data first, so the SetText calls in RefreshLanguage pick up the
        // new strings.
        LanguageManager.Instance.GetLanguageInfo();
        RefreshLanguage();

        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLanguage, null);
    }

    //点击事件
    public void Btn_SoundClick()
    {
        // Clicks stay blocked until the tween's rewind or complete callback re-enables
        // raycastTarget.
        m_SoundTrigger.raycastTarget = false;
        if (GameDataManager.IsOpenSound)
        {
            GameDataManager.IsOpenSound = false;
            m_SoundTweener.PlayForward();
            SoundManager.Instance.PauseBGM();
            m_SoundText.text = "OFF";
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            m_SoundTweener.PlayBackwards();
            SoundManager.Instance.PlayBGM();

            m_SoundText.text = "ON";
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
    }

    //点击事件
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        AppConst.OpenLike();
    }

    //点击事件
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        AppConst.OpenMoreGame();
    }

    //点击事件
    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    //点击事件
    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
        // Returns to start first, then closes the settings window.
        Close();
    }
}
