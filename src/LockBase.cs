/*
 * Implements a puzzle-lock popup that restores itself from saved progress and, once solved, saves
 * the solve and applies a fixed set of visual changes. Init asks GameDataManager whether the
 * operation named by m_OpreationName is saved. If it is, OpenInit puts the solved look in place
 * instantly; if not, CloseInit wires each trigger's Button to Btn_TriggerClick with its own index.
 * Subclasses keep their own puzzle state, override Btn_TriggerClick, and call LockOpen when that
 * state matches their key. LockOpen saves the operation, deletes the listed bag items, animates
 * the same image groups that OpenInit sets directly, and can close the mission popup after a
 * delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class LockBase : BagPopBase
{
    public string m_OpreationName;
    public bool m_CompleteClose;
    public string[] m_DeleteItemNames;

    public Image[] m_Triggers;
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    /// <summary>
    /// Set to true by both OpenInit and LockOpen; nothing in this class reads it.
    /// </summary>
    internal bool m_LockOpend;
    /// <summary>
    /// Picks the solved or unsolved setup from saved data, then passes itemName on to base.Init.
    /// </summary>
    public override void Init(params string[] itemName)
    {
        if (GameDataManager.GetOpreationData(m_OpreationName))
        {
            OpenInit();
        }
        else
        {
            CloseInit();
        }
        base.Init(itemName);
    }

    /// <summary>
    /// Instant counterpart of LockOpen's visuals. It touches the same groups but uses
    /// InVisiable/Visiable instead of Hide/Show, and it neither saves nor deletes items. Triggers
    /// lose their raycasts so a solved lock cannot be clicked again.
    /// </summary>
    protected virtual void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }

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

        m_LockOpend = true;
    }

    protected virtual void CloseInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // A fresh copy of i is made on each pass because a for-loop variable is shared across
            // iterations; without it every listener would pass the loop's final value.
            int j = i;
            // Each trigger Image needs a Button component on the same object, because the listener
            // is added through GetComponent<Button>().
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(delegate
            {
                Btn_TriggerClick(j);
            });
        }
    }

    public virtual void LockOpen()
    {
        // The operation is saved first, so the next Init of this popup takes the OpenInit path.
        GameDataManager.SaveOperationData(m_OpreationName);
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            window.DeleteItem(m_DeleteItemNames[i]);
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }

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

        m_LockOpend = true;

        if (m_CompleteClose)
        {
            // When m_CompleteClose is set, the mission popup is closed through
            // CoroutineManager.DelayStart with a delay argument of 1.
            CoroutineManager.Instance.DelayStart(1, delegate
            {
                MissionManager.Instance.ClosePop();
            });
        }

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
    }
    public virtual void Btn_TriggerClick(int index)
    {
    }
}
