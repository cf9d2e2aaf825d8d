/*
 * Implements a dial lock: each trigger's own RectTransform turns in steps of -360/m_MaxKey
 * degrees, clockwise on screen. Its count m_MyKey[i] wraps within 0..m_MaxKey-1. Each click adds
 * one step with a 0.1 s additive tween, and LockOpen runs when every count equals m_Key. OpenInit
 * rotates each dial straight to its key.
 */
using DG.Tweening;
using UnityEngine;

public class LockRotateBase : LockBase
{
    private RectTransform[] m_Trans;

    public int m_MaxKey;
    public int[] m_Key;

    private int[] m_MyKey;
    private int m_StepAngle;
    protected override void OpenInit()
    {
        m_Trans = new RectTransform[m_Triggers.Length];
        // Uses integer division: m_MaxKey 8 gives -45 per step, and m_MaxKey 7 gives -51.
        m_StepAngle = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            m_Trans[i].Rotate(new Vector3(0, 0, m_StepAngle * m_Key[i]));
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        m_Trans = new RectTransform[m_Triggers.Length];
        m_StepAngle = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
        // The rotation is additive (LocalAxisAdd), so the dial's angle keeps accumulating one step
        // per click while the count wraps.
        m_Trans[index].DORotate(new Vector3(0, 0, m_StepAngle), 0.1f, RotateMode.LocalAxisAdd);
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
