/*
 * Owns the mission screens, a stack of panels and an ordered list of open popups, building each
 * from asset-bundle prefabs on first use and caching the instance. Init must run first: it takes
 * the mission and popup parents from UIRoot and starts async prefab preloading, while OpenMission
 * loads synchronously if a prefab has not arrived. Every popup open or close recomputes the shared
 * overlay from all open popups and sizes it to the topmost one.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;
    /// <summary>
    /// Created lazily as an extra component on the GameManager object, so the first access adds it.
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }
    public RectTransform m_MissionPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }
    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();
    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
    private List<PopBase> m_OpenedPops = new List<PopBase>();
    public MissionBase m_MissionNow { get; private set; }
    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        // Stores each preloaded prefab under its asset name, skipping a name already present, such
        // as one OpenMission had to load synchronously first.
        LoadFinishCallBack AddPrefabCallBack = delegate (UnityEngine.Object asset)
        {
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        // Requests one prefab per MissionName member, using the member name as the asset name.
        string[] Names = System.Enum.GetNames(typeof(MissionName));
        for (int i = 0; i < Names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, Names[i], AddPrefabCallBack));
        }
    }
    /// <summary>
    /// Destroys every cached bag popup, mission and popup object and empties those maps;
    /// m_OpenedPops, the panel stack and m_MissionNow are not touched here.
    /// </summary>
    public void ClearAll()
    {
        foreach (var item in m_BagPopDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_MissionDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_PopDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
    }

    public void OpenMission(MissionName Name)
    {
        // The loading cover shown here is not closed anywhere in this method.
        UIRoot.Instance.ShowLoading();
        if (m_MissionNow != null)
            CloseMissionNow();

        MissionBase mission;
        if (!m_MissionDic.TryGetValue(Name, out mission))
        {
            GameObject go;
            lock (m_MissionPrefabDic)
            {
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out go))
                {
                    go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), go);
                }
            }
            mission = Instantiate(go).GetComponent<MissionBase>();
            mission.transform.SetParent(m_MissionPanel, false);
            mission.Init(Name);
            m_MissionDic.Add(Name, mission);
        }
        m_MissionNow = mission;
        mission.Open();

        if(Name != MissionName.Mission_HallUI)
            AdManager.Instance.ShowRewardAd(null);
    }
    public void CloseMissionNow()
    {
        m_MissionNow.Close();
        // Missions flagged m_CloseDestroy leave the cache, so the next OpenMission builds a fresh
        // instance; the others stay cached for reuse.
        if (m_MissionNow.m_CloseDestroy)
        {
            m_MissionDic.Remove(m_MissionNow.m_MissionName);
            Destroy(m_MissionNow.gameObject);
        }
        m_MissionNow = null;
    }
    public void OpenPanel(PanelBase PanelBase)
    {
        // Pushing before opening lets ClosePanel pop the most recent panel first. When the first
        // m_IsDrakOpenClose flag is set, the screen fades to black, the panel opens in the
        // callback, then the black fades away.
        m_PanelCloseStacks.Push(PanelBase);
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, delegate
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Open();
        }
    }
    public void ClosePanel()
    {
        PanelBase PanelBase = m_PanelCloseStacks.Pop();
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, delegate
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Close();
        }
    }
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
            m_PanelCloseStacks.Pop().Close();
    }
    public void OpenPop(PopBase PopBase)
    {
        // A popup is parented under the pop panel only the first time its name is seen. Removing
        // then re-adding moves it to the end of m_OpenedPops, the top; opening A, B, then A again
        // gives [B, A].
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }

        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);

        bool showFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            // The foreground shows if any open popup asks for it, not just the one being opened.
            showFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(showFg, PopBase.GetComponent<RectTransform>().sizeDelta);
        PopBase.Open();
    }
    public void OpenBagPop(string BagPopName)
    {
        BagPopBase bagPop;
        if (!m_BagPopDic.TryGetValue(BagPopName, out bagPop))
        {
            var go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            bagPop = Instantiate(go).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, bagPop);
            // BagPopBase stores this name as its bag item name and later passes it back to
            // DestroyBagPop.
            bagPop.Init(BagPopName);
            bagPop.transform.SetParent(m_PopPanel, false);
        }
        m_OpenedPops.Remove(bagPop);
        m_OpenedPops.Add(bagPop);

        bool showFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            showFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(showFg, bagPop.GetComponent<RectTransform>().sizeDelta);
        bagPop.Open();
    }
    public void ClosePop()
    {
        // Closes only the topmost popup; the overlay is then hidden if none remain, or resized to
        // the new top one.
        m_OpenedPops[m_OpenedPops.Count - 1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);

        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
            return;
        }

        bool showFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            showFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(showFg, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
    }
    public void CloseAllPop()
    {
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }
    public void DestroyBagPop(string Name)
    {
        Destroy(m_BagPopDic[Name].gameObject);
        if (m_BagPopDic.ContainsKey(Name))
        {
            m_BagPopDic.Remove(Name);
        }
    }
}
