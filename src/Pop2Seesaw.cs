/*
 * Runs a balance puzzle popup with four plates, whose weights are 1, 3, 5 and 7, and two sides.
 * Init reads each plate's saved side from mission data, where -1 means not placed, and moves the
 * placed plates under their side. It then tilts the seesaw and the pointer by (left weight minus
 * right weight) times 2 degrees. Btn_SetPlate places the plate selected in the bag, and
 * Btn_GetPlate takes one back. Both save the side and redo the sum. m_SetedPlates holds the
 * session's copy of the saved sides, indexed 0 and 1.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pop2Seesaw : PopBase
{
	public Image[] m_TriggerImages;
	public Image[] m_PlateImages;
	public RectTransform m_SeesawTrans;
	public RectTransform m_PointerTrans;
	public RectTransform[] m_HorizontalTrans;

	private RectTransform[] m_PlateTrans = new RectTransform[4];
	/// <summary>
	/// Gives plate i the weight m_Weight[i]. One balanced layout is plates 0 and 3 (1+7) against
	/// plates 1 and 2 (3+5), which gives 8 = 8.
	/// </summary>
	private int[] m_Weight = new int[] { 1, 3, 5, 7 };
	private List<int>[] m_SetedPlates = new List<int>[] { new List<int>(), new List<int>() };
	private Window_Bag m_Bag;

	public override void Init(params string[] paramters)
	{
		for (int i = 0; i < 4; i++)
		{
			int index = GameDataManager.GetMissionData("SetM2Plate" + i, -1);
			m_PlateTrans[i] = m_PlateImages[i].rectTransform;
			if (index == -1)
			{
				continue;
			}
			m_SetedPlates[index].Add(i);
			m_PlateTrans[i].SetParent(m_HorizontalTrans[index]);
			m_PlateImages[i].Visiable(true);
		}
		int sum1 = 0;
		for (int i = 0; i < m_SetedPlates[0].Count; i++)
		{
			sum1 += m_Weight[m_SetedPlates[0][i]];
		}
		int sum2 = 0;
		for (int i = 0; i < m_SetedPlates[1].Count; i++)
		{
			sum2 += m_Weight[m_SetedPlates[1][i]];
		}
		int res = sum1 - sum2;
		// Rotate adds to the scene's current angle, while the handlers use DORotate to an absolute
		// angle. For example, plate 3 on the left (7) against plates 0 and 1 on the right (4)
		// gives res 3, a 6-degree tilt.
		m_SeesawTrans.Rotate(new Vector3(0, 0, res * 2));
		m_PointerTrans.Rotate(new Vector3(0, 0, res * 2));

		// Once balanced, every trigger and plate stops taking clicks, so the solved layout stays
		// fixed.
		if (GameDataManager.GetOpreationData("OpenM2Seesaw"))
		{
			for (int i = 0; i < m_TriggerImages.Length; i++)
				m_TriggerImages[i].raycastTarget = false;
			for (int i = 0; i < m_PlateImages.Length; i++)
				m_PlateImages[i].raycastTarget = false;
		}

		m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
	}

	public void Btn_SetPlate(int index)
	{
		if (m_Bag.m_SelectedItem != null && m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith("M2Plate"))
		{
			// Reads the digit after the 7 characters of "M2Plate", so "M2Plate2" gives plate 2.
			int plate = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Substring(7, 1));
			GameDataManager.SaveMissionData("SetM2Plate" + plate, index.ToString());
			m_SetedPlates[index].Add(plate);
			m_PlateTrans[plate].SetParent(m_HorizontalTrans[index]);
			// Resets the rotation so the plate sits level in its new parent.
			m_PlateTrans[plate].localRotation = Quaternion.identity;
			m_PlateImages[plate].Show(true);
			m_Bag.UseItem(true);

			int sum1 = 0;
			for (int i = 0; i < m_SetedPlates[0].Count; i++)
			{
				sum1 += m_Weight[m_SetedPlates[0][i]];
			}
			int sum2 = 0;
			for (int i = 0; i < m_SetedPlates[1].Count; i++)
			{
				sum2 += m_Weight[m_SetedPlates[1][i]];
			}
			int res = sum1 - sum2;
			m_SeesawTrans.DORotate(new Vector3(0, 0, res * 2), 0.25f);
			m_PointerTrans.DORotate(new Vector3(0, 0, res * 2), 0.25f);
			// A key is awarded only here, when a placement brings the sums equal.
			if (res == 0)
			{
				WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M2Key"), true, true);
				GameDataManager.SaveOperationData("OpenM2Seesaw");
				for (int i = 0; i < m_TriggerImages.Length; i++) m_TriggerImages[i].raycastTarget = false;
				for (int i = 0; i < m_PlateImages.Length; i++) m_PlateImages[i].raycastTarget = false;
			}
		}
	}

	public void Btn_GetPlate(int index)
	{
		m_PlateImages[index].Hide(false);
		// Moves the plate back under the popup itself.
		m_PlateTrans[index].SetParent(transform);
		ItemInfo item = GameDataManager.GetItemInfo("M2Plate" + index);
		m_Bag.GetItem(item, true, true);
		int side = GameDataManager.GetMissionData("SetM2Plate" + index, -1);// 解绑的时候，找出棋子绑着的那个模块
		m_SetedPlates[side].Remove(index);
		GameDataManager.SaveMissionData("SetM2Plate" + index, "-1");
		int sum1 = 0;
		for (int i = 0; i < m_SetedPlates[0].Count; i++)
		{
			sum1 += m_Weight[m_SetedPlates[0][i]];
		}
		int sum2 = 0;
		for (int i = 0; i < m_SetedPlates[1].Count; i++)
		{
			sum2 += m_Weight[m_SetedPlates[1][i]];
		}
		int res = sum1 - sum2;
		m_SeesawTrans.DORotate(new Vector3(0, 0, res * 2), 0.25f);
		m_PointerTrans.DORotate(new Vector3(0, 0, res * 2), 0.25f);
	}
}
