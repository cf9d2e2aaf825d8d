/*
 * Implements a slot lock filled from the bag: each trigger is a slot, and m_MyKey holds the
 * m_ItemNames index placed in it, or -1 when the slot is empty. Each slot's value is saved so
 * CloseInit can restore it. Clicking an empty slot while a listed item is selected places that
 * item, and clicking a filled slot returns its item to the bag. With m_CanGet any listed item fits
 * any slot and shows its sprite; otherwise a slot takes only the item whose index equals the
 * slot's. LockOpen runs once slot i holds item i for every slot.
 */
using UnityEngine;

public class LockSetItemBase : LockBase
{
    public string[] m_ItemNames;
    public Sprite[] m_ItemSprites;
    /// <summary>
    /// 是否可获取
    /// </summary>
    public bool m_CanGet;

    private int[] m_MyKey;
    private Window_Bag m_Bag;

    protected override void CloseInit()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        m_MyKey = new int[m_Triggers.Length];

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            // The save key is the operation name, "Set" and the slot number; -1 is the default
            // when nothing is saved.
            m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
        }

        if (m_CanGet)
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] == -1)
                {
                    continue;
                }
                // Restores the placed item's sprite at its native size.
                m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                m_Triggers[i].SetNativeSize();
                m_Triggers[i].Visiable();
            }
        }
        else
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != -1)
                {
                    m_Triggers[i].Visiable(false);
                }
            }
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        if (m_MyKey[index] == -1)
        {
            if (m_Bag.m_SelectedItem == null)
            {
                return;
            }

            string itemName = m_Bag.m_SelectedItem.m_Info.m_ItemName;
            int key = 0;
            bool isSuccess = false;
            // A linear search that leaves key at the matched index; with no match the method
            // returns below.
            for (; key < m_ItemNames.Length; key++)
            {
                if (m_ItemNames[key] == itemName)
                {
                    isSuccess = true;
                    break;
                }
            }
            if (!isSuccess)
            {
                return;
            }

            if (m_CanGet)
            {
                m_Triggers[index].sprite = m_ItemSprites[key];
                m_Triggers[index].SetNativeSize();
                m_Triggers[index].Show();
            }
            else
            {
                // In strict mode item k fits only slot k; for example, item 2 clicked on slot 0 is
                // refused and not used.
                if (key != index)
                {
                    return;
                }
                m_Triggers[index].Show(false);
            }

            // The slot is saved before the item is used up and the live state is updated.
            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, key.ToString());
            m_Bag.UseItem(true);
            m_MyKey[index] = key;

            // In m_CanGet mode a wrong item can still fill a slot, so the solve check requires
            // slot i to hold exactly item i.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != i)
                {
                    return;
                }
            }
            LockOpen();
        }
        else
        {
            // Looks up the placed item's info by name, gives it back to the bag, then clears the
            // saved and live slot state and hides the trigger.
            ItemInfo info = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
            m_Bag.GetItem(info, true, true);
            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, "-1");
            m_MyKey[index] = -1;
            m_Triggers[index].Hide();
        }
    }
}
