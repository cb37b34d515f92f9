// Plain stand-in for DOTween (Demigiant's tween engine, namespace DG.Tweening): only the shortcuts, chain
// methods and enums that the game's scripts call. Easing is linear: every Ease value moves linearly.
// The engine calls DOTween.Tick once per frame after Update with the scaled delta time. A tween starts on
// the first Tick after it is made, waits out its delay, takes its start value from the target when the
// delay ends, moves linearly to its end value over its duration (SetLoops: Restart or Yoyo, -1 = forever),
// then sets exactly the end value and calls OnComplete. Punch and shake tweens end where they began.
// Tweens on one target all run, in creation order; a tween whose target is destroyed is dropped silently.
// DOKill drops the tweens of a target; DOTween.Clear (when the application quits) drops every tween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scripts have usings for these. A namespace with no type in it does not reach another assembly, so
// each holds an empty internal class.
namespace DG.Tweening.Core
{
    internal static class NamespacePlaceholder { }
}

namespace DG.Tweening.Plugins
{
    internal static class NamespacePlaceholder { }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class NamespacePlaceholder { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack, OutBounce, OutCirc }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal Component target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool started;
        internal bool captured;
        internal bool killed;
    }

    // What it moves: capture reads the start value from the target, set writes the value at a position
    // from 0 (start) to 1 (end, exactly).
    public class Tweener : Tween
    {
        internal Action capture;
        internal Action<float> set;
    }

    public static class DOTween
    {
        private const float Epsilon = 1e-5f;
        private static readonly List<Tween> active = new List<Tween>();
        private static readonly List<Tween> pending = new List<Tween>();

        internal static Tweener Play(Component target, float duration, Action capture, Action<float> set)
        {
            Tweener t = new Tweener { target = target, duration = duration, capture = capture, set = set };
            pending.Add(t);
            return t;
        }

        internal static void Tick(float deltaTime)
        {
            active.AddRange(pending);
            pending.Clear();
            foreach (Tween tween in active.ToArray())
            {
                if (tween.killed)
                    continue;
                if ((UnityEngine.Object)tween.target == null)
                {
                    Remove(tween);
                    continue;
                }
                if (tween.started)
                    tween.elapsed += deltaTime;
                tween.started = true;
                Advance((Tweener)tween);
            }
        }

        private static void Advance(Tweener t)
        {
            if (t.elapsed + Epsilon < t.delay)
                return;
            if (!t.captured)
            {
                t.captured = true;
                t.capture();
            }
            float time = t.elapsed - t.delay;
            if (t.duration <= 0 || (t.loops > 0 && time + Epsilon >= t.duration * t.loops))
            {
                Complete(t);
                return;
            }
            int loop = (int)Math.Floor(time / t.duration);
            float p = Math.Clamp((time - loop * t.duration) / t.duration, 0f, 1f);
            t.set(t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
        }

        private static void Complete(Tweener t)
        {
            Remove(t);
            t.set(1);
            if (t.onComplete == null)
                return;
            try
            {
                t.onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Remove(Tween t)
        {
            t.killed = true;
            active.Remove(t);
            pending.Remove(t);
        }

        internal static int Kill(Component target)
        {
            List<Tween> found = active.Concat(pending).Where(t => !t.killed && ReferenceEquals(t.target, target)).ToList();
            foreach (Tween t in found)
                Remove(t);
            return found.Count;
        }

        internal static void Clear()
        {
            foreach (Tween t in active.Concat(pending))
                t.killed = true;
            active.Clear();
            pending.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // Easing is linear whatever the ease.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // Kills the tweens of that target without completing them (the scripts never ask to complete); returns how many.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.x,
                x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.x,
                x => target.position = new Vector3(x, target.position.y, target.position.z), endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.y,
                y => target.position = new Vector3(target.position.x, y, target.position.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        // Only z turns. Fast: the shortest way to the end angle; FastBeyond360: by the whole difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float from = 0, by = 0;
            return DOTween.Play(target, duration, () =>
            {
                from = target.rotation.eulerAngles.z;
                by = endValue.z - from;
                if (mode == RotateMode.Fast)
                    by = ((by % 360f) + 540f) % 360f - 180f;
            }, p => target.rotation = Quaternion.Euler(0, 0, p >= 1 ? endValue.z : from + by * p));
        }

        // Swings the scale around its start, dying out, vibrato times; elasticity scales the swings back.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = Vector3.zero;
            int swings = Math.Max(1, vibrato);
            return DOTween.Play(target, duration, () => from = target.localScale, p =>
            {
                float wave = p >= 1 ? 0 : (float)Math.Sin(p * swings * 2 * Math.PI) * (1 - p);
                target.localScale = from + punch * (wave < 0 ? wave * elasticity : wave);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue);
        }

        // A new random offset (up to strength, shrinking when fadeOut) every tick; vibrato, randomness and snapping are not used.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector2 from = Vector2.zero;
            return DOTween.Play(target, duration, () => from = target.anchoredPosition, p =>
            {
                float angle = UnityEngine.Random.Range(0f, 2 * (float)Math.PI);
                float size = p >= 1 ? 0 : strength * UnityEngine.Random.value * (fadeOut ? 1 - p : 1);
                target.anchoredPosition = from + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * size;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Play(target, duration, () => from = target.color, p => target.color = p >= 1 ? endValue
                : new Color(Lerp(from.r, endValue.r, p), Lerp(from.g, endValue.g, p), Lerp(from.b, endValue.b, p), Lerp(from.a, endValue.a, p)));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return To(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue);
        }

        private static float Lerp(float a, float b, float p) => p >= 1 ? b : a + (b - a) * p;

        private static Tweener To(Component target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return DOTween.Play(target, duration, () => from = get(), p => set(Lerp(from, end, p)));
        }

        private static Tweener To(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play(target, duration, () => from = get(), p => set(p >= 1 ? end : from + (end - from) * p));
        }

        private static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }
    }
}
