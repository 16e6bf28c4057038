// Stand-in for Unity's coroutines and yield instructions (null, WaitForSeconds, WaitForFixedUpdate,
// nested IEnumerator, Coroutine, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        /// <summary>
        /// Handlers run only when Finish is called, so one added after completion is never called;
        /// Unity instead calls a handler added after the operation has finished at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            isDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal StandIn.Wait wait;
        internal object waitOn;
        internal double until;
        internal int steppedFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public static partial class StandIn
    {
        internal enum Wait { Frame, Fixed }
        static readonly List<Coroutine> s_routines = new List<Coroutine>();

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            s_routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_routines.FindAll(match)) co.done = true;
            s_routines.RemoveAll(match);
        }

        // Runs the routine to its next yield and records what it waits for; nested enumerators run at once.
        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; s_routines.Remove(co); }
                    continue;
                }
                object current = top.Current;
                co.wait = Wait.Frame;
                co.waitOn = null;
                co.until = 0;
                switch (current)
                {
                    case WaitForSeconds w: co.until = Time.s_time + w.m_Seconds; return;
                    case WaitForFixedUpdate _: co.wait = Wait.Fixed; return;
                    case Coroutine other: if (other.done) continue; co.waitOn = other; return;
                    case AsyncOperation op: if (op.isDone) continue; co.waitOn = op; return;
                    case CustomYieldInstruction y: co.waitOn = y; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        static void ResumeRoutines(Wait phase)
        {
            foreach (Coroutine co in s_routines.ToArray())
            {
                if (co.done || co.wait != phase || (phase == Wait.Frame && co.steppedFrame == Time.frameCount)) continue;
                if (co.owner.m_destroyed || !co.owner.m_gameObject.activeInHierarchy) continue;
                bool ready = co.waitOn switch
                {
                    Coroutine other => other.done,
                    AsyncOperation op => op.isDone,
                    CustomYieldInstruction y => !y.keepWaiting,
                    _ => Time.s_time + 1e-5 >= co.until,
                };
                if (ready) Step(co);
            }
        }
    }
}
