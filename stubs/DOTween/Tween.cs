// Stand-in for DOTween (Demigiant): tweens, tweeners and sequences, advanced each frame by the kept "[DOTween]"
// object (see DOTween.cs). Only the members the project calls; behaviour as DOTween documents it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutSine, InOutSine, InBack, OutBack, OutQuad }

    public enum RotateMode { LocalAxisAdd }

    /// <summary>Base of every tween: timing (delay, duration, loops), id/target, OnComplete, kill state.</summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        internal TweenCallback onComplete;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;      // DOTween.defaultEaseType
        internal bool killed, completed, nested;
        float elapsed;                          // time since the tween was created, delay included

        internal abstract float Duration { get; }

        /// <summary>Moves the tween to `position` seconds into one loop (0..Duration), starting it on first use.</summary>
        internal abstract void Goto(float position);

        /// <summary>Advances by dt; returns true while it still runs.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; } // safe mode
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0f) return true;
            float d = Duration;
            if (d <= 0f) { Goto(0f); Complete(); return false; }
            int loop = (int)(t / d);
            if (loops >= 0 && loop >= loops) { Goto(d); Complete(); return false; }
            try
            {
                if (loop > lastLoop && lastLoop >= 0) Goto(d);   // finish the loop before restarting
                Goto(t - loop * d);
            }
            catch (Exception e)   // safe mode: a tween whose target went away is killed
            {
                Debug.LogWarning("DOTween: tween killed: " + e.Message);
                killed = true;
                return false;
            }
            lastLoop = loop;
            return !killed;
        }
        int lastLoop = -1;

        internal void Complete()
        {
            if (completed || killed) return;
            completed = true;
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>Jumps to the end (firing OnComplete) unless looping forever; used by Kill(complete: true).</summary>
        internal void ForceComplete()
        {
            if (killed) return;
            if (loops >= 0) { Goto(Duration); Complete(); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return -t * (t - 2f);
            }
        }
    }

    /// <summary>A tween of one value from its value at start (after the delay) to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal float duration;
        internal Action startup;             // reads the start value
        internal Action<float> apply;        // writes the value for an eased fraction
        bool started;

        internal override float Duration => duration;

        internal override void Goto(float position)
        {
            if (!started) { started = true; startup?.Invoke(); }
            float f = duration > 0f ? Math.Min(1f, position / duration) : 1f;
            apply(Evaluate(ease, f));
        }
    }

    /// <summary>Sequence of tweens played one after the other (Append).</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float length;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration => length;

        internal void Add(Tween t)
        {
            t.nested = true;
            DOTween.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(length, t));
            length += t.delay + t.Duration * Math.Max(1, t.loops);
        }

        internal override void Goto(float position)
        {
            foreach (var it in items)
            {
                Tween t = it.Value;
                float local = position - it.Key - t.delay;
                if (local < 0f || t.killed) continue;
                float d = t.Duration * Math.Max(1, t.loops);
                if (local >= d) { t.Goto(t.Duration); t.Complete(); }
                else t.Goto(t.Duration > 0f ? local % t.Duration : 0f);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Typed tweener (T1 the tweened type, T2 the end value type).</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
