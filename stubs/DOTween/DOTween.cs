// Stand-in for DOTween: tweens move their target over their duration in the frame loop, honour
// delay, loops (-1 for ever), ease and DOKill, and call OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, done;
        internal Action onStart;
        internal Action<float> apply;

        internal float Length => loops < 0 ? float.PositiveInfinity : delay + duration * loops;
        bool TargetGone => target is UnityEngine.Object o && !o;

        /// <summary>Moves the tween to the given time since it began; true once it has finished.</summary>
        internal virtual bool Goto(float t)
        {
            if (done) return true;
            if (TargetGone) return done = true;
            time = t;
            if (t < delay) return false;
            if (!started) { started = true; onStart?.Invoke(); }
            float local = t - delay;
            if (loops >= 0 && local >= duration * loops)
            {
                apply?.Invoke(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                done = true;
                onComplete?.Invoke();
                return true;
            }
            int cycle = duration > 0 ? (int)(local / duration) : 0;
            float frac = duration > 0 ? local / duration - cycle : 1;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) frac = 1 - frac;
            apply?.Invoke(Eased(frac));
            return false;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal bool closePath;
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> m_Items = new List<(float, Tween)>();
        float m_LastStart;

        public Sequence Append(Tween t) { DOTween.Detach(t); m_LastStart = m_Items.Count == 0 ? 0 : m_Items.Max(i => i.at + i.tween.Length); m_Items.Add((m_LastStart, t)); Fit(); return this; }
        public Sequence Join(Tween t) { DOTween.Detach(t); m_Items.Add((m_LastStart, t)); Fit(); return this; }
        void Fit() => duration = m_Items.Max(i => i.at + i.tween.Length);

        internal override bool Goto(float t)
        {
            if (done) return true;
            time = t;
            if (t < delay) return false;
            bool all = true;
            foreach (var (at, tween) in m_Items.ToArray())
                if (t - delay >= at) all &= tween.Goto(t - delay - at); else all = false;
            if (!all) return false;
            done = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Running = new List<Tween>();
        static bool s_Hooked;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Engine.onFrame += Update;
                Engine.onReset += () => { s_Running.Clear(); s_Hooked = false; };
            }
            s_Running.Add(tween);
            return tween;
        }

        internal static void Detach(Tween t) => s_Running.Remove(t);

        static void Update(float dt)
        {
            foreach (var t in s_Running.ToArray())
                if (s_Running.Contains(t) && t.Goto(t.time + Time.deltaTime)) s_Running.Remove(t);
        }

        public static Sequence Sequence() => Add(new Sequence());

        internal static int Kill(object target, bool complete)
        {
            var hit = s_Running.Where(t => Equals(t.target, target)).ToList();
            foreach (var t in hit)
            {
                s_Running.Remove(t);
                if (complete) t.Goto(t.Length < float.PositiveInfinity ? t.Length : t.time);
                t.done = true;
            }
            return hit.Count;
        }

        internal static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at)
        {
            T start = default;
            var tw = new Tweener { target = target, duration = duration };
            tw.onStart = () => start = get();
            tw.apply = f => set(at(start, f));
            return Add(tw);
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 L(Vector3 a, Vector3 b, float f) => Vector3.LerpUnclamped(a, b, f);
        static float Punch(float f, int vibrato) => (float)Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1 - f);

        public static Tweener DOMove(this Transform t, Vector3 end, float d) => DOTween.To(t, d, () => t.position, v => t.position = v, (s, f) => L(s, end, f));
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d) => DOTween.To(t, d, () => t.localPosition, v => t.localPosition = v, (s, f) => L(s, end, f));
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) =>
            DOTween.To(t, d, () => t.localPosition, v => t.localPosition = v, (s, f) => new Vector3(s.x, s.y + (end - s.y) * f, s.z));
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => DOTween.To(t, d, () => t.localScale, v => t.localScale = v, (s, f) => L(s, end, f));
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(Vector3.one * end, d);

        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, d, () => t.eulerAngles, v => t.eulerAngles = v, (s, f) =>
            {
                var delta = end - s;
                if (mode == RotateMode.Fast) delta = new Vector3(Wrap(delta.x), Wrap(delta.y), Wrap(delta.z));
                return s + delta * f;
            });
        static float Wrap(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

        /// <summary>
        /// elasticity is ignored here; in DOTween it sets how far the punch bounces back past the
        /// start.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) =>
            DOTween.To(t, d, () => t.localEulerAngles, v => t.localEulerAngles = v, (s, f) => s + punch * Punch(f, vibrato));
        /// <summary>
        /// elasticity is ignored here as well, unlike DOTween.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) =>
            DOTween.To(t, d, () => t.localPosition, v => t.localPosition = v, (s, f) => s + punch * Punch(f, vibrato));
        /// <summary>
        /// Returns a single Tweener with a sine hop here, while DOTween's DOLocalJump returns a
        /// Sequence.
        /// </summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 end, float power, int jumps, float d) =>
            DOTween.To(t, d, () => t.localPosition, v => t.localPosition = v, (s, f) => L(s, end, f) + Vector3.up * (power * Math.Abs((float)Math.Sin(f * Math.PI * jumps))));

        /// <summary>
        /// type is ignored, so a CatmullRom path still moves in straight segments here; DOTween
        /// curves it.
        /// </summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float d, PathType type = PathType.Linear)
        {
            Tweener tw = null;
            tw = DOTween.To(t, d, () => t.localPosition, v => t.localPosition = v, (s, f) =>
            {
                var pts = new List<Vector3> { s };
                pts.AddRange(path);
                if (tw.closePath) pts.Add(s);
                float x = f * (pts.Count - 1);
                int i = Math.Min((int)x, pts.Count - 2);
                return L(pts[i], pts[i + 1], x - i);
            });
            return tw;
        }

        public static Tweener DOFillAmount(this Image img, float end, float d) => DOTween.To(img, d, () => img.fillAmount, v => img.fillAmount = v, (s, f) => s + (end - s) * f);
        public static Tweener DOFade(this CanvasGroup g, float end, float d) => DOTween.To(g, d, () => g.alpha, v => g.alpha = v, (s, f) => s + (end - s) * f);
        public static Tweener DOOrthoSize(this Camera c, float end, float d) => DOTween.To(c, d, () => c.orthographicSize, v => c.orthographicSize = v, (s, f) => s + (end - s) * f);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Tweener SetOptions(this Tweener t, bool closePath) { t.closePath = closePath; return t; }
    }
}
