/*
 * Implements a pick-a-set lock: clicking a trigger toggles its index in m_MyKey and greys the
 * trigger while it is selected. When the selection has as many entries as m_Key and each entry is
 * in m_Key, LockOpen runs; order does not matter.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockSelectBase : LockBase
{
    public List<int> m_Key;
    private List<int> m_MyKey = new List<int>();
    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].color = Color.grey;
        }
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        if (m_MyKey.Contains(index))
        {
            m_MyKey.Remove(index);
            m_Triggers[index].color = Color.white;
        }
        else
        {
            m_MyKey.Add(index);
            m_Triggers[index].color = Color.grey;
        }
        if (m_MyKey.Count == m_Key.Count)
        {
            for (int i = 0; i < m_MyKey.Count; i++)
            {
                // m_MyKey never holds duplicates, so equal counts plus containment mean the same
                // set, provided m_Key has no duplicates either.
                if (m_Key.Contains(m_MyKey[i]) == false)
                {
                    return;
                }
            }
            LockOpen();
        }
    }
}
