// Stand-in for the DOTween plug-in (DG.Tweening), which is not available here; written from its
// callers in src/: tweens, sequences, their settings and the global Kill/IsTweening, advanced in
// game time by the engine stand-in's Engine.TweenUpdate and cleared on Engine.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Only six of the plug-in's ease types exist here.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack, InElastic, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D }
    public enum RotateMode { Fast, LocalAxisAdd }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.TweenUpdate += Update;
            Engine.Resetting += () =>
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            };
        }

        internal static void Add(Tween t) => tweens.Add(t);

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the running tweens whose id or target is the given object.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && !t.inSequence && t.Matches(targetOrId))
                {
                    t.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        /// <summary>
        /// Unlike the plug-in's IsTweening, this takes no second argument for also checking that
        /// the tween is playing.
        /// </summary>
        public static bool IsTweening(object targetOrId) =>
            tweens.Exists(t => t.active && !t.inSequence && t.Matches(targetOrId));

        // Tweens made during this update (in callbacks) start at the next one. As in the plug-in's
        // safe mode, an error inside a tween or its callbacks is logged and stops only that tween.
        private static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.inSequence) continue;
                if (t.TargetGone)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Console.Error.WriteLine(e);
                    Debug.LogWarning("DOTween: " + e.GetType().Name + " inside a tween: " + e.Message);
                }
            }
            tweens.RemoveAll(t => !t.active || t.inSequence);
        }
    }

    public abstract class Tween
    {
        private const double Epsilon = 1e-6;

        internal object target, id;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onStepComplete, onUpdate;
        internal bool active = true, complete, inSequence;
        private bool started;
        private double waited, elapsed;
        private int stepsDone;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        protected virtual void Startup() { }

        protected abstract void Apply(float eased);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal bool Matches(object targetOrId) => Equals(id, targetOrId) || ReferenceEquals(target, targetOrId);

        internal float FullDuration => duration * Math.Max(loops, 1);

        public bool IsActive() => active;

        /// <summary>
        /// This stub has no pause, so a tween counts as playing until it is killed or completes;
        /// the plug-in's IsPlaying is also false while the tween is paused.
        /// </summary>
        public bool IsPlaying() => active && !complete;

        public bool IsComplete() => complete;

        /// <summary>With complete, the tween first jumps to its end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (complete && active && loops >= 0) Goto(FullDuration);
            active = false;
        }

        public CustomYieldInstruction WaitForCompletion() => new CompletionWait(this);

        internal void Update(float dt)
        {
            double time = dt;
            if (!started)
            {
                waited += dt;
                if (waited < delay - Epsilon) return;
                time = waited - delay;
            }
            Goto(elapsed + time);
        }

        /// <summary>Moves to the given time after the delay, finishing each loop passed on the way.</summary>
        internal void Goto(double time)
        {
            if (complete) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = time;
            int total = loops < 0 && duration > 0 ? int.MaxValue : Math.Max(loops, 1);
            while (duration <= 0 || time >= (stepsDone + 1) * (double)duration - Epsilon)
            {
                Render(1, stepsDone);
                complete = ++stepsDone >= total;
                if (complete) onUpdate?.Invoke();
                onStepComplete?.Invoke();
                if (complete)
                {
                    onComplete?.Invoke();
                    if (!inSequence) active = false;
                    return;
                }
                if (!active) return;
            }
            Render((float)((time - stepsDone * (double)duration) / duration), stepsDone);
            onUpdate?.Invoke();
        }

        private void Render(float position, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) position = 1 - position;
            Apply(Evaluate(ease, position));
        }

        /// <summary>Robert Penner's easing equations for t in [0, 1].</summary>
        private static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, period = 0.3f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return t;
                    return -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1 - period / 4) * 2 * MathF.PI / period);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t - period / 4) * 2 * MathF.PI / period) + 1;
                default: return t * (2 - t);
            }
        }

        private sealed class CompletionWait : CustomYieldInstruction
        {
            private readonly Tween tween;

            public CompletionWait(Tween tween) { this.tween = tween; }

            public override bool keepWaiting => tween.active && !tween.complete;
        }
    }

    /// <summary>A tween of one value: startup reads the start when the tween starts, apply sets the
    /// value for an eased position (0 at the start, 1 at the end, beyond for elastic and back eases).</summary>
    public sealed class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply) : base(target, duration)
        {
            this.startup = startup;
            this.apply = apply;
        }

        protected override void Startup() => startup?.Invoke();

        protected override void Apply(float eased) => apply(eased);
    }

    /// <summary>A timeline of tweens; its children run only through it. Linear ease by default.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        private float lastStart;

        internal Sequence() : base(null, 0) { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < children.Count; i++)
                children[i] = new KeyValuePair<float, Tween>(children[i].Key + interval, children[i].Value);
            lastStart += interval;
            duration += interval;
            return this;
        }

        private Sequence Insert(float start, Tween t)
        {
            t.inSequence = true;
            children.Add(new KeyValuePair<float, Tween>(start, t));
            lastStart = start;
            duration = Math.Max(duration, start + t.FullDuration);
            return this;
        }

        protected override void Apply(float eased)
        {
            float time = eased * duration;
            foreach (var child in children)
            {
                Tween t = child.Value;
                if (time >= child.Key && t.active && !t.TargetGone) t.Goto(Math.Min(time - child.Key, t.FullDuration));
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }
}
