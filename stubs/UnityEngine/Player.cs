// Stand-in for the Unity player's frame loop: the host control class (not a Unity API). It keeps the
// scene's objects, runs frames on simulated time (Start, Update, coroutines, LateUpdate, OnGUI,
// then the destroys of that frame), sends OnApplicationPause and resets the scene as a scene load does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();

        /// <summary>Every live object of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
        /// <summary>The scene's root objects.</summary>
        public static IEnumerable<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent == null);

        internal static void Register(GameObject go) => s_Objects.Add(go);
        /// <summary>An operation whose completion does work (a scene load): finished at the start of its frame.</summary>
        internal static void Track(AsyncOperation op) => s_Operations.Add(op);

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (var op in s_Operations.ToArray())
                if (op.isDone) s_Operations.Remove(op);
            var all = Behaviours();
            foreach (var b in all)
                if (Live(b) && !b.m_Started) { b.m_Started = true; Messages.Send(b, "Start"); }
            foreach (var b in all)
                if (Live(b) && b.m_Started) Messages.Send(b, "Update");
            foreach (var b in all)
                if (b is MonoBehaviour mb && !mb.m_Destroyed)
                    foreach (var co in mb.m_Coroutines.ToArray()) co.Step();
            foreach (var b in all)
                if (Live(b) && b.m_Started) Messages.Send(b, "LateUpdate");
            foreach (var b in all)
                if (Live(b) && b.m_Started) Messages.Send(b, "OnGUI");
            foreach (var o in s_DestroyQueue.ToArray()) DestroyNow(o);
            s_DestroyQueue.Clear();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given simulated (unscaled) seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as a phone going to the background does.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours())
                if (Live(b)) Messages.Send(b, "OnApplicationPause", paused);
        }

        /// <summary>Destroys everything not marked DontDestroyOnLoad, as loading a scene does.</summary>
        public static void ResetScene(bool everything = false)
        {
            DestroyTrees(Roots().Where(go => everything || !go.m_DontDestroy).ToArray());
            s_DestroyQueue.Clear();
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        static bool Live(Behaviour b) => !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components)
                        if (c is Behaviour b) list.Add(b);
            return list;
        }

        /// <summary>A component of an active object: Awake once, then OnEnable if enabled.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Send(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Messages.Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool stopCoroutines = false)
        {
            if (!(c is Behaviour b)) return;
            if (stopCoroutines && b is MonoBehaviour mb) mb.StopAllCoroutines();
            if (b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsAsset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var objects = new List<GameObject>();
            Subtree(go, objects);
            foreach (var o in objects)
            {
                if (now && !o.activeInHierarchy) continue;
                foreach (var c in o.m_Components.ToArray())
                    if (now) Activate(c); else Deactivate(c, true);
            }
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.m_Children.ToArray()) Subtree(child.gameObject, into);
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj is GameObject g && g.m_IsAsset || obj is Component c && c.gameObject.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        /// <summary>Destroys whole trees as a scene unload does: every OnDisable first, then every OnDestroy, then the objects.</summary>
        static void DestroyTrees(GameObject[] roots)
        {
            var objects = new List<GameObject>();
            foreach (var root in roots) Subtree(root, objects);
            foreach (var o in objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (var comp in o.m_Components.ToArray()) Deactivate(comp, true);
            foreach (var o in objects)
                foreach (var comp in o.m_Components.ToArray())
                    if (comp is Behaviour b && b.m_Awoken) Messages.Send(b, "OnDestroy");
            foreach (var root in roots)
            {
                root.transform.m_Parent?.m_Children.Remove(root.transform);
                root.transform.m_Parent = null;
            }
            foreach (var o in objects)
            {
                foreach (var comp in o.m_Components) comp.m_Destroyed = true;
                o.m_Destroyed = true;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyTrees(new[] { go });
            else if (obj is Component comp)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                if (comp.gameObject.activeInHierarchy) Deactivate(comp, true);
                if (comp is Behaviour b && b.m_Awoken) Messages.Send(b, "OnDestroy");
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }
    }
}
