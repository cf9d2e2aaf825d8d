/*
 * One-time pickup operation. A click, optionally gated on a selected bag item, adds each named
 * item to the bag and saves the operation. It then changes image visibility and clickability, and
 * calls the current mission's method of the same name. While m_Value is 1, Init applies the end
 * state instantly and clicks are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetOrSetItem : OperationBase, IPointerClickHandler
{
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;

    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;

    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    public string[] m_GetItemName;
    public float m_DelayStart;

    /// <summary>
    /// On load, a finished operation gets its final layout without animation or mission calls.
    /// </summary>
    public override void Init()
    {
        if (m_Value == 1)
            Handle();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Value == 1)
            return;

        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // When an item is required, the click goes on only if that item is selected; otherwise the
        // optional floating text shows and nothing changes.
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            if (bag.IsSelect(m_NeedItemName))
            {
                // The selected item is used up only when m_ItemDestroy is set.
                if (m_ItemDestroy)
                    bag.UseItem(m_ItemDestroy);
            }
            else
            {
                if(!string.IsNullOrEmpty(m_FloatingTextId))
                UIRoot.Instance.ShowTop(m_FloatingTextId);

                return;
            }
        }

        // Items go into the bag before the operation is saved and before any visual change.
        for (int i = 0; i < m_GetItemName.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]));
        }

        GameDataManager.SaveOperationData(m_OperationName);

        // With a delay, the visual change and the mission method wait m_DelayStart seconds, but a
        // "Pre" method runs at once; for operation "OpenBox", PreOpenBox runs now and OpenBox runs
        // later.
        if (m_DelayStart > 0)
        {
            CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);
        
            // GetMethod by name finds only public methods; a mission without the method is
            // skipped.
            var preMethod = MissionManager.Instance.m_MissionNow.GetType().GetMethod("Pre" + m_OperationName);

            if (preMethod != null)
            {
                preMethod.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }
        else
        {
            SmoothHandle();
        }
    }

    /// <summary>
    /// Animated end state using Hide and Show on the hide and show lists, followed by the mission
    /// call.
    /// </summary>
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

        var mi = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);

        if (mi != null)
        {
            mi.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
    }

    /// <summary>
    /// Instant end state for Init: it uses InVisiable and Visiable where SmoothHandle uses Hide and
    /// Show, and it calls no mission method.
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
