// Stands in for DOTween (DG.Tweening): a small tween engine ticked by the frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value from its start (read when it starts) to an end value.</summary>
    public partial class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        DOGetter<T1> getter;
        DOSetter<T1> setter;
        T2 endValue;
        T1 startValue;
        Func<T1, T2, float, T1> lerp;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Startup()
        {
            startValue = getter();
        }

        protected override void Apply(float t)
        {
            setter(lerp(startValue, endValue, t));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public partial struct VectorOptions { }
    public partial struct FloatOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract partial class Tween
    {
        internal object target;
        internal float duration;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool playing = true;
        internal bool ease = true;
        float elapsed;
        bool started;

        protected virtual void Startup() { }
        protected virtual void Apply(float t) { }

        void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
        }

        /// <summary>Moves by dt; returns the time left over once finished, or -1 while running.</summary>
        internal virtual float Advance(float dt)
        {
            EnsureStarted();
            elapsed += dt;
            if (elapsed < duration)
            {
                float t = elapsed / duration;
                Apply(ease ? t * (2f - t) : t);
                return -1f;
            }
            Apply(1f);
            return elapsed - duration;
        }

        /// <summary>Jumps to the end; sequences skip their inner callbacks unless withCallbacks.</summary>
        internal virtual void Finish(bool withCallbacks)
        {
            EnsureStarted();
            Apply(1f);
        }

        internal void End()
        {
            killed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public abstract partial class Tweener : Tween { }

    public partial class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        int index;

        class Interval : Tween
        {
            public Interval(float duration) { this.duration = duration; ease = false; }
        }

        class Callback : Tween
        {
            TweenCallback callback;
            bool done;
            public Callback(TweenCallback callback) { this.callback = callback; }

            protected override void Apply(float t)
            {
                if (!done)
                {
                    done = true;
                    callback();
                }
            }

            internal override void Finish(bool withCallbacks)
            {
                if (withCallbacks)
                {
                    Apply(1f);
                }
                done = true;
            }
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Callback(callback));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            items.Add(new Interval(interval));
            return this;
        }

        internal override float Advance(float dt)
        {
            while (index < items.Count)
            {
                dt = items[index].Advance(dt);
                if (dt < 0)
                {
                    return -1f;
                }
                index++;
            }
            return dt;
        }

        internal override void Finish(bool withCallbacks)
        {
            for (; index < items.Count; index++)
            {
                items[index].Finish(withCallbacks);
            }
        }
    }

    public static partial class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static Runner runner;

        /// <summary>Hidden object whose Update ticks every running tween.</summary>
        class Runner : MonoBehaviour
        {
            void Update()
            {
                DOTween.Update(Time.deltaTime);
            }
        }

        internal static T Add<T>(T t, object target) where T : Tween
        {
            if (runner == null)
            {
                // A new runner means the scene was reset: tweens of the old one are gone.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            t.target = target;
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                // A tween whose target was destroyed is killed.
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                }
                if (!t.killed && t.playing && t.Advance(dt) >= 0f)
                {
                    t.End();
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence(), null);
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t), null);
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t), target);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    count++;
                    if (complete)
                    {
                        t.Complete();
                    }
                    t.killed = true;
                }
            }
            return count;
        }
    }

    public static partial class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static void Complete(this Tween t)
        {
            t.Complete(false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t.killed)
            {
                return;
            }
            t.Finish(withCallbacks);
            t.End();
        }
    }

    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is never read here, so positions are not rounded; in DOTween, true
        /// snaps each animated value to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration, target);
        }

        /// <summary>Rotates by byValue (euler degrees), adding each step to the rotation it finds.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 to = Vector3.zero;
            return DOTween.To(() => to, (Vector3 x) =>
            {
                Quaternion diff = Quaternion.Euler(x - to);
                to = x;
                target.localRotation = target.localRotation * diff;
            }, byValue, duration, target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
