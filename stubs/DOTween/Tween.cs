// Stand-in for DOTween (a small tween engine): Tween, Tweener and Sequence, with the stepping logic
// (delay, loops, eases, direction, callbacks) that the hidden frame driver runs every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween's state is its loop index and its time inside that loop (0..duration). Top-level
    /// tweens are stepped by the driver; a tween put into a Sequence is moved by that sequence only.
    /// </summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal double m_Duration;
        internal int m_Loops = 1;                       // -1: forever
        internal LoopType m_LoopType = LoopType.Restart;
        internal double m_Delay;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true;
        internal TweenCallback m_OnPlay, m_OnPause, m_OnComplete, m_OnRewind, m_OnStepComplete;

        internal Sequence m_Parent;
        internal bool m_Playing, m_Backwards, m_Started, m_Complete, m_Killed;
        internal bool m_PlayPending;                    // autoplay: OnPlay is sent on the first update
        internal double m_DelayElapsed;
        internal int m_LoopIndex;
        internal double m_Local;
        internal int m_Version;                         // bumped by every control call that moves or stops it

        internal Tween()
        {
            m_Playing = true;
            m_PlayPending = true;
        }

        /// <summary>Whether the tween's own target (an engine object) has been destroyed.</summary>
        internal virtual bool TargetGone => m_Target is UnityEngine.Object o && o == null;

        internal bool AtStart => !m_Started || (!m_Complete && m_LoopIndex == 0 && m_Local <= 0);

        /// <summary>Its length inside a sequence: the delay and every loop (a forever loop counts once).</summary>
        internal double Span => m_Delay + m_Duration * Math.Max(1, m_Loops);

        /// <summary>Takes the start values (once, when it first starts).</summary>
        protected abstract void CaptureStart();

        /// <summary>Shows the value at the given time inside one loop (already turned round for a Yoyo loop).</summary>
        protected abstract void Render(double time, bool forward);

        internal void Begin()
        {
            if (m_Started) return;
            m_Started = true;
            try { CaptureStart(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void RenderLocal(bool forward)
        {
            bool mirror = m_LoopType == LoopType.Yoyo && (m_LoopIndex & 1) == 1;
            double t = mirror ? m_Duration - m_Local : m_Local;
            Render(t, forward != mirror);
        }

        // ---- stepping ----

        /// <summary>Moves toward the end by dt (infinity: to the end), firing OnStepComplete at each loop end and OnComplete at the end.</summary>
        internal void StepForward(double dt)
        {
            if (m_Complete) return;
            int v = m_Version;
            double d = m_Duration;
            if (d <= 0)
            {
                m_LoopIndex = 0;
                m_Local = 0;
                m_Complete = true;
                RenderLocal(true);
                Finish(v);
                return;
            }
            double local = m_Local + dt;
            while (local >= d)
            {
                m_Local = d;
                if (m_Loops >= 0 && m_LoopIndex + 1 >= m_Loops)
                {
                    m_Complete = true;
                    RenderLocal(true);
                    Finish(v);
                    return;
                }
                RenderLocal(true);
                Fire(m_OnStepComplete);
                if (m_Version != v || m_Killed) return;
                local -= d;
                m_LoopIndex++;
                m_Local = 0;
                if (m_LoopType == LoopType.Restart) RenderLocal(false);
            }
            m_Local = local;
            RenderLocal(true);
        }

        /// <summary>Moves toward the start by dt (infinity: to the start), firing OnStepComplete at each loop start crossed and OnRewind at the start.</summary>
        internal void StepBackward(double dt)
        {
            if (AtStart) return;
            int v = m_Version;
            double d = m_Duration;
            m_Complete = false;
            if (d <= 0)
            {
                ReachStart();
                return;
            }
            double local = m_Local - dt;
            while (local <= 0 && m_LoopIndex > 0)
            {
                m_Local = 0;
                RenderLocal(false);
                Fire(m_OnStepComplete);
                if (m_Version != v || m_Killed) return;
                local += d;
                m_LoopIndex--;
                m_Local = d;
                if (m_LoopType == LoopType.Restart) RenderLocal(true);
            }
            if (local <= 0)
            {
                ReachStart();
                return;
            }
            m_Local = local;
            RenderLocal(false);
        }

        /// <summary>The end is shown: OnStepComplete, OnComplete, then the auto-kill.</summary>
        void Finish(int v)
        {
            if (m_Parent == null) m_Playing = false;
            Fire(m_OnStepComplete);
            if (m_Version != v || m_Killed) return;
            Fire(m_OnComplete);
            if (m_Version != v || m_Killed) return;
            if (m_AutoKill && m_Parent == null && !m_Playing) DoKill();
        }

        void ReachStart()
        {
            m_LoopIndex = 0;
            m_Local = 0;
            m_Complete = false;
            RenderLocal(false);
            if (m_Parent == null) m_Playing = false;
            Fire(m_OnRewind);
        }

        /// <summary>Shows the start at once, no callbacks.</summary>
        void JumpToStart()
        {
            bool was = !AtStart;
            m_LoopIndex = 0;
            m_Local = 0;
            m_Complete = false;
            if (m_Started && was) RenderLocal(false);
        }

        // ---- the driver's step (top-level tweens only) ----

        internal void Update(double dt)
        {
            if (!m_Playing || m_Killed) return;
            if (m_PlayPending)
            {
                m_PlayPending = false;
                Fire(m_OnPlay);
                if (!m_Playing || m_Killed) return;
            }
            if (m_Backwards)
            {
                if (AtStart) { m_Playing = false; return; }
                StepBackward(dt);
                return;
            }
            if (m_Complete) { m_Playing = false; return; }
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += dt;
                if (m_DelayElapsed < m_Delay) return;
                dt = m_DelayElapsed - m_Delay;
                m_DelayElapsed = m_Delay;
            }
            Begin();
            StepForward(dt);
        }

        // ---- moves made by a parent sequence ----

        /// <summary>Goes to the given time of the parent sequence, measured from where this tween was put in it.</summary>
        internal void SeqGoto(double time, bool forward)
        {
            if (m_Killed || TargetGone) return;
            double p = time - m_Delay;
            double total = m_Duration * Math.Max(1, m_Loops);
            if (forward)
            {
                if (p < 0) return;
                Begin();
                if (m_Complete) return;
                if (p >= total) { StepForward(double.PositiveInfinity); return; }
                double cur = m_LoopIndex * m_Duration + m_Local;
                if (p > cur) StepForward(p - cur);
            }
            else
            {
                if (!m_Started || AtStart) return;
                if (p <= 0) { StepBackward(double.PositiveInfinity); return; }
                double cur = m_Complete ? total : m_LoopIndex * m_Duration + m_Local;
                if (p < cur) StepBackward(cur - p);
            }
        }

        // ---- control (called through the extension methods) ----

        internal bool Controllable => !m_Killed && m_Parent == null;

        internal void DoPlay()
        {
            if (!Controllable || m_Playing) return;
            if (m_Backwards ? AtStart : m_Complete) return;
            m_Version++;
            m_Playing = true;
            m_PlayPending = false;
            Fire(m_OnPlay);
        }

        internal void DoPause()
        {
            if (!Controllable || !m_Playing) return;
            m_Version++;
            m_Playing = false;
            m_PlayPending = false;
            Fire(m_OnPause);
        }

        internal void DoPlayForward()
        {
            if (!Controllable) return;
            if (m_Backwards) { m_Backwards = false; m_Version++; }
            DoPlay();
        }

        internal void DoPlayBackwards()
        {
            if (!Controllable) return;
            if (!m_Backwards) { m_Backwards = true; m_Version++; }
            DoPlay();
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!Controllable) return;
            m_Version++;
            if (changeDelayTo >= 0) m_Delay = changeDelayTo;
            m_DelayElapsed = includeDelay ? 0 : m_Delay;
            m_Backwards = false;
            JumpToStart();
            m_Playing = true;
            m_PlayPending = false;
            Fire(m_OnPlay);
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!Controllable) return;
            m_Version++;
            bool moved = !AtStart;
            m_Playing = false;
            m_PlayPending = false;
            m_Backwards = false;
            if (includeDelay) m_DelayElapsed = 0;
            JumpToStart();
            if (moved) Fire(m_OnRewind);
        }

        /// <summary>Jumps to the end (of the current loop when it loops forever), firing OnStepComplete and OnComplete.</summary>
        internal void DoComplete()
        {
            if (!Controllable || m_Complete) return;
            int v = ++m_Version;
            Begin();
            m_DelayElapsed = m_Delay;
            m_Backwards = false;
            if (m_Loops >= 0 || m_Duration <= 0) m_LoopIndex = Math.Max(0, m_Loops - 1);
            m_Local = Math.Max(0, m_Duration);
            m_Complete = true;
            RenderLocal(true);
            Finish(v);
        }

        internal void DoKill()
        {
            if (!Controllable) return;
            m_Version++;
            MarkKilled();
            TweenManager.Remove(this);
        }

        internal virtual void MarkKilled()
        {
            m_Killed = true;
            m_Playing = false;
        }
    }

    /// <summary>A tween of one value of one target (made by the DO… shortcuts).</summary>
    public class Tweener : Tween
    {
        internal Action m_Capture;
        internal Action<float> m_Apply;

        internal Tweener(object target, float duration)
        {
            m_Target = target;
            m_Duration = Math.Max(0, duration);
        }

        protected override void CaptureStart() => m_Capture?.Invoke();

        protected override void Render(double time, bool forward)
        {
            float frac = m_Duration > 0 ? (float)(time / m_Duration) : (m_Complete ? 1f : 0f);
            if (frac < 0) frac = 0;
            if (frac > 1) frac = 1;
            float eased = EaseMath.Evaluate(m_Ease, frac);
            try { m_Apply?.Invoke(eased); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Tweens laid out on one timeline (Append, Insert, AppendInterval) and played as one.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(double start, Tween tween)> m_Children = new List<(double, Tween)>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        internal void Add(double start, Tween t)
        {
            if (t == null || t == this || t.m_Killed || t.m_Parent != null) return;
            TweenManager.Remove(t);
            t.m_Parent = this;
            t.m_Playing = false;
            t.m_PlayPending = false;
            if (t.m_Loops < 0) t.m_Loops = 1;
            int i = 0;
            while (i < m_Children.Count && m_Children[i].start <= start) i++;
            m_Children.Insert(i, (start, t));
            m_Duration = Math.Max(m_Duration, start + t.Span);
        }

        internal void AddInterval(double interval)
        {
            if (interval > 0) m_Duration += interval;
        }

        /// <summary>Dropped when it tweens engine objects and every one of them is destroyed.</summary>
        internal override bool TargetGone
        {
            get
            {
                bool any = false;
                foreach (var c in m_Children)
                {
                    if (c.tween is Sequence s)
                    {
                        if (s.HasObjectTargets) { any = true; if (!s.TargetGone) return false; }
                    }
                    else if (c.tween.m_Target is UnityEngine.Object)
                    {
                        any = true;
                        if (!c.tween.TargetGone) return false;
                    }
                }
                return any;
            }
        }

        bool HasObjectTargets
        {
            get
            {
                foreach (var c in m_Children)
                    if (c.tween is Sequence s ? s.HasObjectTargets : c.tween.m_Target is UnityEngine.Object) return true;
                return false;
            }
        }

        protected override void CaptureStart() { }

        /// <summary>Moves the children to the given time: forward in timeline order, backward in reverse.
        /// A child takes its start values when the sequence first reaches it.</summary>
        protected override void Render(double time, bool forward)
        {
            double d = m_Duration;
            if (d > 0 && m_Ease != Ease.Linear) time = d * EaseMath.Evaluate(m_Ease, (float)Math.Max(0, Math.Min(1, time / d)));
            if (!forward && time <= 0) time = -1;
            if (forward)
            {
                for (int i = 0; i < m_Children.Count; i++)
                    m_Children[i].tween.SeqGoto(time - m_Children[i].start, true);
            }
            else
            {
                for (int i = m_Children.Count - 1; i >= 0; i--)
                    m_Children[i].tween.SeqGoto(time - m_Children[i].start, false);
            }
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (var c in m_Children) c.tween.MarkKilled();
        }
    }

    /// <summary>The easing curves, as functions of the time fraction 0..1.</summary>
    internal static class EaseMath
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutBack:
                    {
                        const float s = 1.70158f;
                        float u = t - 1;
                        return u * u * ((s + 1) * u + s) + 1;
                    }
                default:
                    return t * (2 - t);
            }
        }
    }
}
