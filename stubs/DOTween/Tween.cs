// Stand-in for the DOTween library: Tween, Tweener, Sequence, TweenCallback and the per-frame tween runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A tween over scaled time. It starts (reads its start values) on its first update.</summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool started, killed, nested;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal TweenCallback onComplete, onUpdate;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            hasTarget = (object)target != null;
            this.duration = Math.Max(0f, duration);
            TweenManager.Add(this);
        }

        internal abstract void Startup();
        internal abstract void Apply(float position);

        /// <summary>Moves the tween to time t of its own timeline; completes it once t reaches the duration.</summary>
        internal void Goto(float t)
        {
            if (killed) return;
            if (hasTarget && target == null) { killed = true; return; } // target destroyed: killed silently
            if (!started) { started = true; Startup(); }
            elapsed = t;
            Apply(Math.Min(t, duration));
            if (killed) return;
            onUpdate?.Invoke();
            if (killed || t < duration) return;
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>Stops the tween without OnComplete; with complete = true it jumps to the end and completes first.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Goto(Math.Max(elapsed, duration));
            killed = true;
        }
    }

    /// <summary>A tween of values: setup reads the start values and returns the setter for progress 0..1.</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup) : base(target, duration)
        {
            this.setup = setup;
        }

        internal override void Startup() => apply = setup();
        internal override void Apply(float position) => apply(duration <= 0f ? 1f : Math.Min(1f, position / duration));
    }

    /// <summary>A timeline of tweens, intervals and callbacks; it owns and drives the tweens put in it.</summary>
    public class Sequence : Tween
    {
        internal class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        internal readonly List<Item> items = new List<Item>();
        internal float lastAt;

        internal Sequence() : base(null, 0f) { }

        internal void Add(float at, Tween tween, TweenCallback callback, float length)
        {
            if (tween != null) tween.nested = true;
            items.Add(new Item { at = at, tween = tween, callback = callback });
            lastAt = at;
            duration = Math.Max(duration, at + length);
        }

        internal override void Startup() { }

        internal override void Apply(float position)
        {
            for (int i = 0; i < items.Count && !killed; i++)
            {
                Item it = items[i];
                if (it.at > position) continue;
                if (it.tween != null) it.tween.Goto(position - it.at);
                else if (it.callback != null && !it.fired) { it.fired = true; it.callback(); }
            }
        }
    }

    /// <summary>Advances every running tween once a frame, after LateUpdate; forgets them all on Engine.Reset.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.AfterLateUpdate += Update;
            Engine.OnReset += () => { foreach (Tween t in tweens) t.killed = true; tweens.Clear(); };
        }

        internal static void Add(Tween t) => tweens.Add(t);

        static void Update()
        {
            float dt = Time.deltaTime;
            // A snapshot: tweens made by callbacks during this update first run next frame.
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && !t.nested) t.Goto(t.elapsed + dt);
            tweens.RemoveAll(t => t.killed || t.nested);
        }
    }
}
