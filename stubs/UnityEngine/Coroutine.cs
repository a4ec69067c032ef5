// Stand-in for the Unity engine (headless, no drawing): coroutines, yield instructions and Invoke timers.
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

    // No physics step here: resumes on the next frame.
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Here progress does not rise during a load. Engine sets it to 1 together with isDone only
        /// in the frame that loads the level. In Unity it climbs while an asynchronous load runs.
        /// </summary>
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;    // set when started by name
        internal bool done;
        internal object wait;          // what it yielded last
        internal int frame;            // frame of that yield
        internal float until;          // WaitForSeconds: resume at this Time.time
        internal Coroutine inner;      // nested coroutine it waits for
        internal List<Coroutine> waiters;
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        // The first segment runs at once, inside StartCoroutine.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            object y;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
                y = co.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(co);
                return;
            }
            if (co.done) return;   // stopped while it ran
            co.frame = Time.frameCount;
            co.inner = null;
            if (y is IEnumerator) y = Start(co.owner, (IEnumerator)y, null);
            co.wait = y;
            if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
            Coroutine inner = y as Coroutine;
            if (inner != null && !inner.done)
            {
                co.inner = inner;
                if (inner.waiters == null) inner.waiters = new List<Coroutine>();
                inner.waiters.Add(co);
            }
        }

        // A finished nested coroutine lets the one waiting for it go on at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            if (co.waiters == null) return;
            foreach (Coroutine w in co.waiters)
            {
                if (w.done || w.inner != co) continue;
                w.inner = null;
                Step(w);
            }
        }

        // A stopped nested coroutine lets the one waiting for it go on next frame.
        static void Kill(List<Coroutine> list)
        {
            foreach (Coroutine co in list) co.done = true;
            foreach (Coroutine co in list)
            {
                if (co.waiters == null) continue;
                foreach (Coroutine w in co.waiters)
                {
                    if (w.done || w.inner != co) continue;
                    w.inner = null;
                    w.wait = null;
                    w.frame = Time.frameCount;
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine co in running)
                if (!co.done && ReferenceEquals(co.owner, owner) && match(co)) list.Add(co);
            Kill(list);
        }

        internal static void StopOwnedBy(HashSet<MonoBehaviour> owners)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine co in running)
                if (!co.done && owners.Contains(co.owner)) list.Add(co);
            Kill(list);
        }

        // Once a frame, after Update.
        internal static void Run()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.inner != null) continue;
                if (co.owner == null) { Kill(new List<Coroutine> { co }); continue; }
                if (Time.frameCount <= co.frame) continue;
                if (co.wait is WaitForSeconds && Time.time < co.until) continue;
                if (co.wait is AsyncOperation && !((AsyncOperation)co.wait).isDone) continue;
                Step(co);
            }
            running.RemoveAll(c => c.done);
        }
    }

    internal static class Invokes
    {
        class Call
        {
            public MonoBehaviour owner;
            public string name;
            public float at;
            public float rate;   // < 0: once
            public bool dead;
        }

        static List<Call> calls = new List<Call>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            calls.Add(new Call { owner = owner, name = name, at = Time.time + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            foreach (Call c in calls)
                if (ReferenceEquals(c.owner, owner)) c.dead = true;
        }

        internal static void Clear() { calls.Clear(); }

        internal static void Run()
        {
            foreach (Call c in calls.ToArray())
            {
                if (c.dead) continue;
                if (c.owner == null) { c.dead = true; continue; }
                if (Time.time < c.at) continue;
                if (c.rate < 0) c.dead = true;
                else c.at += c.rate > 0 ? c.rate : Time.deltaTime;
                if (!Messages.Receive(c.owner, c.name, null))
                    Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.name + " couldn't be called.");
            }
            calls.RemoveAll(c => c.dead);
        }
    }
}
