using UnityEngine;

public class M1Turnip : BagPopBase
{
    public void Btn_TurnipClick()
    {
        Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (m_Bag.IsSelect("M1Knife"))
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M1TurnipSlice");
            m_Bag.GetItem(itemInfo, true, true);
            GameDataManager.SaveOperationData("CutM1Turnip");
            if (GameDataManager.GetOpreationData("CutM1Brand"))
            {
                m_Bag.UseItem();
            }
            m_IsDelete = true;
            MissionManager.Instance.ClosePop();
        }
    }
}
