/*
 * Mouse-hole pop. Setting a mouse trap from the bag shows the trap and a brand image and disables
 * the set trigger. Closing the pop afterwards reveals the key and hides the brand, and Btn_GetKey
 * adds M1Key to the bag. Both steps are saved as flags that Init reads back to restore the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pop1MouseHole : PopBase
{
    public Image m_SetTrigger;
    public Image m_SetMouseTripImage;
    public Image m_BrandImage;
    public Image m_KeyImage;

    bool m_SetMouseTrip;
    bool m_GetKey;
    public override void Init(params string[] paramters)
    {
        m_SetMouseTrip = GameDataManager.GetOpreationData("SetM1MouseTrap");
        m_GetKey = GameDataManager.GetOpreationData("GetM1Key");
        // With the trap set and the key taken, only the trap is shown. With the trap set and no
        // key, the key is shown, the brand is hidden and the trigger is disabled.
        if (m_SetMouseTrip)
        {
            m_SetMouseTripImage.Visiable();
            if (m_GetKey)
            {
                return;
            }
            m_KeyImage.Visiable(true);
            m_BrandImage.InVisiable(false);
            m_SetTrigger.raycastTarget = false;
        }
    }
    public override void Close()
    {
        base.Close();
        if (m_GetKey)
        {
            return;
        }
        // If the key image already receives raycasts, Close leaves the images as they are.
        if (m_KeyImage.raycastTarget)
        {
            return;
        }
        // Reveals the key on the first close after the trap is set in this session.
        if(m_SetMouseTrip)
        {
            m_KeyImage.Visiable(true);
            m_BrandImage.InVisiable();
        }
    }

    public void Btn_SetMouseTrip()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("M1MouseTrap"))
        {
            GameDataManager.SaveOperationData("SetM1MouseTrap");
            m_SetMouseTrip = true;
            bag.UseItem();
            m_SetMouseTripImage.Show();
            m_BrandImage.Show();
            m_SetTrigger.raycastTarget = false;
            Window_Chat.ChargeStartChat("21");
        }
        else
        {
            UIRoot.Instance.ShowTop("2020");
        }
    }

    public void Btn_GetKey()
    {
        // Adds the key to the bag, saves GetM1Key and hides the key image. The saved flag stops
        // Init and Close from showing the key again.
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M1Key"),true,true);
        GameDataManager.SaveOperationData("GetM1Key");
        m_KeyImage.Hide(false);
        m_GetKey = true;
    }

    IEnumerator WaitForMouse()
    {
        yield return new WaitForSeconds(5);
        m_KeyImage.Visiable(true);
        m_BrandImage.InVisiable();
    }
}
