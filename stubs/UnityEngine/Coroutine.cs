// Stand-in for UnityEngine's AsyncOperation, Coroutine and WaitForEndOfFrame (the engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; protected internal set; }
        public float progress { get; protected internal set; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal List<IEnumerator> stack = new List<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;

        // What this coroutine waits on lets it go on in the given phase (end of frame or not).
        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is AsyncOperation op) return op.isDone;
            return frame < Time.frameCount;
        }

        // Runs the routine (and any routine it yields) up to its next wait.
        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                var top = stack[stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { stack.RemoveAt(stack.Count - 1); continue; }
                if (top.Current is IEnumerator nested) { stack.Add(nested); continue; }
                wait = top.Current;
                frame = Time.frameCount;
                return;
            }
            done = true;
        }
    }
}
