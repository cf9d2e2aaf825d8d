/*
 * Draggable tower disc. While dragged it leaves its layout group through ignoreLayout, and on
 * release it asks m_Lock to judge the move through ChargeMove before it rejoins the layout.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HanoiTowerPart : DragBase
{
	public int m_ColIndex;
	public int m_Key;
	public LockHanoiTowerBase m_Lock;
	private LayoutElement m_LayoutElement;
	internal Image m_Trigger;
	public override void Init()
	{
		base.Init();
		this.m_LayoutElement = base.GetComponent<LayoutElement>();
		this.m_Trigger = base.GetComponent<Image>();
	}
	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		this.m_LayoutElement.ignoreLayout = true;
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		this.m_Lock.ChargeMove(this);
		this.m_LayoutElement.ignoreLayout = false;
	}
}
