/*
 * Polls once per frame until m_Lock opens, then starts chat paragraph m_ParagraphId once and
 * disables itself; if the lock is already open when enabled, it only disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComponentLockChat : MonoBehaviour
{
    public LockBase m_Lock;

    public string m_ParagraphId;

    private void OnEnable()
    {
        if (!m_Lock.m_LockOpend)
            StartCoroutine(ChargeCondition());
        else
            enabled = false;
    }

    IEnumerator ChargeCondition()
    {
        while (!m_Lock.m_LockOpend)
        {
            yield return 0;
        }

        Window_Chat.ChargeStartChat(m_ParagraphId, true);

        enabled = false;
    }
}
