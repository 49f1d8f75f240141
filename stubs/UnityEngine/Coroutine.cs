// Stand-in for Unity's UnityEngine.Coroutine (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // A running IEnumerator of a MonoBehaviour, stepped once per frame by EngineHost.Frame. What it
    // yields says when it goes on: null (or anything else) the next frame, WaitForSeconds after that much
    // game time, WaitForEndOfFrame after the LateUpdates, a Coroutine or IEnumerator when that one ends,
    // a WWW or AsyncOperation when it is done.
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private bool done;
        private int resumeFrame;
        private float resumeTime;
        private bool atEndOfFrame;
        private Coroutine waitFor;
        private WWW waitForDownload;
        private AsyncOperation waitForLoad;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Starts the routine: it runs at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            c.Step();
            return c;
        }

        private void Step()
        {
            waitFor = null;
            waitForDownload = null;
            waitForLoad = null;
            atEndOfFrame = false;
            resumeTime = 0f;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                Finish();
                return;
            }
            object y = routine.Current;
            resumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds)
            {
                resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                atEndOfFrame = true;
                if (EngineHost.inFrame && !EngineHost.atEndOfFrame)
                {
                    resumeFrame = Time.frameCount;
                }
            }
            else if (y is Coroutine)
            {
                waitFor = (Coroutine)y;
            }
            else if (y is IEnumerator)
            {
                waitFor = Start(owner, (IEnumerator)y);
            }
            else if (y is WWW)
            {
                waitForDownload = (WWW)y;
            }
            else if (y is AsyncOperation)
            {
                waitForLoad = (AsyncOperation)y;
            }
        }

        private void Finish()
        {
            done = true;
            running.Remove(this);
            // Whoever waits for this one goes on at once.
            foreach (Coroutine c in running.ToArray())
            {
                if (c.waitFor == this && !c.done && c.owner.IsLive)
                {
                    c.Step();
                }
            }
        }

        private bool Ready(bool endOfFrame)
        {
            return atEndOfFrame == endOfFrame
                && Time.frameCount >= resumeFrame
                && Time.time >= resumeTime
                && (waitFor == null || waitFor.done)
                && (waitForDownload == null || waitForDownload.isDone)
                && (waitForLoad == null || waitForLoad.isDone);
        }

        // Steps every coroutine whose wait is over: the main pass, or the end-of-frame pass.
        internal static void RunDue(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (!c.owner.IsLive)
                {
                    c.Stop();
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        private void Stop()
        {
            done = true;
            running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.Stop();
                }
            }
        }

        internal static void ClearAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                c.Stop();
            }
        }
    }
}
