/*
 * Implements a grid maze lock: a marker image steps between cells of a grid that is m_ColDount
 * wide, and each cell's MazePointInfo says which of four directions are open. The trigger index is
 * the direction: 0 up, 1 down, 2 left, 3 right. Btn_TriggerClick moves the marker if that
 * direction is allowed, tweens it, saves the position, and calls LockOpen on reaching
 * m_FinishIndex. With m_NeedToSet the marker is first placed from the bag through Btn_SetItem.
 * Both the placement and the position are saved for CloseInit to restore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MazePointInfo
{
    /// <summary>
    /// 上下左右
    /// </summary>
    public bool[] m_CanMove = new bool[4];
}
public class LockMazeBase : LockBase
{
    public Image m_ItemImage;
    private RectTransform m_ItemTrans;

    public MazePointInfo[] m_MazeInfos;
    public int m_ColDount;
    public int m_FinishIndex;
    private int m_NowIndex;
    public Vector2 m_RegionPos;
    public Vector2 m_OffsetDis;
    /// <summary>
    /// 是否需要放入道具
    /// </summary>
    public bool m_NeedToSet;
    public Image m_SetTrigger;
    public string m_SetItemName;
    public string m_SetFloatingTextId;

    private Window_Bag m_Bag;

    protected override void CloseInit()
    {
        if (m_NeedToSet)
        {
            if (GameDataManager.GetOpreationData(m_OpreationName + "SetItem"))
            {
                m_SetTrigger.raycastTarget = false;
                // The marker was placed in an earlier session, so it is shown and the set trigger
                // is disabled.
                m_ItemImage.Visiable();
            }
            else
            {
                m_SetTrigger.GetComponent<Button>().onClick.AddListener(delegate
                {
                    Btn_SetItem();
                });
                // m_Bag is fetched only here, the same branch that wires Btn_SetItem.
                m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            }
        }

        // Restores the saved cell index, defaulting to 0. For example, with m_ColDount 4, index 6
        // is row 1, col 2, at (2·m_OffsetDis.x, -m_OffsetDis.y) + m_RegionPos.
        m_NowIndex = GameDataManager.GetMissionData(m_OpreationName + "Pos", 0);
        m_ItemTrans = m_ItemImage.rectTransform;
        int row = m_NowIndex / m_ColDount;
        int col = m_NowIndex % m_ColDount;
        m_ItemTrans.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;

        base.CloseInit();
    }

    protected override void OpenInit()
    {
        m_SetTrigger.raycastTarget = false;
        int row = m_FinishIndex / m_ColDount;
        int col = m_FinishIndex % m_ColDount;
        m_ItemImage.rectTransform.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;
        m_ItemImage.Visiable();
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        int row = m_NowIndex / m_ColDount;
        int col = m_NowIndex % m_ColDount;
        // Only the current cell's flags are checked and grid bounds are not, so edge cells need
        // their outward directions set to false.
        if (!m_MazeInfos[m_NowIndex].m_CanMove[index])
        {
            return;
        }
        if (index == 0)
        {
            row--;
        }
        else if (index == 1)
        {
            row++;
        }
        else if (index == 2)
        {
            col--;
        }
        else if (index == 3)
        {
            col++;
        }

        // For example, with m_ColDount 4, moving right (3) from index 6 gives col 3 and index 7.
        m_NowIndex = row * m_ColDount + col;

        // DOComplete jumps any running move tween to its end before the next one starts.
        m_ItemTrans.DOComplete();
        m_ItemTrans.DOAnchorPos(new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos, 0.1f);
        GameDataManager.SaveMissionData(m_OpreationName + "Pos", m_NowIndex.ToString());

        if (m_NowIndex == m_FinishIndex)
        {
            LockOpen();
        }
    }

    public void Btn_SetItem()
    {
        if (m_Bag.IsSelect(m_SetItemName))
        {
            GameDataManager.SaveOperationData(m_OpreationName + "SetItem");

            m_Bag.UseItem(true);

            m_ItemImage.Show();
            m_SetTrigger.raycastTarget = false;
        }
        else if (!string.IsNullOrEmpty(m_SetFloatingTextId))
        {
            UIRoot.Instance.ShowTop(m_SetFloatingTextId);
        }
    }
}
