/*
 * Offers the common window's skip button for m_Lock, and pressing that button opens the lock. The
 * button appears only while the lock is shut and the optional operation m_NeedPreOperation has
 * been saved. If that operation is still missing, a coroutine polls each frame until it is saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComponentSkip : MonoBehaviour
{
    public LockBase m_Lock;
    public string m_NeedPreOperation;
    public int m_Num = 1;

    private void OnEnable()
    {
        // An empty m_NeedPreOperation means there is no prerequisite.
        if (string.IsNullOrEmpty(m_NeedPreOperation) || GameDataManager.GetOpreationData(m_NeedPreOperation))
        {
            if (!m_Lock.m_LockOpend)
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num, () =>
                {
                    m_Lock.LockOpen();
                });
            else
                enabled = false;
        }
        else
        {
            StartCoroutine(ChargeCondition());
        }
    }

    private void OnDisable()
    {
        // Hides the button only under the same conditions in which OnEnable would have shown it.
        if (!m_Lock.m_LockOpend)
            if (string.IsNullOrEmpty(m_NeedPreOperation) || GameDataManager.GetOpreationData(m_NeedPreOperation))
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
    }

    IEnumerator ChargeCondition()
    {
        while (!GameDataManager.GetOpreationData(m_NeedPreOperation))
        {
            yield return null;
        }

        // The lock may have opened during the wait, in which case no button is shown.
        if (!m_Lock.m_LockOpend)
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowSkipBtn(m_Num, () =>
            {
                m_Lock.LockOpen();
            });
    }
}
