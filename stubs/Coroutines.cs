// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation), for building and running the game's scripts outside Unity.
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal object waitingOn;
        internal int waitFrame;
        internal double waitLeft;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> running = new List<AsyncOperation>();

        private readonly int madeInFrame;
        private readonly Action<AsyncOperation, int> step;
        private int stepsTaken;

        /// <summary>
        /// The work runs as the step callback, once per frame in the main loop from the frame after
        /// creation, rather than in the background as Unity's loading does.
        /// </summary>
        internal AsyncOperation(Action<AsyncOperation, int> step)
        {
            this.step = step;
            madeInFrame = Engine.frameCount;
            running.Add(this);
        }

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        internal static void AdvanceAll()
        {
            foreach (AsyncOperation op in running.ToArray())
            {
                if (op.isDone || op.madeInFrame >= Engine.frameCount) continue;
                op.stepsTaken++;
                try
                {
                    op.step(op, op.stepsTaken);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    op.isDone = true;
                }
            }
            running.RemoveAll(op => op.isDone);
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            all.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            if (c.finished) return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.finished) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object current = c.routine.Current;
            c.waitingOn = current;
            c.waitFrame = Engine.frameCount;
            WaitForSeconds w = current as WaitForSeconds;
            c.waitLeft = w != null ? w.seconds : 0;
        }

        private static void Finish(Coroutine c)
        {
            c.finished = true;
            all.Remove(c);
            foreach (Coroutine waiter in all.ToArray())
            {
                if (!waiter.finished && ReferenceEquals(waiter.waitingOn, c)) Step(waiter);
            }
        }

        internal static void Stop(Coroutine c)
        {
            c.finished = true;
            all.Remove(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (ReferenceEquals(c.owner, owner)) Stop(c);
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.waitFrame >= Engine.frameCount) return false;
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame) return false;
            if (w is WaitForSeconds)
            {
                c.waitLeft -= Time.deltaTime;
                return c.waitLeft <= 1e-5;
            }
            Coroutine other = w as Coroutine;
            if (other != null) return other.finished;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        internal static void Resume()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.finished) continue;
                if (Object.IsNull(c.owner))
                {
                    Stop(c);
                    continue;
                }
                if (Ready(c)) Step(c);
            }
        }

        internal static void ResumeEndOfFrame()
        {
            List<Coroutine> due = new List<Coroutine>();
            foreach (Coroutine c in all)
            {
                if (!c.finished && c.waitingOn is WaitForEndOfFrame) due.Add(c);
            }
            foreach (Coroutine c in due)
            {
                if (c.finished || !(c.waitingOn is WaitForEndOfFrame)) continue;
                if (Object.IsNull(c.owner))
                {
                    Stop(c);
                    continue;
                }
                Step(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in all) c.finished = true;
            all.Clear();
        }
    }
}
