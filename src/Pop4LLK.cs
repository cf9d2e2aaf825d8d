/*
 * Implements a match-pairs lock over 70 tiles. CloseInit paints each trigger with the sprite at
 * index m_Keys[i], and two clicks on different tiles with equal keys hide both. Cleared keys
 * become -1, so the lock opens when the key sum reaches -70.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop4LLK : LockBase
{
    public Sprite[] m_LLKSprites;
    int[] m_Keys = new int[]{
        0,4,1,2,8,12,6,3
        ,11,9,10,12,5,13,4,12
        ,1,0,2,10,3,11,4,0
        ,9,6,11,13,5,7,8,4
        ,0,1,2,10,7,9,11,4
        ,3,6,12,5,9,11,1,10
        ,1,13,4,1,12,2,6,3
        ,0,1,12,4,4,13,4,11
        ,4,9,1,0,5,9,
    };

    int m_NowSelect = -1;

    protected override void CloseInit()
    {
        base.CloseInit();
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_LLKSprites[m_Keys[i]];
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        // The first click greys a tile, and a second click on the same tile deselects it. A click
        // on a different tile either clears the pair or moves the selection there.
        if (m_NowSelect == -1)
        {
            m_NowSelect = index;
            m_Triggers[index].color = Color.grey;
        }
        else if (index == m_NowSelect)
        {
            m_NowSelect = -1;
            m_Triggers[index].color = Color.white;
        }
        else if (m_Keys[m_NowSelect] == m_Keys[index])
        {
            m_Triggers[m_NowSelect].Hide(false);
            m_Triggers[index].Hide(false);
            m_Keys[m_NowSelect] = m_Keys[index] = -1;
            m_NowSelect = -1;
            int value = 0;
            for (int i = 0; i < m_Keys.Length; i++)
            {
                value += m_Keys[i];
            }
            // Keys never go below -1, so the sum is -70 only when all 70 are -1.
            if (value == -70)
            {
                LockOpen();
            }
        }
        else
        {
            m_Triggers[m_NowSelect].color = Color.white;
            m_Triggers[index].color = Color.grey;
            m_NowSelect = index;
        }
    }


}
