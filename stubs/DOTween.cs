// Small working replacement for the DOTween package (DG.Tweening), with the calls the game's
// scripts make: a tween moves its value from where it is when it starts to the end value over its
// time, on game time or unscaled time, then calls OnComplete. The engine stand-in updates tweens
// once a frame; a new tween starts on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InFlash, OutBounce }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        readonly object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        bool unscaled;
        Ease ease;
        TweenCallback onComplete;

        Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        // begin reads the start value when the tween starts and gives the setter for a position
        // in [0, 1].
        internal static Tween To(object target, float duration, Func<Action<float>> begin) => new Tween(target, duration, begin);

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // true: the tween runs on unscaled time, so it moves while the game is paused.
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        internal static void Update(float scaled, float unscaledDelta)
        {
            foreach (var t in running.ToArray())
            {
                // A tween whose object is gone stops quietly.
                if (t.target is UnityEngine.Object o && !o)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += t.unscaled ? unscaledDelta : scaled;
                if (t.elapsed < t.delay) continue;
                t.apply ??= t.begin();
                float p = t.duration <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.duration);
                t.apply(Eased(t.ease, p));
                if (p < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (var t in running.Where(t => t.target == target).ToArray())
            {
                running.Remove(t);
                if (!complete) continue;
                (t.apply ??= t.begin())(1);
                t.onComplete?.Invoke();
            }
        }

        static float Eased(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InFlash: return t * t;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return t >= 1 ? 1 : 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public static class TweenShortcuts
    {
        static Tween Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            Tween.To(t, duration, () =>
            {
                var start = get();
                return p => set(Vector3.Lerp(start, end, p));
            });

        // Each angle turns the short way round to its end value.
        static Tween Turn(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            Tween.To(t, duration, () =>
            {
                var start = get();
                var delta = new Vector3(Delta(start.x, end.x), Delta(start.y, end.y), Delta(start.z, end.z));
                return p => set(p >= 1 ? end : start + delta * p);
            });

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Move(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Move(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
            Move(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tween DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
            Number(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration);

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration) =>
            Turn(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
            Turn(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);

        public static Tween DOFade(this Image image, float endValue, float duration) =>
            Tween.To(image, duration, () =>
            {
                var start = image.color;
                return p => image.color = new Color(start.r, start.g, start.b, start.a * (1 - p) + endValue * p);
            });

        public static Tween DOFade(this CanvasGroup group, float endValue, float duration) =>
            Number(group, () => group.alpha, v => group.alpha = v, endValue, duration);

        public static Tween DOFillAmount(this Image image, float endValue, float duration) =>
            Number(image, () => image.fillAmount, v => image.fillAmount = v, endValue, duration);

        public static Tween DOValue(this Slider slider, float endValue, float duration, bool snapping = false) =>
            Number(slider, () => slider.value, v => slider.value = v, endValue, duration);

        public static Tween DOColor(this Material material, Color endValue, float duration) =>
            Tween.To(material, duration, () =>
            {
                var start = material.color;
                return p => material.color = Color.Lerp(start, endValue, p);
            });

        // Stops the tweens of this component, first taking them to their end where complete is
        // true.
        public static void DOKill(this Component target, bool complete = false) => Tween.Kill(target, complete);

        static Tween Number(object target, Func<float> get, Action<float> set, float end, float duration) =>
            Tween.To(target, duration, () =>
            {
                var start = get();
                return p => set(start * (1 - p) + end * p);
            });
    }
}
