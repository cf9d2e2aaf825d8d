/*
 * Jigsaw piece that keeps its state between sessions through GameDataManager, under keys built
 * from the controller's object name joined with the piece's name. Init restores a placed piece as
 * fixed and non-interactive, or an unplaced one at its saved position. When the controller needs
 * pieces to be set first, a piece without its Set flag is left untouched. Each drag end saves the
 * position, checks it against m_RegionPos (a piece that fits saves m_RegionPos, where it snaps), and
 * then asks the controller to re-check the puzzle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class JigsawPart : DragBase
{
    public Image m_Trigger;
    public LockJigsawBase m_Controller;
    public bool m_Complete { get; private set; }

    public Vector2 m_RegionPos;
    public float m_MistakeValue = 10;

    string m_KeyName;
    public override void Init()
    {
        base.Init();
        m_Trigger = GetComponent<Image>();
        m_KeyName = m_Controller.gameObject.name + gameObject.name;

        if(GameDataManager.GetOpreationData(m_KeyName + "Complete"))
        {
            m_Trigger.Visiable(false);
            m_Complete = true;

            
            float x = GameDataManager.GetMissionData(m_KeyName + "PosX",m_trans.anchoredPosition.x);
            float y = GameDataManager.GetMissionData(m_KeyName + "PosY",m_trans.anchoredPosition.y);
            m_trans.anchoredPosition = new Vector2(x,y);
        }
        else
        {
            if(m_Controller.m_NeedSetAll)
            {
                if(!GameDataManager.GetOpreationData("Set" + m_KeyName))
                {
                    // Returning here skips both the raycast change and the position restore, so
                    // the piece keeps the Image state and position it has in the scene.
                    return;
                }
            }
           
            m_Trigger.Visiable(true);
            float x = GameDataManager.GetMissionData(m_KeyName + "PosX",m_trans.anchoredPosition.x);
            float y = GameDataManager.GetMissionData(m_KeyName + "PosY",m_trans.anchoredPosition.y);
            m_trans.anchoredPosition = new Vector2(x,y);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // Moving the piece to the last sibling draws it above the other pieces.
        m_trans.SetAsLastSibling();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        GameDataManager.SaveMissionData(m_KeyName + "PosX",m_trans.anchoredPosition.x.ToString());
        GameDataManager.SaveMissionData(m_KeyName + "PosY",m_trans.anchoredPosition.y.ToString());
        ChargeCorrect();
        m_Controller.ChargeCorrect();
    }


    /// <summary>
    /// 判断位置是否正确
    /// </summary>
    /// <returns></returns>
    public bool ChargeCorrect()
    {
        // Each axis must be within m_MistakeValue. With the default of 10 and a target of
        // (100,50), a drop at (108,42) passes and snaps to (100,50) in 0.1 seconds.
        if(Mathf.Abs(m_trans.anchoredPosition.x - m_RegionPos.x) <= m_MistakeValue)
        {
            if(Mathf.Abs(m_trans.anchoredPosition.y - m_RegionPos.y) <= m_MistakeValue)
            {
                GameDataManager.SaveOperationData(m_KeyName + "Complete");
                GameDataManager.SaveMissionData(m_KeyName + "PosX",m_RegionPos.x.ToString());
                GameDataManager.SaveMissionData(m_KeyName + "PosY",m_RegionPos.y.ToString());
                m_Trigger.raycastTarget = false;
                m_Trigger.rectTransform.DOAnchorPos(m_RegionPos,0.1f);
                m_Complete = true;
                return true;
            }
        }
        return false;
    }

}
