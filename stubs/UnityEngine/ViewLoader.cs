// Stand-in for the Unity engine's prefab assets: builds a prefab (a template outside the scene) from
// a view file, prefabs/<Name>.json, in this form:
//   { "components": { "TypeName": { "field": value } }, "children": [ { "name", "active", "components", "children" } ] }
// A reference field takes a name (or a list of names) of an object of the prefab, or of an asset.
// A component or GameObject field left out is a blank placeholder child named after the field;
// where there is no view file, the prefab is an object holding the MonoBehaviour of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Builds a prefab in two passes: Load parses the view file, or makes a view holding one
    /// component named like the prefab when that name finds a MonoBehaviour type, and Build walks
    /// the view depth first, creating each child object and adding components while it collects
    /// their field values. Only once the whole tree exists does SetFields assign those values, so a
    /// reference can name any object of the prefab, even one made later in the walk.
    /// FillPlaceholders then runs over components whose types lie outside the engine's assembly.
    /// FindType caches every lookup by name, a miss included, as null.
    /// </summary>
    internal static class ViewLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static GameObject Load(string name, string file)
        {
            JObject view;
            if (file != null) view = JObject.Parse(File.ReadAllText(file));
            else
            {
                view = new JObject();
                var type = FindType(name);
                if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type)) view["components"] = new JObject { [name] = new JObject() };
            }
            var root = new GameObject(name, true);
            var fields = new List<(Component, JObject)>();
            Build(root, view, fields);
            foreach (var (component, values) in fields) SetFields(component, values, root);
            FillPlaceholders(root);
            return root;
        }

        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var type)) return type;
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
                    .OrderBy(t => t.FullName == name ? 0 : 1).FirstOrDefault();
                return s_Types[name] = type;
            }
        }

        static void Build(GameObject go, JObject view, List<(Component, JObject)> fields)
        {
            if (view["active"] != null) go.m_ActiveSelf = view["active"].Value<bool>();
            if (view["components"] is JObject components)
                foreach (var pair in components)
                {
                    var type = FindType(pair.Key) ?? throw new InvalidOperationException($"View {go.name}: no component type {pair.Key}");
                    var c = go.GetComponent(type) ?? go.AddComponent(type);
                    if (pair.Value is JObject values && values.Count > 0) fields.Add((c, values));
                }
            if (view["children"] is JArray children)
                foreach (JObject childView in children)
                {
                    var child = new GameObject(childView["name"]?.Value<string>() ?? "GameObject", true);
                    child.transform.SetParent(go.transform, false);
                    Build(child, childView, fields);
                }
        }

        static void SetFields(object target, JObject values, GameObject root)
        {
            var type = target.GetType();
            foreach (var pair in values)
            {
                var field = Cloner.Fields(type).FirstOrDefault(f => f.Name == pair.Key);
                if (field != null) { field.SetValue(target, Convert(pair.Value, field.FieldType, root)); continue; }
                var prop = type.GetProperty(pair.Key, BindingFlags.Instance | BindingFlags.Public);
                if (prop != null && prop.CanWrite) { prop.SetValue(target, Convert(pair.Value, prop.PropertyType, root)); continue; }
                throw new InvalidOperationException($"View {root.name}: {type.Name} has no field {pair.Key}");
            }
        }

        static object Convert(JToken token, Type type, GameObject root)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return Reference(token.Value<string>(), type, root);
            if (type.IsArray)
            {
                var elem = type.GetElementType();
                var items = ((JArray)token).Select(t => Convert(t, elem, root)).ToArray();
                var array = Array.CreateInstance(elem, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var t in (JArray)token) list.Add(Convert(t, type.GetGenericArguments()[0], root));
                return list;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && token is JObject obj)
            {
                var instance = New(type);
                SetFields(instance, obj, root);
                return instance;
            }
            return token.ToObject(type, JsonSerializer.Create(JsonUtility.Settings));
        }

        static object New(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static Object Reference(string name, Type type, GameObject root)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                string folder = Path.Combine(Application.streamingAssetsPath, "AssetBundles", "Windows", type == typeof(AudioClip) ? "sounds" : "textures");
                return AssetFiles.Load(folder, name, type);
            }
            var go = FindObject(root, name);
            if (go == null)
            {
                go = new GameObject(name, true);
                go.transform.SetParent(root.transform, false);
            }
            return ComponentOf(go, type);
        }

        static GameObject FindObject(GameObject root, string name)
        {
            if (name.Contains('/')) return root.transform.Find(name)?.gameObject;
            var queue = new Queue<Transform>();
            queue.Enqueue(root.transform);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                if (t.name == name) return t.gameObject;
                foreach (var c in t.m_Children) queue.Enqueue(c);
            }
            return null;
        }

        static Object ComponentOf(GameObject go, Type type)
        {
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c == null && !type.IsAbstract) c = go.AddComponent(type);
            return c;
        }

        /// <summary>Gives every left-out field of the game's components Unity's default or a blank placeholder.</summary>
        static void FillPlaceholders(GameObject root)
        {
            var done = new HashSet<Component>();
            for (int pass = 0; pass < 8; pass++)
            {
                var todo = root.GetComponentsInChildren<Component>(true)
                    .Where(c => c.GetType().Assembly != Cloner.Engine && !done.Contains(c)).ToList();
                if (todo.Count == 0) break;
                foreach (var c in todo)
                {
                    done.Add(c);
                    Fill(c, c.gameObject, 0);
                }
            }
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in Cloner.Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == Cloner.Engine) continue;
                var type = f.FieldType;
                object value = f.GetValue(target);
                if (value != null && !(value is Object o && o == null))
                {
                    if (depth < 4 && type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
                        Fill(value, owner, depth + 1);
                    continue;
                }
                if (type == typeof(string)) f.SetValue(target, string.Empty);
                else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                {
                    var child = owner.transform.Find(f.Name)?.gameObject;
                    if (child == null)
                    {
                        child = new GameObject(f.Name, true);
                        child.transform.SetParent(owner.transform, false);
                    }
                    f.SetValue(target, ComponentOf(child, type));
                }
                else if (depth < 4 && type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
                {
                    var instance = New(type);
                    Fill(instance, owner, depth + 1);
                    f.SetValue(target, instance);
                }
            }
        }
    }
}
