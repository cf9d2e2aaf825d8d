/*
 * On click, shows m_TextId through UIRoot.ShowTop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ComponentFloatingText : MonoBehaviour,IPointerClickHandler
{
    public string m_TextId;

    public void OnPointerClick(PointerEventData eventData)
    {
        UIRoot.Instance.ShowTop(m_TextId);
    }
}
