/*
 * Two-state operation that takes an item from the scene or puts a selected item back, with the
 * state saved in m_Value. A state of 1 always matches the layout set by Handle or SmoothHandle,
 * and 0 matches the reverse set by SmoothFlip. m_FirsetGet chooses whether taking moves the state
 * from 0 to 1 or from 1 to 0. Each animated change calls a mission method named after the
 * operation plus the new state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetSetItem : OperationBase, IPointerClickHandler
{
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;

    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;

    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    public string m_ItemName;
    /// <summary>
    /// True: taking moves 0 to 1 and returning needs the item. False: the item starts taken out at
    /// state 1.
    /// </summary>
    public bool m_FirsetGet;

    /// <summary>
    /// Cached in Init, so clicks need Init to have run.
    /// </summary>
    Window_Bag m_Bag;

    public override void Init()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // State 0 leaves the images as authored in the scene.
        if (m_Value == 1)
            Handle();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(m_FirsetGet)
        {
            if(m_Value == 1)
            {

                // Returning needs m_NeedItemName selected; UseItem is called with no argument
                // here.
                if (m_Bag.IsSelect(m_NeedItemName))
                {
                    m_Bag.UseItem();
                }
                else
                {
                    if(!string.IsNullOrEmpty(m_FloatingTextId))
                    UIRoot.Instance.ShowTop(m_FloatingTextId);

                    return;
                }

                // m_Value is saved through GameDataManager before the visuals change, so the state
                // survives a reload.
                m_Value = 0;

                SmoothFlip();
            }
            else
            {
                // Taking has no precondition and may add the same item again on each cycle.
                m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName));
                m_Value = 1;
                SmoothHandle();
            }
        }
        else
        {
            if (m_Value == 1)
            {
                // Non-first-get mode: state 1 holds the item to be taken, and taking returns the
                // state to 0.
                m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName));

                m_Value = 0;

                SmoothFlip();
            }
            else
            {

                // Placing in state 0 needs the item selected; without it, only the floating text
                // appears.
                if (m_Bag.IsSelect(m_NeedItemName))
                {
                    m_Bag.UseItem();
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_FloatingTextId))
                        UIRoot.Instance.ShowTop(m_FloatingTextId);

                    return;
                }

                m_Value = 1;

                SmoothHandle();
            }
        }
    }

    public void SmoothHandle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }

        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }

        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }

        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        // The integer is appended to the string, so for operation "Door" this calls Door1 and
        // SmoothFlip calls Door0.
        var mi = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName + 1);

        if (mi != null)
        {
            mi.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
    }

    /// <summary>
    /// The exact inverse of SmoothHandle, list by list: hide and show swap, visible and invisible
    /// swap, and raycast true and false swap.
    /// </summary>
    public void SmoothFlip()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Show();
        }

        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Hide();
        }

        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].InVisiable();
        }

        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].Visiable();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = false;
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = true;
        }

        var mi = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName + 0);

        if (mi != null)
        {
            mi.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
    }

    /// <summary>
    /// Used only on load for state 1; it is not animated and calls no mission method.
    /// </summary>
    public void Handle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }

        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Visiable();
        }

        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }

        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
    }
}
