/*
 * On click, starts chat paragraph m_ParagraphId, passing m_IsSave, which defaults to true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler
{
    public string m_ParagraphId;

    public bool m_IsSave = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Chat.ChargeStartChat(m_ParagraphId, m_IsSave);
    }
}
