// Stand-in for Unity's coroutines and yield instructions (Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Holds no state, so yielding one resumes the next frame as yielding null does, while Unity
    /// waits for the operation to finish.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int frame;
        long stamp;
        double until;
        bool fixedWait;
        Coroutine child, waiter;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            EngineHost.routines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in EngineHost.routines) if (ReferenceEquals(c.owner, owner) && match(c)) c.done = true;
        }

        internal bool Ready(bool fixedPhase)
        {
            if (done || child != null) return false;
            return fixedPhase ? fixedWait && stamp < EngineHost.tick : !fixedWait && frame < Time.frameCount && Time.now >= until;
        }

        internal void Step()
        {
            while (!done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { done = true; EngineHost.Report(ex); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    if (waiter != null && waiter.child == this) { waiter.child = null; waiter.Step(); }
                    return;
                }
                var y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                frame = Time.frameCount;
                stamp = EngineHost.tick;
                fixedWait = y is WaitForFixedUpdate;
                until = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                child = y is Coroutine c && !c.done ? c : null;
                if (child != null) child.waiter = this;
                return;
            }
        }
    }
}
