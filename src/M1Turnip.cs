/*
 * Clicking the turnip with the knife selected adds a turnip slice to the bag, saves CutM1Turnip
 * and closes this pop, marking it for deletion.
 */
using UnityEngine;

public class M1Turnip : BagPopBase
{
    public void Btn_TurnipClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("M1Knife"))
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M1TurnipSlice");
            bag.GetItem(itemInfo, true, true);
            GameDataManager.SaveOperationData("CutM1Turnip");
            // The knife is consumed only once the brand is also cut. Mission1.CutM1Brand checks
            // the same pair from the other side.
            if (GameDataManager.GetOpreationData("CutM1Brand"))
            {
                bag.UseItem();
            }
            m_IsDelete = true;
            MissionManager.Instance.ClosePop();
        }
    }
}
