// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text, Button, ScrollRect, layout pieces,
// Canvas, CanvasScaler and GraphicRaycaster. Nothing is drawn; each keeps the state the scripts set
// and read, and the raycaster hits the enabled raycastTarget graphics whose rect holds the point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's UI types as plain state holders with no drawing. Layout happens only in
    /// VerticalLayoutGroup.LateUpdate and AspectRatioFitter's setters. Clicks and drags arrive
    /// through the event handler interfaces. GraphicRaycaster walks its object's subtree and
    /// reports the graphics it hits last-found first, with depth counting down.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
        Camera m_WorldCamera;
        /// <summary>
        /// With no camera set, this falls back to Camera.main, whereas Unity returns null.
        /// </summary>
        public Camera worldCamera { get => m_WorldCamera != null ? m_WorldCamera : Camera.main; set => m_WorldCamera = value; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>The graphic's own material, made on first use where none was set.</summary>
        public virtual Material material
        {
            // Each graphic makes its own material here, while Unity returns a shared default
            // material when none is set.
            get => m_Material ?? (m_Material = new Material("Default UI Material"));
            set => m_Material = value;
        }
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public override void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        int m_FontSize = 14;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }

        /// <summary>Width of the widest line: half the font size for a narrow character, the whole for a wide one.</summary>
        public float preferredWidth => Lines().Select(l => l.Sum(ch => ch < 0x1100 ? m_FontSize * 0.5f : m_FontSize)).DefaultIfEmpty(0).Max();
        public float preferredHeight => string.IsNullOrEmpty(VisibleText()) ? 0 : Lines().Length * m_FontSize;

        string VisibleText() => System.Text.RegularExpressions.Regex.Replace(m_Text, "<[^>]*>", "");
        string[] Lines() => VisibleText().Split('\n');
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        Transition m_Transition = Transition.ColorTint;
        bool m_Interactable = true;
        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The pointer button is not checked here, whereas Unity's Button reacts only to the
            // left button.
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        RectTransform m_Content;
        MovementType m_MovementType = MovementType.Elastic;
        bool m_Horizontal = true, m_Vertical = true;
        [NonSerialized] Vector2 m_PointerStart, m_ContentStart;
        [NonSerialized] bool m_Dragging;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (m_Content == null) return;
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }
        /// <summary>Moves the content with the pointer, on the axes that scroll.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || m_Content == null) return;
            var delta = eventData.position - m_PointerStart;
            if (!m_Horizontal) delta.x = 0;
            if (!m_Vertical) delta.y = 0;
            // movementType is not applied, so the content follows the pointer without the elastic
            // or clamped limits and inertia of Unity's ScrollRect.
            m_Content.anchoredPosition = m_ContentStart + delta;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
    }

    public class LayoutElement : UIBehaviour
    {
        bool m_IgnoreLayout;
        public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        float m_Spacing;
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    /// <summary>Stacks its active children from the top down, centred across, each below the last with the spacing between.</summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        void LateUpdate()
        {
            var rt = (RectTransform)transform;
            float y = rt.sizeDelta.y * (1 - rt.pivot.y);
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                var le = child.GetComponent<LayoutElement>();
                if (le != null && le.ignoreLayout) continue;
                var c = (RectTransform)child;
                c.anchoredPosition = new Vector2(rt.sizeDelta.x * (0.5f - rt.pivot.x) + c.sizeDelta.x * (c.pivot.x - 0.5f), y - c.sizeDelta.y * (1 - c.pivot.y));
                y -= c.sizeDelta.y + spacing;
            }
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        float m_AspectRatio = 1;
        AspectMode m_AspectMode = AspectMode.HeightControlsWidth;
        public AspectMode aspectMode { get => m_AspectMode; set { m_AspectMode = value; Fit(); } }
        public float aspectRatio { get => m_AspectRatio; set { m_AspectRatio = value; Fit(); } }

        void Fit()
        {
            var rt = (RectTransform)transform;
            // FitInParent and EnvelopeParent leave the size unchanged here, unlike Unity, which
            // sizes the rect from its parent.
            if (m_AspectMode == AspectMode.HeightControlsWidth) rt.sizeDelta = new Vector2(rt.sizeDelta.y * m_AspectRatio, rt.sizeDelta.y);
            else if (m_AspectMode == AspectMode.WidthControlsHeight) rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.x / m_AspectRatio);
        }
    }

    public class BaseMeshEffect : UIBehaviour { }

    public class Outline : BaseMeshEffect { }

    public class RectMask2D : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        Vector2 m_ReferenceResolution = new Vector2(800, 600);
        float m_MatchWidthOrHeight;
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
    }

    /// <summary>Hits the enabled, raycastTarget graphics of active objects under its canvas whose rect holds the point, topmost first.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var world = (Vector2)Camera.main.ScreenToWorldPoint(eventData.position);
            var hits = new List<Graphic>();
            Collect(transform, world, hits);
            int depth = hits.Count;
            foreach (var g in Enumerable.Reverse(hits))
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, depth = depth--, screenPosition = eventData.position, worldPosition = world });
        }

        static void Collect(Transform t, Vector2 world, List<Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var g in t.GetComponents<Graphic>())
                if (g.enabled && g.raycastTarget && ((RectTransform)t).worldRect.Contains(world)) hits.Add(g);
            foreach (Transform child in t) Collect(child, world, hits);
        }
    }
}
