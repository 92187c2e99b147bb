// Stand-in for the Unity engine: coroutines and what they can wait for.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;

        private int lastAdvancedFrame = -1;
        private bool waitingSeconds;
        private float secondsLeft;
        private AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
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
            Advance();
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            lastAdvancedFrame = Time.frameCount;
            bool moved;
            try
            {
                moved = routine.MoveNext();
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
                done = true;
                return;
            }
            // Any other yielded value, a nested IEnumerator or Coroutine included, only waits one
            // frame here, while Unity waits for a nested coroutine to finish.
            switch (routine.Current)
            {
                case WaitForSeconds wait:
                    waitingSeconds = true;
                    secondsLeft = wait.seconds;
                    return;
                case AsyncOperation operation:
                    waitOperation = operation;
                    return;
            }
        }
    }
}
