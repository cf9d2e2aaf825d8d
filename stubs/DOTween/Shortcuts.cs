// Stand-in for DOTween (a small tween engine): the DO… shortcuts on the engine's components and
// materials that the game calls, and the target-wide controls (DOComplete, DOKill, DOPause, DOPlayForward).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutMethods
    {
        // Shakes and scrambled characters come from the stand-in's own generator (fixed seed, so runs
        // repeat), leaving the game's UnityEngine.Random sequence alone.
        static readonly System.Random s_Random = new System.Random(7);

        // ---- the engine: one tween of one value ----

        /// <summary>A tween from the value read when it starts to the end worked out from that start.</summary>
        static Tweener Make<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, T> endFrom, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener(target, duration);
            T start = default, end = default;
            tw.m_Capture = () => { start = get(); end = endFrom(start); };
            tw.m_Apply = e => set(lerp(start, end, e));
            TweenManager.Add(tw);
            return tw;
        }

        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        static Color Lerp(Color a, Color b, float t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));

        static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float endValue) =>
            Make(target, duration, get, set, s => endValue, Lerp);
        static Tweener Vec2(object target, float duration, Func<Vector2> get, Action<Vector2> set, Vector2 endValue) =>
            Make(target, duration, get, set, s => endValue, Lerp);
        static Tweener Vec3(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue) =>
            Make(target, duration, get, set, s => endValue, Lerp);

        static Tweener Alpha(Graphic g, float endValue, float duration) =>
            Float(g, duration, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue);

        // ---- Image and Text ----

        /// <summary>Fades the alpha only; the rgb is the graphic's own at every step.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration) => Alpha(target, endValue, duration);
        public static Tweener DOFade(this Text target, float endValue, float duration) => Alpha(target, endValue, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            Make(target, duration, () => target.color, c => target.color = c, s => endValue, Lerp);
        public static Tweener DOColor(this Text target, Color endValue, float duration) =>
            Make(target, duration, () => target.color, c => target.color = c, s => endValue, Lerp);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Float(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        /// <summary>Types the text out: at progress p the first round(p × length) characters of the new text
        /// (rich-text tags kept whole when richTextEnabled); with scrambling the rest shows random characters.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            var random = s_Random;
            string chars = string.IsNullOrEmpty(scrambleChars) ? "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789" : scrambleChars;
            var parts = SplitText(endValue ?? "", richTextEnabled);
            return Make(target, duration, () => target.text, s => target.text = s, s => endValue ?? "",
                (s, e, t) => t <= 0 ? s : t >= 1 ? e : TypedText(parts, t, scrambleMode, chars, random));
        }

        /// <summary>The text as pieces: whole tags (not typed, take no time) and visible characters.</summary>
        static List<(string piece, bool tag)> SplitText(string text, bool rich)
        {
            var list = new List<(string, bool)>();
            int i = 0;
            foreach (Match m in rich ? Regex.Matches(text, "<[^<>]*>") : (IEnumerable<Match>)Array.Empty<Match>())
            {
                AddChars(list, text.Substring(i, m.Index - i));
                list.Add((m.Value, true));
                i = m.Index + m.Length;
            }
            AddChars(list, text.Substring(i));
            return list;
        }

        static void AddChars(List<(string, bool)> list, string s)
        {
            var e = StringInfo.GetTextElementEnumerator(s);
            while (e.MoveNext()) list.Add((e.GetTextElement(), false));
        }

        static string TypedText(List<(string piece, bool tag)> parts, float t, ScrambleMode mode, string chars, System.Random random)
        {
            int visible = 0;
            foreach (var p in parts) if (!p.tag) visible++;
            int typed = (int)Math.Round(t * visible, MidpointRounding.AwayFromZero);
            var sb = new StringBuilder();
            int n = 0;
            foreach (var p in parts)
            {
                if (p.tag) { sb.Append(p.piece); continue; }
                if (n++ < typed) sb.Append(p.piece);
                else if (mode != ScrambleMode.None) sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        // ---- Transform and RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            Vec2(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Float(target, duration, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Float(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            Vec2(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vec3(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        /// <summary>Moves the world position.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vec3(target, duration, () => target.position, v => target.position = v, endValue);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Float(target, duration, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue);

        /// <summary>Turns the local euler angles: Fast the shortest way (ending on the given angles),
        /// FastBeyond360 the full way, LocalAxisAdd by the given angles from the start.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3> get = () => target.localEulerAngles;
            Action<Vector3> set = v => target.localEulerAngles = v;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    return Make(target, duration, get, set, s => s + endValue, Lerp);
                case RotateMode.FastBeyond360:
                    return Make(target, duration, get, set, s => endValue, Lerp);
                default:
                    return Make(target, duration, get, set,
                        s => new Vector3(s.x + Mathf.DeltaAngle(s.x, endValue.x), s.y + Mathf.DeltaAngle(s.y, endValue.y), s.z + Mathf.DeltaAngle(s.z, endValue.z)),
                        (s, e, t) => t == 1f ? endValue : Lerp(s, e, t));
            }
        }

        /// <summary>Shakes the local rotation randomly about the start (vibrato shakes a second, each up to
        /// strength, dying out if fadeOut) and ends back on the start rotation.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            var random = s_Random;
            int count = Math.Max(2, (int)Math.Round(vibrato * Math.Max(duration, 0.01f)));
            var points = new Vector3[count + 1];
            for (int i = 1; i < count; i++)
            {
                float sign = (i & 1) == 1 ? 1 : -1;
                points[i] = new Vector3(
                    strength.x * sign * (float)(0.5 + 0.5 * random.NextDouble()),
                    strength.y * sign * (float)(0.5 + 0.5 * random.NextDouble()),
                    strength.z * sign * (float)(0.5 + 0.5 * random.NextDouble()));
            }
            var tw = Make(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, s => s, (s, e, t) =>
            {
                if (t <= 0 || t >= 1) return s;
                float x = t * count;
                int i = Math.Min(count - 1, (int)x);
                var offset = Lerp(points[i], points[i + 1], x - i) * (fadeOut ? 1 - t : 1);
                return s + offset;
            });
            tw.m_Ease = Ease.Linear;
            return tw;
        }

        // ---- Material ----

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration) =>
            Float(target, duration, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue);

        public static int DOKill(this Material target, bool complete = false) => KillAll(target, complete);

        // ---- target-wide controls: every tween made from this component ----

        /// <summary>Completes every tween of the target (their OnComplete fires); returns how many.</summary>
        public static int DOComplete(this Component target) => TweenManager.ForTarget(target, t => t.DoComplete());

        public static int DOKill(this Component target, bool complete = false) => KillAll(target, complete);

        public static int DOPause(this Component target) => TweenManager.ForTarget(target, t => t.DoPause());

        public static int DOPlayForward(this Component target) => TweenManager.ForTarget(target, t => t.DoPlayForward());

        static int KillAll(object target, bool complete) => TweenManager.ForTarget(target, t =>
        {
            if (complete) t.DoComplete();
            t.DoKill();
        });
    }
}
