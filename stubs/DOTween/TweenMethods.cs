// Stand-in for DOTween (a small tween engine): the settings, callbacks and controls of a tween, and the
// Sequence layout calls. Extension methods, so a call on a null tween does nothing.
namespace DG.Tweening
{
    public static class TweenSettingMethods
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.m_Ease = ease;
            return t;
        }

        /// <summary>Plays it the given number of times (-1: forever), each loop restarting.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.m_Started) t.m_Loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.m_Started)
            {
                t.m_Loops = loops == 0 ? 1 : loops;
                t.m_LoopType = loopType;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.m_Started) t.m_Delay = delay < 0 ? 0 : delay;
            return t;
        }

        /// <summary>Whether it is killed when it completes (the default); a kept tween can be replayed.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null) t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnPause = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnRewind = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnStepComplete = action;
            return t;
        }
    }

    public static class TweenControlMethods
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t?.DoPause();
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t?.DoPlay();
            return t;
        }

        public static void PlayForward(this Tween t) => t?.DoPlayForward();

        public static void PlayBackwards(this Tween t) => t?.DoPlayBackwards();

        /// <summary>Back to the start and playing forward (with its delay again unless told not to).</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) => t?.DoRestart(includeDelay, changeDelayTo);

        /// <summary>Back to the start, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true) => t?.DoRewind(includeDelay);

        /// <summary>Straight to the end, firing its completion callbacks.</summary>
        public static void Complete(this Tween t) => t?.DoComplete();

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }

        public static bool IsPlaying(this Tween t) => t != null && !t.m_Killed && t.m_Playing;
    }

    public static class SequenceMethods
    {
        /// <summary>Puts the tween at the current end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s?.Add(s.m_Duration, t);
            return s;
        }

        /// <summary>Puts the tween at the given time of the sequence.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s?.Add(atPosition < 0 ? 0 : atPosition, t);
            return s;
        }

        /// <summary>Adds an empty stretch at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s?.AddInterval(interval);
            return s;
        }
    }
}
