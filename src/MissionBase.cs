/*
 * Base class for a mission scene. Init stores the name and the common window and initialises every
 * pop and panel. Open applies chapter locks and operation data when the global chapter index has
 * moved on, then brings the object to the front, shows it, refreshes the common window's name and
 * closes loading. Close hides the object and closes all panels and pops through MissionManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    [HideInInspector]
    public ChapterOperationDatas[] m_OperationDatas; 
    [HideInInspector]
    public ChapterLocks[] m_ChapterLocks;
    public bool m_CloseDestroy;
    public PopBase[] m_Pops;
    public PanelBase[] m_Panels;

    public MissionName m_MissionName { get; private set; }
    public Window_Common m_Common { get; private set; }

    /// <summary>
    /// The last chapter index already applied, starting at 0.
    /// </summary>
    private int m_ChapterIndex;
    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
        m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        for (int i = 0; i < m_Pops.Length; i++)
        {
            m_Pops[i].Init();
        }
        for (int i = 0; i < m_Panels.Length; i++)
        {
            m_Panels[i].Init();
        }
    }
    public virtual void InitOperation()
    {
        // Applies chapters from the last applied index up to, but not including,
        // GameDataManager.ChapterIndex. For example, a stored 1 and a current 3 initialise
        // chapters 1 and 2. m_ChapterLocks is indexed with the same i, so it must be at least as
        // long as the range used.
        for (int i = m_ChapterIndex; i < m_OperationDatas.Length && i< GameDataManager.ChapterIndex; i++)
        {
            for (int j = 0; j < m_ChapterLocks[i].m_Locks.Length; j++)
            {
                m_ChapterLocks[i].m_Locks[j].Init();
            }
            for (int j = 0; j < m_OperationDatas[i].m_ChapterOperationDatas.Length; j++)
            {
                m_OperationDatas[i].m_ChapterOperationDatas[j].Init();
            }
        }
        m_ChapterIndex = GameDataManager.ChapterIndex;
    }
    public virtual void Open()
    {
        if (m_ChapterIndex != GameDataManager.ChapterIndex)
        {
            // Skipped when nothing has changed, so chapters are not applied again on every open.
            InitOperation();
        }
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
        UIRoot.Instance.CloseLoading();
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
        MissionManager.Instance.CloseAllPanel();
        MissionManager.Instance.CloseAllPop();
    }
    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }
    public void Btn_GoToMission(int Missionindex)
    {
        GameManager.Instance.GoTo(Missionindex);
    }
}
[System.Serializable]
public class ChapterLocks
{
    public ChapterLock[] m_Locks;
}
[System.Serializable]
public class ChapterLock
{
    public Image m_Trigger;
    public bool m_RayCast;
    /// <summary>
    /// The default is white with zero alpha, so the trigger is invisible but can still receive
    /// raycasts if m_RayCast is set.
    /// </summary>
    public Color m_Color = new Color(1,1,1,0);
    public void Init()
    {
        m_Trigger.raycastTarget = m_RayCast;
        m_Trigger.color = m_Color;
    }
}
