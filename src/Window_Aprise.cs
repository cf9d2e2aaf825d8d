/*
 * Shows a full-screen appraise prompt with localized button and content texts. Btn_Aprise calls
 * AppConst.OpenLike and then Close, which after the base close also closes Window_Chat and calls
 * BackToStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Aprise: WindowBase
{
    // 内容text
    public Text m_ContentText;
    // 评价text
    public Text m_ApriseText;
    // 算了text
    public Text m_CancelText;

    public RectTransform m_MaskTrans;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_ApriseText.SetText(TextID.BtnAppraise);
        m_CancelText.SetText(TextID.BtnCancel);
        m_ContentText.text = LanguageManager.Instance.GetText("2049");
        UIRoot.Instance.HideBlack(true);
    }

    public override void Close()
    {
        base.Close();
        WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
        GameManager.Instance.BackToStart();
    }

    public void Btn_Aprise()
    {
        AppConst.OpenLike();
        Close();
    }
}
