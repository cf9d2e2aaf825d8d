/*
 * Fills one tip entry with a sprite and a name key, and either hides or shows a cost over a gold
 * background. The two InitTip overloads differ only in that cost, and UnLockTip hides it again.
 * The key is kept so that RefershName can apply it to the name text again later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipItem : MonoBehaviour
{
    // 宝石图
    public Image m_Image;
    public Image m_GoldBg;
    // 金币数量
    public Text m_ConsumeText;
    // 宝石属性描述
    public Text m_NameText;
    public Button m_Button;

    /// <summary>
    /// Key passed to InitTip, reused by RefershName.
    /// </summary>
    private string m_NameID;

    /// <summary>
    /// 宝石，descriptionName
    /// </summary>
    /// <param name="Sprite"></param>
    public void InitTip(Sprite Sprite, string NameID)
    {
        m_NameID = NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text = string.Empty;
        m_NameText.SetText(NameID);
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 未解锁的宝石
    /// </summary>
    /// <param name="Sprite"></param>
    /// <param name="Num"></param>
    public void InitTip(Sprite Sprite,string NameID,int Num)
    {
        m_NameID = NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text = Num.ToString();
        m_NameText.SetText(NameID);
        m_GoldBg.enabled = m_ConsumeText.enabled = true;
        gameObject.SetActive(true);
    }

    public void RefershName()
    {
        m_NameText.SetText(m_NameID);
    }

    /// <summary>
    /// 解锁
    /// </summary>
    public void UnLockTip()
    {
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
    }
}
