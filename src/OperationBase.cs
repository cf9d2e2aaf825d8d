/*
 * Base for clickable scene operations. Each has an integer state, m_Value, stored in
 * GameDataManager under m_OperationName with a default of 0, and subclasses restore that state in
 * Init.
 */
using UnityEngine;

public abstract class OperationBase : MonoBehaviour
{
    public string m_OperationName;

    public string m_NeedItemName;
    public string m_FloatingTextId;

    public bool m_ItemDestroy;

    /// <summary>
    /// Every read and write goes straight to GameDataManager; nothing is cached here.
    /// </summary>
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName,0);
        }

        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public abstract void Init();
}
