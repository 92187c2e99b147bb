// Stand-in for the Unity engine: coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;

        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int lastAdvancedFrame = -1;
        private bool waitingSeconds;
        private float secondsLeft;
        private AsyncOperation waitOperation;
        private Coroutine waitCoroutine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool OwnerAlive()
        {
            if (owner.isDestroyed)
            {
                return false;
            }
            return owner.gameObject == null || owner.gameObject.activeInHierarchy;
        }

        /// <summary>Once a frame, after Update: resumes the routine when what it waits for is over.</summary>
        internal void Tick()
        {
            if (done)
            {
                return;
            }
            if (!OwnerAlive())
            {
                done = true;
                return;
            }
            if (lastAdvancedFrame == Time.frameCount)
            {
                return;
            }
            if (waitingSeconds)
            {
                secondsLeft -= Time.deltaTime;
                if (secondsLeft > 0.00001f)
                {
                    return;
                }
                waitingSeconds = false;
            }
            if (waitOperation != null)
            {
                if (!waitOperation.isDone)
                {
                    return;
                }
                waitOperation = null;
            }
            if (waitCoroutine != null)
            {
                if (!waitCoroutine.done)
                {
                    return;
                }
                waitCoroutine = null;
            }
            Advance();
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            lastAdvancedFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        waitingSeconds = true;
                        secondsLeft = wait.seconds;
                        return;
                    case AsyncOperation operation:
                        waitOperation = operation;
                        return;
                    case Coroutine coroutine:
                        waitCoroutine = coroutine;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }
    }
}
