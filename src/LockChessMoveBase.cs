/*
 * Implements a sliding-tile lock on a grid that is m_ColCount cells wide, where m_MyKey is the
 * current board and m_Key is the solved board, both indexed by cell. Cell values are tile numbers
 * starting at 1: 0 marks the empty cell, and -1 marks a cell that holds no tile and is never a
 * move target. Tile n is drawn by m_MoveTrans[n - 1], and trigger i is cell i. A click moves that
 * cell's tile into an empty neighbour, tweens it there and updates the board; LockOpen runs when
 * every cell equals m_Key.
 */
using DG.Tweening;
using UnityEngine;

public class LockChessMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;
    public int m_ColCount;
    /// <summary>
    /// 区域起点位置
    /// </summary>
    public Vector2 m_RegionPos;
    /// <summary>
    /// 横向或者纵向距离
    /// </summary>
    public Vector2 m_Distance;
    /// <summary>
    /// Target board, compared cell by cell with m_MyKey after each move.
    /// </summary>
    public int[] m_Key;
    /// <summary>
    /// Current board; its starting values come from the serialized field.
    /// </summary>
    public int[] m_MyKey;

    protected override void OpenInit()
    {
        base.OpenInit();
        for (int cell = 0; cell < m_Key.Length; cell++)
        {
            if (m_Key[cell] == -1 || m_Key[cell] == 0)
            {
                continue;
            }
            // Maps a cell to a position, with rows growing downward. For example, with m_ColCount
            // 3 and m_Distance (100, 100), cell 5 is row 1, col 2, placed at (200, -100) +
            // m_RegionPos.
            int keyRow = cell / m_ColCount;
            int keyCol = cell % m_ColCount;
            m_MoveTrans[m_Key[cell] - 1].anchoredPosition = new Vector2(keyCol * m_Distance.x, -keyRow * m_Distance.y) + m_RegionPos;
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        // Clicking the empty cell or a -1 cell does nothing.
        if (m_MyKey[index] == 0 || m_MyKey[index] == -1)
        {
            return;
        }
        int row = index / m_ColCount;
        int col = index % m_ColCount;
        int canReplaceIndex = -1;
        // Searches for an empty (0) neighbour. In an edge column the same-row neighbour on the
        // inner side is tried first, then the row below, then the row above, each including the
        // diagonal toward the inner side. Later matches overwrite earlier ones, so an empty cell
        // above wins over one below.
        if (col == 0)
        {
            if (m_MyKey[index + 1] == 0)
            {
                canReplaceIndex = index + 1;
            }
            else
            {
                int down = index + m_ColCount;
                int up = index - m_ColCount;
                if (down < m_MyKey.Length)
                {
                    if (m_MyKey[down] == 0)
                    {
                        canReplaceIndex = down;
                    }
                    else if (m_MyKey[down + 1] == 0)
                    {
                        canReplaceIndex = down + 1;
                    }
                }
                if (up >= 0)
                {
                    if (m_MyKey[up] == 0)
                    {
                        canReplaceIndex = up;
                    }
                    else if (m_MyKey[up + 1] == 0)
                    {
                        canReplaceIndex = up + 1;
                    }
                }
            }
        }
        else if (col == m_ColCount - 1)
        {
            if (m_MyKey[index - 1] == 0)
            {
                canReplaceIndex = index - 1;
            }
            else
            {
                int down = index + m_ColCount;
                int up = index - m_ColCount;
                if (down < m_MyKey.Length)
                {
                    if (m_MyKey[down] == 0)
                    {
                        canReplaceIndex = down;
                    }
                    else if (m_MyKey[down - 1] == 0)
                    {
                        canReplaceIndex = down - 1;
                    }
                }
                if (up >= 0)
                {
                    if (m_MyKey[up] == 0)
                    {
                        canReplaceIndex = up;
                    }
                    else if (m_MyKey[up - 1] == 0)
                    {
                        canReplaceIndex = up - 1;
                    }
                }
            }
        }
        else if (m_MyKey[index + 1] == 0)
        {
            canReplaceIndex = index + 1;
        }
        else if (m_MyKey[index - 1] == 0)
        {
            canReplaceIndex = index - 1;
        }
        else
        {
            int down = index + m_ColCount;
            int up = index - m_ColCount;
            if (down < m_MyKey.Length)
            {
                if (m_MyKey[down] == 0)
                {
                    canReplaceIndex = down;
                }
                else if (m_MyKey[down - 1] == 0)
                {
                    canReplaceIndex = down - 1;
                }
                else if (m_MyKey[down + 1] == 0)
                {
                    canReplaceIndex = down + 1;
                }
            }
            if (up >= 0)
            {
                if (m_MyKey[up] == 0)
                {
                    canReplaceIndex = up;
                }
                else if (m_MyKey[up - 1] == 0)
                {
                    canReplaceIndex = up - 1;
                }
                else if (m_MyKey[up + 1] == 0)
                {
                    canReplaceIndex = up + 1;
                }
            }
        }
        // With no empty neighbour the click is ignored.
        if (canReplaceIndex == -1)
        {
            return;
        }

        row = canReplaceIndex / m_ColCount;
        col = canReplaceIndex % m_ColCount;
        // Tweens the tile over 0.1 s to the target cell, using the same mapping as OpenInit. The
        // board array changes at once, without waiting for the tween to finish.
        m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos, 0.1f);

        // Moves the tile number into the target cell and leaves the clicked cell empty.
        m_MyKey[canReplaceIndex] = m_MyKey[index];
        m_MyKey[index] = 0;

        // The board counts as solved only when every cell, including the 0 and -1 cells, equals
        // m_Key.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }

        LockOpen();
    }
}
