// Stand-in for the DOTween library: the shortcut tweens on Transform, Camera, Image and RectTransform the game calls.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Progress is mapped to the value linearly in this stub, so every shortcut tween moves at
        /// a constant rate; DOTween's own tweens default to an OutQuad ease.
        /// </summary>
        static float L(float a, float b, float p) => p >= 1f ? b : a + (b - a) * p;

        // A tween of one float; the other components of the value are read fresh at each update.
        internal static Tweener Float(UnityEngine.Object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
            => new Tweener(target, duration, () => { float s = get(); return p => set(L(s, end, p)); });

        static Tweener Vec(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            => new Tweener(target, duration, () =>
            {
                Vector3 s = get();
                return p => set(new Vector3(L(s.x, end.x, p), L(s.y, end.y, p), L(s.z, end.z, p)));
            });

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
            => Float(t, () => t.localPosition.z, z => { Vector3 v = t.localPosition; t.localPosition = new Vector3(v.x, v.y, z); }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Float(t, () => t.localPosition.y, y => { Vector3 v = t.localPosition; t.localPosition = new Vector3(v.x, y, v.z); }, endValue, duration);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => Float(t, () => t.position.z, z => { Vector3 v = t.position; t.position = new Vector3(v.x, v.y, z); }, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Vec(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => Float(t, () => t.localScale.y, y => { Vector3 v = t.localScale; t.localScale = new Vector3(v.x, y, v.z); }, endValue, duration);

        /// <summary>Rotates each euler axis the short way round (within 180 degrees) to endValue.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Vector3 s = t.localEulerAngles;
                Func<float, float, float> delta = (a, b) => { float d = (b - a) % 360f; if (d > 180f) d -= 360f; else if (d <= -180f) d += 360f; return d; };
                Vector3 d3 = new Vector3(delta(s.x, endValue.x), delta(s.y, endValue.y), delta(s.z, endValue.z));
                return p => t.localEulerAngles = p >= 1f ? endValue : new Vector3(s.x + d3.x * p, s.y + d3.y * p, s.z + d3.z * p);
            });

        public static Tweener DOOrthoSize(this Camera cam, float endValue, float duration)
            => Float(cam, () => cam.orthographicSize, v => cam.orthographicSize = v, endValue, duration);

        /// <summary>Tweens only the alpha of the image's color.</summary>
        public static Tweener DOFade(this Image img, float endValue, float duration)
            => Float(img, () => img.color.a, a => { Color c = img.color; img.color = new Color(c.r, c.g, c.b, a); }, endValue, duration);

        public static Tweener DOFillAmount(this Image img, float endValue, float duration)
            => Float(img, () => img.fillAmount, v => img.fillAmount = v, Math.Clamp(endValue, 0f, 1f), duration);

        public static Tweener DOAnchorPosY(this RectTransform rt, float endValue, float duration)
            => Float(rt, () => rt.anchoredPosition.y, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), endValue, duration);
    }
}
