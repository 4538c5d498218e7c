// Stand-in for Unity's coroutine types: what a coroutine may yield, and the handle StartCoroutine returns.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitUntil;
        internal bool endOfFrame, done;
        internal int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen;
        internal Func<float> progressOf;

        public bool isDone { get { return doneWhen == null || doneWhen(); } }

        public float progress { get { return isDone ? 1f : progressOf != null ? progressOf() : 0f; } }
    }
}
