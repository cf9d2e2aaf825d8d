// Stand-in for the Unity engine's Instantiate: a deep copy of an object's hierarchy into the scene.
// Serialized fields are copied (public or [SerializeField] on the game's types, every field not
// marked [NonSerialized] on the engine's own), references inside the copied tree are pointed at
// the copies, and the copy is named name + "(Clone)". Awake/OnEnable run on the active copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static readonly Assembly Engine = typeof(Object).Assembly;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            Awaken(copy);
            return original is GameObject ? copy : map[original];
        }

        static Object CloneAsset(Object original)
        {
            // Fields are copied by reference, so arrays and other objects stay shared with the
            // original, unlike Unity's independent asset copy.
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            foreach (var f in Fields(original.GetType()))
                f.SetValue(copy, f.GetValue(original));
            copy.m_Name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.m_Children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cg.transform);
            }
            return copy;
        }

        static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray()) Player.Activate(c);
            foreach (var child in go.transform.m_Children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>The fields Unity would serialize on this type.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.DeclaringType.Assembly == Engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var elem = array.GetType().GetElementType();
                    var newArray = Array.CreateInstance(elem, array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), elem, map), i);
                    return newArray;
            }
            var vt = value.GetType();
            // Structs are returned as they are, so arrays or lists inside them stay shared between
            // original and copy, unlike Unity.
            if (vt.IsValueType) return value;
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                var elem = vt.GetGenericArguments()[0];
                foreach (var item in (IList)value) list.Add(CopyValue(item, elem, map));
                return list;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(value, copy, map);
                return copy;
            }
            // A public field of any other reference type, such as a Dictionary, is set to null
            // here, wiping what the constructor made; Unity leaves fields it cannot serialize as
            // the constructor set them.
            return null;
        }
    }
}
