/*
 * Handles a bag popup tied to the bag item that opened it. On close it either deletes that item
 * and destroys the popup, or only tells the bag window the popup closed, depending on the
 * operations.
 */
using UnityEngine;

public class BagPopBase : PopBase
{
    public string m_BagItemName { get; protected set; }
    public OperationBase[] m_Operations;
    protected bool m_IsDelete;

    public override void Init(params string[] paramter)
    {
        base.Init(paramter);
        // The first parameter, when given, names the bag item; Close uses it as the key for both
        // outcomes.
        if (paramter.Length > 0)
        {
            m_BagItemName = paramter[0];
        }
        for (int i = 0; i < m_Operations.Length; i++)
        {
            m_Operations[i].Init();
        }
    }
    public override void Close()
    {
        base.Close();
        ChargeDelete();

        if (!string.IsNullOrEmpty(m_BagItemName))
        {
            if (m_IsDelete)
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                MissionManager.Instance.DestroyBagPop(m_BagItemName);
            }
            else
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
        }
    }
    /// <summary>
    /// Deletion is flagged only when there is at least one operation and each one has m_Value
    /// exactly 1; nothing in this class clears the flag again.
    /// </summary>
    public virtual void ChargeDelete()
    {
        if (m_Operations == null||m_Operations.Length<=0)
        {
            return;
        }
        for (int i = 0; i < m_Operations.Length; i++)
        {
            if (m_Operations[i].m_Value != 1)
            {
                return;
            }
        }
        m_IsDelete = true;
    }
}
