/*
 * Plays a dialogue paragraph line by line across two portrait sides. ChargeStartChat skips
 * paragraphs already marked watched, opens the window and hands StartChat the line IDs. DelayStart
 * shows the first line one frame later and only then accepts clicks. Each Btn_ContentClick either
 * finishes the typing line or shows the next, and after the last line Close saves the mark, resets
 * the sides and runs the gathered callbacks once.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天系统
/// </summary>
public class Window_Chat : WindowBase
{
    /// <summary>
    /// Static, so callbacks can be registered before the window opens; they pile up until the next
    /// Close clears them.
    /// </summary>
    private static System.Action m_FinishedCallBack;
    public Image m_MaskImage;
    public Image[] m_ChImages;
    public Text[] m_ChNameTexts;
    public Text m_ContentText;
    public RectTransform m_CursorTrans;
    public RectTransform[] m_ChNameBgTrans;

    private Sprite m_DefaultMaskSprite;
    private Sprite[] m_ChSprites;
    private string[] m_ChNames;
    // 每个字的速度
    private float m_PerWordSpeed = 0.05f;
    // 本段文字ID，例如<AA,AA,AA,AA,AA>则ParagraphId为AA
    private string m_ParagraphId;
    // 本段文字的ID，例如<AA,BB,CC,DD>> ==> m_ChatTextsId = {AA,BB,CC,DD}；
    private string[] m_TextsId;
    // 该对话当前这一句话的索引
    private int m_NowIndex;
    // 是否正在打字中
    private bool m_IsTypeWord;
    // 对话是否开始
    private bool m_IsBegin;
    // 对话是否需要保存
    private bool m_IsSave;
    // 左右人物更换，当m_LastSide为1时，左方为说话人
    private int m_LastSide;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Built once, paused and not auto-killed, so DelayStart and Close can play and pause the
        // same cursor tween on every chat.
        m_CursorTrans.DOAnchorPosY(-50, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        // Indexed by the character ID from m_ChatManDic: entries 2 and 3 have no portrait, and
        // entry 3 has no name either.
        m_ChNames = new string[4] { LanguageManager.Instance.GetText("1083"), LanguageManager.Instance.GetText("1082"), LanguageManager.Instance.GetText("1084"), string.Empty };
        m_ChSprites = new Sprite[4] { AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Boy"), AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Girl"), null, null };
        m_DefaultMaskSprite = m_MaskImage.sprite;
    }

    /// <summary>
    /// 开始播放聊天记录
    /// </summary>
    /// <param name="ParagraphId"></param>
    public static bool ChargeStartChat(string ParagraphId,bool IsSave = true)
    {
        // A paragraph already marked watched, or missing from m_ChatParagraphDic, returns false
        // and opens nothing.
        if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId)) { return false; }
               
        string[] TalkIds;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId,out TalkIds))
        {           
            Window_Chat window_chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            window_chat.StartChat(ParagraphId, TalkIds, IsSave);

            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置完成聊天记录时的回调函数
    /// </summary>
    /// <param name="FinishedCallBack"></param>
    public static void SetFinishCallBack(System.Action FinishedCallBack)
    {
        if (m_FinishedCallBack == null)
        {
            m_FinishedCallBack = FinishedCallBack;
        }
        else
        {
            m_FinishedCallBack += FinishedCallBack;
        }
    }

    /// <summary>
    /// 开始聊天
    /// </summary>
    /// <param name="ParagraphId"></param>
    /// <param name="ChatTextsId"></param>
    /// <param name="IsSave"></param>
    private void StartChat(string ParagraphId, string[] ChatTextsId, bool IsSave)
    {
        m_ParagraphId = ParagraphId;
        m_TextsId = ChatTextsId;
        m_IsSave = IsSave;
        m_NowIndex = 0;
        // With m_LastSide = 1, the first new speaker goes to side (1 + 1) % 2 = 0.
        m_LastSide = 1;

        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// 设置聊天框的ContentText
    /// </summary>
    private void SetContentText()
    {
        // A line ID missing from m_ChatManDic throws KeyNotFoundException here.
        int CharacterID = GameDataManager.m_ChatManDic[m_TextsId[m_NowIndex]];
        string name = m_ChNames[CharacterID];
        string str = LanguageManager.Instance.GetText(m_TextsId[m_NowIndex]);
        int NowSpeakSiteID = -1;

        // A speaker whose name already shows on a side keeps that side; an empty name also matches
        // a side whose name text is empty.
        if (m_ChNameTexts[0].text.Equals(name))
        {
            NowSpeakSiteID = 0;
        }
        else if (m_ChNameTexts[1].text.Equals(name))
        {
            NowSpeakSiteID = 1;
        }
        // 说话人不变的情况
        if (NowSpeakSiteID != -1)
        {
            // The other side: (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0.
            int LastSpeakSiteID = (NowSpeakSiteID + 1) % 2;

            // The idle side is greyed and the speaking side white; a side with no sprite is made
            // clear instead.
            if (m_ChImages[LastSpeakSiteID].sprite != null)
            {
                m_ChImages[LastSpeakSiteID].color = Color.grey;
            }
            else
            {
                m_ChImages[LastSpeakSiteID].color = Color.clear;
            }

            if (m_ChImages[NowSpeakSiteID].sprite != null)
            {
                m_ChImages[NowSpeakSiteID].color = Color.white;
            }
            else
            {
                m_ChImages[NowSpeakSiteID].color = Color.clear;
            }

            m_ChNameBgTrans[LastSpeakSiteID].sizeDelta = new Vector2(0, m_ChNameBgTrans[LastSpeakSiteID].sizeDelta.y);
            if (string.IsNullOrEmpty(name))
            {
                m_ChNameBgTrans[NowSpeakSiteID].sizeDelta = new Vector2(0, m_ChNameBgTrans[NowSpeakSiteID].sizeDelta.y);
            }
            else
            {
                // The name background widens over 0.1 s to the text's preferred width + 60, e.g.
                // 80 becomes 140.
                m_ChNameBgTrans[NowSpeakSiteID].DOSizeDelta(new Vector2(m_ChNameTexts[NowSpeakSiteID].preferredWidth + 60, m_ChNameBgTrans[NowSpeakSiteID].sizeDelta.y), 0.1f);
            }
        }
        // 说话人变了的情况
        else
        {
            // A new speaker takes the side opposite m_LastSide, so changes of speaker alternate
            // between sides 0 and 1.
            int NewSpeakSiteID = (m_LastSide + 1) % 2;

            if (m_ChImages[m_LastSide].sprite != null)
            {
                m_ChImages[m_LastSide].color = Color.grey;
                m_ChNameBgTrans[m_LastSide].sizeDelta = new Vector2(0, m_ChNameBgTrans[m_LastSide].sizeDelta.y);
            }
            else
            {
                m_ChImages[m_LastSide].color = Color.clear;
            }

            // A character without a portrait leaves the side's old sprite in place but makes it
            // clear.
            if (m_ChSprites[CharacterID] != null)
            {
                m_ChImages[NewSpeakSiteID].sprite = m_ChSprites[CharacterID];
                m_ChImages[NewSpeakSiteID].SetNativeSize();
                m_ChImages[NewSpeakSiteID].color = Color.white;
            }
            else
            {
                m_ChImages[NewSpeakSiteID].color = Color.clear;
            }
            
            // An empty name leaves the side's previous name text in place with a zero-width
            // background.
            if (string.IsNullOrEmpty(name))
            {
                m_ChNameBgTrans[NewSpeakSiteID].sizeDelta = new Vector2(0, m_ChNameBgTrans[NewSpeakSiteID].sizeDelta.y);
            }
            else
            {
                m_ChNameTexts[NewSpeakSiteID].text = name;
                m_ChNameBgTrans[NewSpeakSiteID].DOSizeDelta(new Vector2(m_ChNameTexts[NewSpeakSiteID].preferredWidth + 60, m_ChNameBgTrans[NewSpeakSiteID].sizeDelta.y), 0.1f);
            }
            m_LastSide = NewSpeakSiteID;
        }
        m_ContentText.text = string.Empty;
        // Typing takes 0.05 s per character, e.g. 40 characters take 2 s. OnComplete clears
        // m_IsTypeWord, which is set right after the tween starts.
        m_ContentText.DOText(str, m_PerWordSpeed * str.Length).OnComplete(() =>
        {
            m_IsTypeWord = false;
        });
        m_IsTypeWord = true;
        // The index counts lines already shown, so once it reaches the array length the next click
        // closes.
        m_NowIndex++;
    }

    public override void Close()
    {
        if (m_IsSave)
        {
            GameDataManager.SaveOperationData("WatchChat" + m_ParagraphId);            
        }
        
        m_IsBegin = false;
        m_CursorTrans.DOPause();
        m_ChImages[1].color = m_ChImages[0].color = Color.clear;
        m_ChImages[1].sprite = m_ChImages[0].sprite = null;
        m_ContentText.text = m_ChNameTexts[1].text = m_ChNameTexts[0].text = string.Empty;
        m_ChNameBgTrans[1].sizeDelta = m_ChNameBgTrans[0].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);

        for (int i = 0; i < m_ChNameBgTrans.Length; i++)
        {
            m_ChNameBgTrans[i].DOKill();
        }
        base.Close();
        if (m_FinishedCallBack != null)
        {
            // The callback is copied and the field cleared before the call, so each callback runs
            // once, and any it registers wait for the next Close.
            System.Action FinishedCallBack = m_FinishedCallBack;
            m_FinishedCallBack = null;
            FinishedCallBack();
        }
    }

    public void Btn_ContentClick()
    {
        if (!m_IsBegin) { return; }

        if (m_IsTypeWord)
        {
            // A click during typing jumps to the full line; DOComplete also runs OnComplete, so
            // the next click advances.
            m_ContentText.DOComplete();
        }
        else
        {
            if (m_NowIndex >= m_TextsId.Length)
            {                
                Close();
            }
            else
            {
                SetContentText();
            }
        }
    }

    /// <summary>
    /// 延时输出第一句话
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayStart()
    {
        m_CursorTrans.DOPlayForward();
        // Yielding a plain value waits one frame before the first line.
        yield return 1;
        SetContentText();
        m_IsBegin = true;
    }
}
