// Stand-in for DG.Tweening.ShortcutExtensions and the DOTween UI/Sprite modules (DOTween library):
// the DO* shortcuts src calls on Transform (move, local move, scale, shake), UI Image and SpriteRenderer
// (fade). Each tweens the live property of its target from the value it has when the tween starts; single
// axis moves (DOMoveX...) change only that axis. A tween stops silently once its target is destroyed.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, false, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, true, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, false, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, true, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Shakes localPosition in the XY plane: about vibrato shakes a second, each turned from the previous
        // one by 180 degrees +/- randomness, shrinking to nothing if fadeOut; ends back at the start position.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[n + 1];
            offsets[0] = offsets[n] = new Vector3(0f, 0f, 0f);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float s = fadeOut ? strength * (n - i) / n : strength;
                double rad = angle * Math.PI / 180.0;
                offsets[i] = new Vector3((float)Math.Cos(rad) * s, (float)Math.Sin(rad) * s, 0f);
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            Vector3 start = new Vector3(0f, 0f, 0f);
            Tweener t = new Tweener(target, duration, () => start = target.localPosition, e =>
            {
                float f = e * n;
                int i = Math.Min((int)f, n - 1);
                Vector3 o = Lerp(offsets[i], offsets[i + 1], f - i);
                target.localPosition = Snap(new Vector3(start.x + o.x, start.y + o.y, start.z + o.z), snapping);
            });
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener Vec(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
        {
            Vector3 start = new Vector3(0f, 0f, 0f);
            return new Tweener(target, duration, () => start = get(), e => set(Snap(Lerp(start, end, e), snapping)));
        }

        static Tweener Axis(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, bool y, float end, float duration, bool snapping)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = y ? get().y : get().x, e =>
            {
                float a = start * (1f - e) + end * e;
                if (snapping) a = (float)Math.Round(a);
                Vector3 v = get();
                set(y ? new Vector3(v.x, a, v.z) : new Vector3(a, v.y, v.z));
            });
        }

        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = get().a, e =>
            {
                Color c = get();
                c.a = start * (1f - e) + end * e;
                set(c);
            });
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x * (1f - e) + b.x * e, a.y * (1f - e) + b.y * e, a.z * (1f - e) + b.z * e);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
