// Stand-in for MEC (More Effective Coroutines, namespace MovementEffects): Timing runs IEnumerator<float> coroutines on the host loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    /// <summary>Which clock a coroutine runs on. Every segment is ticked once per host frame.</summary>
    public enum Segment { Update, FixedUpdate, LateUpdate, RealtimeUpdate }

    /// <summary>Names a running coroutine. The default handle names none.</summary>
    public struct CoroutineHandle
    {
        internal readonly int id;
        internal CoroutineHandle(int id) { this.id = id; }
    }

    /// <summary>
    /// A yielded float is the segment time at which the coroutine resumes, so `yield return 0`
    /// resumes next frame and WaitForSeconds(s) returns now + s. float.NaN (from WaitUntilDone)
    /// holds the coroutine until the awaited one ends. The first step runs at once in RunCoroutine.
    /// An exception is reported (HostLoop.Report) and ends that coroutine only.
    /// HostLoop.Reset drops every coroutine.
    /// </summary>
    public static class Timing
    {
        sealed class Routine
        {
            public IEnumerator<float> body;
            public Segment segment;
            public int id, waitFor;
            public double resumeAt;
            public bool dead;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly double[] clock = new double[4];
        static readonly Segment[] order = { Segment.FixedUpdate, Segment.Update, Segment.LateUpdate, Segment.RealtimeUpdate };
        static Routine current;
        static int lastId;
        static bool hooked;

        static float Now { get { return (float)clock[(int)(current != null ? current.segment : Segment.Update)]; } }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            Hook();
            if (coroutine == null) return default(CoroutineHandle);
            var r = new Routine { body = coroutine, segment = segment, id = ++lastId };
            routines.Add(r);
            Step(r);
            return new CoroutineHandle(r.id);
        }

        public static float WaitForSeconds(float waitTime)
        {
            return Now + (float.IsNaN(waitTime) ? 0f : waitTime);
        }

        /// <summary>Inside a coroutine: yield this to wait until the other coroutine has ended.</summary>
        public static float WaitUntilDone(CoroutineHandle otherCoroutine, bool warnOnIssue = true)
        {
            if (current == null || otherCoroutine.id == current.id || Find(otherCoroutine.id) == null) return 0f;
            current.waitFor = otherCoroutine.id;
            return float.NaN;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            Routine r = Find(handle.id);
            if (r == null) return 0;
            r.dead = true;
            return 1;
        }

        public static int KillCoroutines()
        {
            int n = 0;
            foreach (Routine r in routines)
                if (!r.dead) { r.dead = true; n++; }
            return n;
        }

        static Routine Find(int id)
        {
            if (id == 0) return null;
            foreach (Routine r in routines)
                if (r.id == id) return r.dead ? null : r;
            return null;
        }

        static void Step(Routine r)
        {
            Routine outer = current;
            current = r;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e)
            {
                current = outer;
                r.dead = true;
                HostLoop.Report(e);
                return;
            }
            current = outer;
            if (!more) { r.dead = true; return; }
            float next = r.body.Current;
            r.resumeAt = float.IsNaN(next) ? double.NegativeInfinity : next;
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            HostLoop.Frame += Tick;
            HostLoop.Resetting += () => { routines.Clear(); Array.Clear(clock, 0, clock.Length); current = null; };
        }

        static void Tick()
        {
            clock[(int)Segment.Update] += Time.deltaTime;
            clock[(int)Segment.LateUpdate] += Time.deltaTime;
            if (Time.timeScale > 0f) clock[(int)Segment.FixedUpdate] += Time.deltaTime;
            clock[(int)Segment.RealtimeUpdate] += Time.unscaledDeltaTime;
            Routine[] now = routines.ToArray();
            foreach (Segment seg in order)
            {
                if (seg == Segment.FixedUpdate && Time.timeScale <= 0f) continue;
                foreach (Routine r in now)
                {
                    if (r.dead || r.segment != seg) continue;
                    if (r.waitFor != 0)
                    {
                        if (Find(r.waitFor) != null) continue;
                        r.waitFor = 0;
                    }
                    if (clock[(int)seg] + 1e-5 >= r.resumeAt) Step(r);   // 1e-5: float steps add up a hair short
                }
            }
            routines.RemoveAll(r => r.dead);
        }
    }
}
