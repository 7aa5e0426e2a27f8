// Stand-in for the Unity engine: coroutines and what they can wait on (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits until Time.time has moved on by seconds (at least one frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running routine of a MonoBehaviour. A yield of null waits one frame; WaitForSeconds waits
    /// by Time.time; a nested IEnumerator runs to its end first; a Coroutine is waited for. It stops
    /// when its owner is destroyed or its object goes inactive.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int resumeFrame;
        double resumeTime;
        Coroutine waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
        }

        internal bool IsReady
        {
            get
            {
                if (!done && (owner.destroyed || owner.gameObject.destroyed))
                    done = true;
                if (done || Time.frameCount < resumeFrame || Time.exact < resumeTime - 1e-6)
                    return false;
                return waitFor == null || waitFor.done;
            }
        }

        /// <summary>Runs until the next yield that waits, or to the end.</summary>
        internal void Step()
        {
            waitFor = null;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0;
                if (yielded is WaitForSeconds wait)
                    resumeTime = Time.exact + wait.seconds;
                else if (yielded is Coroutine other)
                    waitFor = other;
                return;
            }
            done = true;
        }
    }
}
