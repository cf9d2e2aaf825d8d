// Stand-in for DOTween (a small tween engine): the list of live tweens, the hidden "[DOTween]" object
// whose Update advances them by the scaled frame time, and the static DOTween entry points.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A new, empty sequence; it plays (and is killed at its end) unless told otherwise.</summary>
        public static DG.Tweening.Sequence Sequence()
        {
            var s = new DG.Tweening.Sequence();
            TweenManager.Add(s);
            return s;
        }

        /// <summary>Kills every tween whose target is the given object (completing it first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false) => TweenManager.ForTarget(targetOrId, t =>
        {
            if (complete) t.DoComplete();
            t.DoKill();
        });
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenDriver s_Driver;

        internal static void Add(Tween t)
        {
            if (s_Driver == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<TweenDriver>();
            }
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) => s_Tweens.Remove(t);

        /// <summary>Advances every live top-level tween; a tween whose target is destroyed is dropped silently.</summary>
        internal static void Update(float dt)
        {
            if (dt <= 0) return;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Parent != null) continue;
                if (t.TargetGone)
                {
                    t.MarkKilled();
                    continue;
                }
                t.Update(dt);
            }
            s_Tweens.RemoveAll(t => t.m_Killed || t.m_Parent != null);
        }

        /// <summary>Runs the action on every live top-level tween of the target; returns how many there were.</summary>
        internal static int ForTarget(object target, System.Action<Tween> action)
        {
            if (target is null) return 0;
            var list = s_Tweens.FindAll(t => !t.m_Killed && t.m_Parent == null && ReferenceEquals(t.m_Target, target));
            foreach (var t in list) action(t);
            return list.Count;
        }

        /// <summary>The driver went with a scene reset: its tweens go with it.</summary>
        internal static void DriverDestroyed(TweenDriver driver)
        {
            if (!ReferenceEquals(driver, s_Driver)) return;
            foreach (var t in s_Tweens) t.MarkKilled();
            s_Tweens.Clear();
            s_Driver = null;
        }
    }

    /// <summary>The hidden behaviour on "[DOTween]" that drives the tweens each frame.</summary>
    internal sealed class TweenDriver : MonoBehaviour
    {
        void Update() => TweenManager.Update(Time.deltaTime);
        void OnDestroy() => TweenManager.DriverDestroyed(this);
    }
}
