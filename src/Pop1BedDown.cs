/*
 * Pop where a broom from the bag is placed. Btn_SetBroom consumes the selected M1Broom, saves
 * SetM1Broom, slides the broom to y = -45 and disables the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pop1BedDown : PopBase
{
    public Image m_Trigger;
    public RectTransform m_BroomTrans;
    public override void Init(params string[] paramters)
    {
        // The placed state is restored only while the knife is not yet taken. After GetM1Knife is
        // saved, the broom and trigger keep their scene defaults.
        if (!GameDataManager.GetOpreationData("GetM1Knife") && GameDataManager.GetOpreationData("SetM1Broom"))
        {
            m_Trigger.raycastTarget = false;
            m_BroomTrans.anchoredPosition = new Vector2(m_BroomTrans.anchoredPosition.x, -45);
        }
    }
    public void Btn_SetBroom()
    {
        if (WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect("M1Broom"))
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem();
            GameDataManager.SaveOperationData("SetM1Broom");
            m_BroomTrans.DOAnchorPosY(-45, 0.5f);
            m_Trigger.raycastTarget = false;
        }
        else
        {
            // The hint appears only while the knife has not been taken.
            if (!GameDataManager.GetOpreationData("GetM1Knife"))
            {
                UIRoot.Instance.ShowTop("2011");
            }
        }
    }
}
