// Replacement for the DOTween tween library (DG.Tweening), written for this project with only the
// members that src/ calls: each tween moves its transform a little every frame of the engine
// stand-in. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        readonly Transform target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        // The library's default ease.
        Ease ease = Ease.OutQuad;
        bool started;

        static Tweener()
        {
            Engine.Ticking += () =>
            {
                foreach (Tweener t in running.ToArray())
                {
                    if (!t.Advance(Time.deltaTime)) running.Remove(t);
                }
            };
            Engine.Resetting += running.Clear;
        }

        // begin takes the start value; apply sets the value at a progress from 0 to 1. A tween of no
        // duration applies its end at once.
        internal Tweener(Transform target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            if (duration > 0)
            {
                running.Add(this);
            }
            else
            {
                begin();
                apply(1);
            }
        }

        // -1 loops for ever; a Yoyo loop runs back.
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        internal static int Kill(Transform target)
        {
            return running.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        // False when the tween has ended, exactly on its end value, or its target is destroyed.
        bool Advance(float deltaTime)
        {
            if (target == null) return false;
            elapsed += deltaTime;
            if (elapsed < delay) return true;
            if (!started)
            {
                started = true;
                begin();
            }
            float t = (elapsed - delay) / duration;
            int loop = (int)t;
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                // The loop limit reads loops 0 as 1; past the last loop the tween sets its exact
                // end, which for an even number of Yoyo loops is the start.
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return false;
            }
            float p = t - loop;
            apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p));
            return true;
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutBack:
                    p -= 1;
                    return p * p * (2.70158f * p + 1.70158f) + 1;
                case Ease.OutBounce:
                    if (p < 1 / 2.75f) return 7.5625f * p * p;
                    if (p < 2 / 2.75f) return 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f;
                    if (p < 2.5f / 2.75f) return 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f;
                    return 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
                default:
                    return p * (2 - p);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position, p => target.position = Lerp(from, endValue, p));
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return MoveY(target, endValue, duration, () => target.position, v => target.position = v);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return MoveY(target, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, () => target.rotation, q => target.rotation = q);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, endValue, duration, () => target.localRotation, q => target.localRotation = q);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, p => target.localScale = Lerp(from, endValue, p));
        }
        // Shakes around the start position, less and less to the end of each loop.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            // vibrato, randomness and snapping are ignored here: each frame jumps to a new random
            // offset inside a cube whose half-size shrinks linearly from strength to 0, unlike
            // DOTween, which uses those arguments to shape the shake.
            return new Tweener(target, duration, () => from = target.position, p =>
            {
                float reach = strength * (1 - p);
                target.position = from + new Vector3(UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach));
            }).SetEase(Ease.Linear);
        }
        // Stops every tween of the transform where it is.
        public static int DOKill(this Transform target)
        {
            return Tweener.Kill(target);
        }

        // Tweens the y of a position only, leaving x and z as they are.
        static Tweener MoveY(Transform target, float endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get().y, p =>
            {
                Vector3 v = get();
                v.y = Lerp(from, endValue, p);
                set(v);
            });
        }
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, Func<Quaternion> get, Action<Quaternion> set)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () => from = get(), p => set(p == 1 ? to : Quaternion.Slerp(from, to, p)));
        }
        static float Lerp(float a, float b, float t)
        {
            return t == 1 ? b : t == 0 ? a : a + (b - a) * t;
        }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }
}
