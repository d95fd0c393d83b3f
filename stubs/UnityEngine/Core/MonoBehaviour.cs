// Stand-in for UnityEngine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal int coroutineCount;

        public Coroutine StartCoroutine(IEnumerator routine) { return HostLoop.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            HostLoop.StopCoroutines(this, c => c.root == routine);
        }
        public void StopAllCoroutines() { HostLoop.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time)
        {
            HostLoop.invokes.Add(new InvokeCall { owner = this, method = methodName, due = HostLoop.time + time, rate = -1f });
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f) { Debug.LogError("InvokeRepeating: repeat rate has to be greater than 0.00001."); return; }
            HostLoop.invokes.Add(new InvokeCall { owner = this, method = methodName, due = HostLoop.time + time, rate = repeatRate });
        }
        public void CancelInvoke()
        {
            foreach (InvokeCall c in HostLoop.invokes) if (c.owner == this) c.cancelled = true;
        }
        public void CancelInvoke(string methodName)
        {
            foreach (InvokeCall c in HostLoop.invokes) if (c.owner == this && c.method == methodName) c.cancelled = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { Frame, Time, Fixed, EndOfFrame, Child, Async }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal Kind kind;
        internal int frame;
        internal long serial;
        internal double until;
        internal object waitOn;
        internal Coroutine waiter;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Add(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until - 1e-5f;
                if (!wait) until = -1f;
                return wait;
            }
        }
        public override void Reset() { until = -1f; }
    }

    /// <summary>
    /// Only isDone is offered here, and it is set when the load is processed; Unity's
    /// AsyncOperation also has progress, allowSceneActivation, priority and a completed event,
    /// which this stub lacks.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }

        internal void Complete()
        {
            done = true;
        }
    }
}
