/*
 * A shared pop-up dialog that shows either a single OK button or a Yes/No pair. Each Show method
 * fills the title and content, then calls OpenCWOk or OpenCWYesNo, and only after that assigns the
 * callbacks, because both Open helpers reset the callbacks to null. The button handlers close the
 * window first and then run whatever callback is stored. Several Show methods also change
 * GameDataManager.Gold and push the new value into gold labels on Window_Tips or Window_Store.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;
    public RectTransform m_MaskTrans;

    /// <summary>
    /// Run by Btn_CWYes. Cleared by both Open helpers, so every Show method must set it after
    /// calling them.
    /// </summary>
    private System.Action m_YesCallback;
    private System.Action m_CancelCallback;

    public override void Init(WindowName name)
    {
        base.Init(name);
        // Stretches the dimming mask to the full screen size reported by UIRoot.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    //点击事件
    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The window closes before the callback runs, so a callback that opens another dialog
        // through WindowManager does so after this one has closed.
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
    }

    //点击事件
    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
    }

    private void OpenCWOk()
    {
        m_CWOKText.SetText(TextID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Clearing both callbacks drops any actions left over from an earlier Show call that would
        // otherwise fire again.
        m_YesCallback = m_CancelCallback = null;
    }
    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.BtnYes);
        m_CWNoText.SetText(TextID.BtnCancel);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;
    }

    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);

        //失败后关闭填充动画
        UIRoot.Instance.CloseLoading(false);
        OpenCWOk();
    }

    public void ShowCongratulation(System.Action selectFinishCallBack)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.SetText(TextID.CongratulationContent);
        OpenCWYesNo();
        m_YesCallback = delegate ()
        {
            AppConst.OpenLike();
        };
        m_CancelCallback = delegate ()
        {
            GameManager.Instance.BackToStart();
        };
        // Cancel first returns to start and then runs selectFinishCallBack; a null
        // selectFinishCallBack leaves the chain unchanged.
        m_CancelCallback += selectFinishCallBack;
        // Yes opens the like page and then runs the whole cancel chain, so both buttons end by
        // returning to start and calling selectFinishCallBack.
        m_YesCallback += m_CancelCallback;
    }

    public void ShowUseGoldConfirm(int ConsumeNum, System.Action YesCallback)
    {
        // Gold is checked before the dialog appears. Cost 5 with Gold 3 shows the not-enough
        // dialog instead; cost 3 with Gold 3 passes.
        if (ConsumeNum > GameDataManager.Gold)
        {
            ShowGoldNotEnough();
            return;
        }
        else
        {
            m_CWTitleText.text = string.Empty;
            // Fills the localized template by replacing its "[consume]" marker with the cost.
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.UseGoldContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
            OpenCWYesNo();
            m_YesCallback = YesCallback;
            // Appended after the caller's action, so YesCallback runs before the gold is deducted.
            // With a null YesCallback, only the deduction runs.
            m_YesCallback += delegate ()
            {
                GameDataManager.Gold -= ConsumeNum;
                Window_Tips window_Tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                //刷新金币
                if (window_Tips != null)
                {
                    // The gold label is only updated if the tips window exists.
                    window_Tips.m_GoldCountText.text = GameDataManager.Gold.ToString();
                }
            };
        }
    }

    public void ShowGoldNotEnough()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.GoldNotEnough);
        OpenCWOk();
        // In OK mode, this becomes the OK button action: close the tips window if present, then
        // open the store.
        m_YesCallback = delegate ()
        {
            Window_Tips window_Tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (window_Tips != null)
            {
                window_Tips.Close();
            }
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        };
        // Must come after OpenCWOk, which would otherwise reset the OK label to BtnYes.
        m_CWOKText.SetText(TextID.BtnGetGold);
    }

    public void ShowRewardGold(int Num)
    {
        // Gold is credited as soon as the dialog is shown, not when OK is pressed.
        GameDataManager.Gold += Num;
        // Expects GetWindow to return the store window, since its label is written directly.
        WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString());
        OpenCWOk();
    }

    public void ShowADConfirm(int Num)
    {
        m_CWTitleText.SetText(TextID.TrapedTitle);
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.AdRewardGold).ToString()).Replace("[num]", Num.ToString());
        OpenCWYesNo();
        // Yes does not grant gold directly. It requests a rewarded ad, and the ad result callback
        // decides what happens.
        m_YesCallback = delegate ()
        {
            //如果是奖励的广告存在就播放广告
            AdManager.Instance.ShowRewardAd(delegate (bool isSucc)
            {
                if (isSucc)
                {
                    // Only a successful ad grants Num gold and counts toward AdCount, which
                    // Window_Store uses to hide the free-gold button once AdCount exceeds 4.
                    GameDataManager.Gold += Num;
                    GameDataManager.AdCount++;
                    Window_Store window_Store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                    if (window_Store != null)
                    {
                        window_Store.UpdateFreeGoldBtn();
                        window_Store.m_GoldCount.text = GameDataManager.Gold.ToString();
                    }
                    UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString()), true);
                }
                else
                {
                    // A failed or unavailable ad opens an "ad not ready" dialog instead.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
                }
            });
        };
    }

    public void ShowAppraiseConfirm(int Num)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ApriseContent).ToString()).Replace("[num]", Num.ToString());
        OpenCWYesNo();
        m_YesCallback = delegate ()
        {
            AppConst.OpenLike();
            GameDataManager.Gold += Num;
            // Setting IsAppraise makes Window_Store hide the appraise button on later opens, in
            // addition to hiding it here.
            GameDataManager.IsAppraise = true;
            // Used without a null check, so the store window is expected to be available here.
            Window_Store window_Store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            window_Store.m_GoldCount.text = GameDataManager.Gold.ToString();
            window_Store.m_AppraiseGo.SetActive(false);
            UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString()), true);        
        };
    }

    public void ShowAdEnough()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdEnough);
        OpenCWOk();
    }

    public void ShowAdNotReady()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdNotReady);
        OpenCWOk();
    }

    public void ShowDeleteSave(Window_Start Window)
    {
        m_CWContent.SetText(TextID.DeleteSaveContent);
        m_CWTitleText.text = string.Empty;
        OpenCWYesNo();
        // Captures the calling start window so that Yes deletes the save for the mission selected
        // there.
        m_YesCallback = delegate ()
        {
            Window.DeleteSave();
        };
    }

    public void ShowSkipConfirm(int ConsumeNum, System.Action YesCallback)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.SkipContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
        OpenCWYesNo();
        // Replaces the Yes label that OpenCWYesNo just set.
        m_CWYesText.SetText(TextID.BtnSkip);
        m_YesCallback = delegate ()
        {
            // Gold is checked when Yes is clicked, not when the dialog opens; if it is short, a
            // not-enough dialog opens and the skip action does not run.
            if (GameDataManager.Gold < ConsumeNum)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                return;
            }
            // The skip action runs before the deduction. For example, Gold 10 with cost 3 runs the
            // action and then leaves 7.
            YesCallback();
            GameDataManager.Gold -= ConsumeNum;
        };
    }
}
