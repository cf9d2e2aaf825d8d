/*
 * Implements a lock with four slots of toys hanging on lines. The player swaps toys between slots
 * and cycles each line's length. The lock opens when both the order and the heights equal the
 * inspector arrays m_OrderKey and m_HeightKey.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop5Puppet : LockBase
{
	public RectTransform[] m_LineTrans;
	public RectTransform[] m_ToyTrans;
	public int[] m_OrderKey;
	public int[] m_HeightKey;

	/// <summary>
	/// m_MyOrderKey[slot] is the toy index in that slot. The second click swaps entries, re-parents
	/// both toys and whitens the greyed one; clicking the same slot twice swaps nothing.
	/// </summary>
	int[] m_MyOrderKey = new int[] { 0, 1, 2, 3 };
	int[] m_MyHeightKey = new int[] { 3, 3, 3, 3 };
	int m_NowSelectChacater = -1;
	public override void Btn_TriggerClick(int index)
	{
		if (m_NowSelectChacater == -1)
		{
			m_ToyTrans[m_MyOrderKey[index]].GetComponent<Image>().color = Color.grey;
			m_NowSelectChacater = index;
		}
		else
		{
			var temp = m_MyOrderKey[index];
			m_MyOrderKey[index] = m_MyOrderKey[m_NowSelectChacater];
			m_MyOrderKey[m_NowSelectChacater] = temp;
			m_ToyTrans[m_MyOrderKey[index]].SetParent(m_LineTrans[index], false);
			m_ToyTrans[m_MyOrderKey[m_NowSelectChacater]].SetParent(m_LineTrans[m_NowSelectChacater], false);
			m_ToyTrans[m_MyOrderKey[index]].GetComponent<Image>().color = Color.white;
			m_NowSelectChacater = -1;
			ChargeCorrect();
		}
	}

	public void Btn_DownClick(int index)
	{
		// Heights cycle 3, 0, 1, 2, 3 and set the line to 0, 50, 100 or 150 units tall.
		m_MyHeightKey[index] = ++m_MyHeightKey[index] % 4;
		m_LineTrans[index].DOSizeDelta(new Vector2(2, m_MyHeightKey[index] * 50), 0.1F);
		ChargeCorrect();
	}

	private void ChargeCorrect()
	{
		for (int i = 0; i < m_MyOrderKey.Length; i++)
		{
			if (m_OrderKey[i] != m_MyOrderKey[i]) return;
		}
		for (int i = 0; i < m_MyHeightKey.Length; i++)
		{
			if (m_HeightKey[i] != m_MyHeightKey[i]) return;
		}
		LockOpen();
	}
}
