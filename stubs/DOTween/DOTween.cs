// Stand-in for the DOTween library: DOTween.To / DOTween.Sequence and the OnComplete, OnUpdate and Sequence settings.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => ShortcutExtensions.Float(null, getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new Tweener(null, duration, () =>
            {
                Color s = getter();
                // Each channel is blended linearly here, while DOTween itself applies its default
                // OutQuad ease unless another ease is set.
                return p => setter(p >= 1f ? endValue : new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p,
                    s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p));
            });

        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        /// <summary>Places the tween after everything so far.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t != null) s.Add(s.duration, t, null, t.duration);
            return s;
        }

        /// <summary>Runs the tween alongside the previously appended item.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (t != null) s.Add(s.lastAt, t, null, t.duration);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (callback != null) s.Add(s.duration, null, callback, 0f);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Add(s.duration, null, null, Math.Max(0f, interval));
            return s;
        }
    }
}
