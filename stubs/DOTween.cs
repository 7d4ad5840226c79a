// Stand-in for DOTween (DG.Tweening): tweens that really run, frame by frame, in Engine.Frame, for building and running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum Ease
    {
        OutQuad
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal bool unscaled;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal bool killed;
        internal int madeInFrame;
        private double elapsed;
        private readonly Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            madeInFrame = Engine.frameCount;
        }

        private static float Eased(float t)
        {
            return -t * (t - 2f);
        }

        private float FinalPosition()
        {
            return loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f;
        }

        internal void Advance()
        {
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (duration <= 0f || (loops > 0 && elapsed >= (double)duration * loops - 1e-6))
            {
                Complete();
                return;
            }
            double loopsDone = Math.Floor(elapsed / duration + 1e-9);
            int index = (int)loopsDone;
            float fraction = (float)Math.Max(0.0, Math.Min(1.0, elapsed / duration - loopsDone));
            apply(loopType == LoopType.Yoyo && index % 2 == 1 ? Eased(1f - fraction) : Eased(fraction));
        }

        internal void Complete()
        {
            if (killed) return;
            killed = true;
            apply(FinalPosition());
            if (onComplete == null) return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply) : base(target, duration, apply)
        {
            DOTween.tweens.Add(this);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete) t.Complete();
                else t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        internal static void UpdateAll()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.madeInFrame >= Engine.frameCount) continue;
                if (t.target == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Advance();
                }
                catch (Exception e)
                {
                    t.killed = true;
                    UnityEngine.Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// The ease is ignored, so every tween eases out-quad, which is also DOTween's default
        /// ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static float ShortestTurn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, p => target.localPosition = Vector3.LerpUnclamped(start, endValue, p));
        }

        /// <summary>
        /// The snapping flag is ignored here; in DOTween it rounds the moved value to whole
        /// numbers.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.x;
            return new Tweener(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                v.x = Lerp(start, endValue, p);
                target.localPosition = v;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return new Tweener(target, duration, p =>
            {
                Vector3 v = target.position;
                v.y = Lerp(start, endValue, p);
                target.position = v;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, p => target.localScale = Vector3.LerpUnclamped(start, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localEulerAngles;
            Vector3 turn = new Vector3(ShortestTurn(start.x, endValue.x), ShortestTurn(start.y, endValue.y), ShortestTurn(start.z, endValue.z));
            return new Tweener(target, duration, p => target.localEulerAngles = start + turn * p);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Tweener Fade(Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, p =>
            {
                Color c = target.color;
                c.a = Lerp(start, endValue, p);
                target.color = c;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this RawImage target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }
    }
}
