// Stand-in for DOTween (DG.Tweening): tweens on the engine's frame clock, scaled time or unscaled after
// SetUpdate(true); eases, loops (restart, yoyo), OnUpdate/OnStepComplete/OnComplete, Kill/DOKill; start
// values are read on the first update, as DOTween does; a tween whose target was destroyed is dropped and
// an error inside a callback is logged, as in DOTween's safe mode. Plus DOTweenAnimation, the component
// DOTween's editor animations live on (here it animates nothing).
using System;
using System.Collections.Generic;
using Headless;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool unscaled, started, killed;
        internal TweenCallback onComplete, onUpdate, onStepComplete;
        Action<float> apply;
        readonly Action startup;

        internal Tween(object target, float duration, Action<float> apply, Action startup = null)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            this.startup = startup;
            DOTween.active.Add(this);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { apply(1); Call(onComplete); }
            killed = true;
        }

        internal void Tick(float dt)
        {
            if (killed) return;
            if (target is Object o && o == null) { killed = true; return; }
            if (!started) { started = true; startup?.Invoke(); }
            elapsed += dt;
            bool stepDone = elapsed >= duration;
            float p = duration <= 0 || stepDone ? 1 : elapsed / duration;
            bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float e = p >= 1 ? 1 : Eases.Get(ease, p);
            apply(backward ? 1 - e : e);
            Call(onUpdate);
            if (killed || !stepDone) return;
            completedLoops++;
            Call(onStepComplete);
            if (loops >= 0 && completedLoops >= loops)
            {
                killed = true;
                Call(onComplete);
                return;
            }
            elapsed = duration > 0 ? elapsed - duration : 0;
        }

        void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception ex) { Engine.LogException(ex); }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action<float> apply, Action startup = null) : base(target, duration, apply, startup) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (var t in active.ToArray()) t.Tick(t.unscaled ? unscaledDt : scaledDt);
            active.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(null, duration, e => setter(start + (endValue - start) * e), () => start = getter());
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(null, duration, e => setter((int)Math.Round(start + (endValue - start) * e)), () => start = getter());
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        // A tween that moves a value of type T from where it is at the first update to end.
        internal static Tweener Value<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, T> end, Func<T, T, float, T> lerp)
        {
            T from = default, to = default;
            return new Tweener(target, duration, e => set(lerp(from, to, e)), () => { from = get(); to = end(from); });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e) => a + (b - a) * e;
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a + (b - a) * e;
        static float Shortest(float d) { d %= 360; if (d > 180) d -= 360; if (d < -180) d += 360; return d; }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
            => DOTween.Value(t, duration, () => t.localScale, v => t.localScale = v, _ => end, Lerp);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration)
            => DOTween.Value(t, duration, () => t.localScale.x, v => { var s = t.localScale; s.x = v; t.localScale = s; }, _ => end, Lerp);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
            => DOTween.Value(t, duration, () => t.localPosition.x, v => { var p = t.localPosition; p.x = v; t.localPosition = p; }, _ => end, Lerp);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
            => DOTween.Value(t, duration, () => t.localPosition.y, v => { var p = t.localPosition; p.y = v; t.localPosition = p; }, _ => end, Lerp);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
            => DOTween.Value(t, duration, () => t.position, v => t.position = v, _ => end, Lerp);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Value(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, from => Target(from, end, mode), Lerp);
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Value(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, from => Target(from, end, mode), Lerp);

        static Vector3 Target(Vector3 from, Vector3 end, RotateMode mode) => mode == RotateMode.FastBeyond360 ? end
            : from + new Vector3(Shortest(end.x - from.x), Shortest(end.y - from.y), Shortest(end.z - from.z));

        // Adds `by` over the tween, alongside whatever else moves the scale.
        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 by, float duration)
        {
            var applied = Vector3.zero;
            return new Tweener(t, duration, e => { var now = by * e; t.localScale += now - applied; applied = now; });
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration)
            => DOTween.Value(t, duration, () => t.anchoredPosition.y, v => { var p = t.anchoredPosition; p.y = v; t.anchoredPosition = p; }, _ => end, Lerp);

        public static Tweener DOFade(this Graphic g, float end, float duration)
            => DOTween.Value(g, duration, () => g.color.a, v => { var c = g.color; c.a = v; g.color = c; }, _ => end, Lerp);
        public static Tweener DOFillAmount(this Image i, float end, float duration)
            => DOTween.Value(i, duration, () => i.fillAmount, v => i.fillAmount = v, _ => end, Lerp);
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float end, float duration)
            => DOTween.Value(s, duration, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, _ => end, Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    static class Eases
    {
        internal static float Get(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { var u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { var u = t - 1; return 1 - u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { var u = t - 1; return u * u * u * u * u + 1; }
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: { var u = t - 1; return u * u * (2.70158f * u + 1.70158f) + 1; }
                default: return t * (2 - t);
            }
        }
    }

    public class DOTweenAnimation : MonoBehaviour { }
}
