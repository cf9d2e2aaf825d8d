// Stand-in for the Unity engine's Transform and RectTransform. Every GameObject's transform is a
// RectTransform. A plain model: world position = parent's world position + local position
// (anchoredPosition); scale and rotation are kept but do not move children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Transform with parent links and ordered child lists. Euler angles add up along the
    /// parent chain and lossyScale multiplies the parents' scales. Each reparenting hands the
    /// earlier active state to Player.HierarchyActiveChanged, so behaviours below get OnEnable or
    /// OnDisable as activity changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Vector3 m_LocalEuler;

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (!gameObject.m_IsAsset) Player.HierarchyActiveChanged(gameObject, wasActive);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.m_Children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity reorders it among the scene's root
            // objects.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Max(0, Math.Min(index, m_Parent.m_Children.Count)), this);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 lossyScale
        {
            get
            {
                var s = m_LocalScale;
                for (var t = m_Parent; t != null; t = t.m_Parent) s = new Vector3(s.x * t.m_LocalScale.x, s.y * t.m_LocalScale.y, s.z * t.m_LocalScale.z);
                return s;
            }
        }
        public Vector3 localEulerAngles { get => m_LocalEuler; set => m_LocalEuler = value; }
        public Vector3 eulerAngles
        {
            // Parent and local angles are summed per axis, which matches Unity's quaternion
            // composition only for turns about a single axis.
            get => m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler;
            set => m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles;
        }
        public Quaternion localRotation { get => Quaternion.Euler(m_LocalEuler); set => m_LocalEuler = value.eulerAngles; }
        public void Rotate(Vector3 eulers) => m_LocalEuler += eulers;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
        /// <summary>A new size sends OnRectTransformDimensionsChange to the object's behaviours.</summary>
        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set
            {
                if (m_SizeDelta == value) return;
                m_SizeDelta = value;
                if (gameObject != null && !gameObject.m_IsAsset && gameObject.activeInHierarchy)
                    foreach (var c in gameObject.m_Components.ToArray())
                        if (c is Behaviour b && b.enabled) Messages.Send(b, "OnRectTransformDimensionsChange");
            }
        }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        /// <summary>The rectangle in world space (the plain model: scaled by the lossy scale about the pivot).</summary>
        internal Rect worldRect
        {
            get
            {
                var s = lossyScale;
                var p = position;
                float w = m_SizeDelta.x * Math.Abs(s.x), h = m_SizeDelta.y * Math.Abs(s.y);
                return new Rect(p.x - w * m_Pivot.x, p.y - h * m_Pivot.y, w, h);
            }
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = worldRect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, position.z);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, position.z);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, position.z);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, position.z);
        }
    }
}
