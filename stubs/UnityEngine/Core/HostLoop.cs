// Stand-in host control (not a Unity API): the frame loop, object lifecycle, scenes, assets and host settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class HostLoop
    {
        // ---- settings and host inputs ----
        public static float FixedStep = 0.02f;
        public static int FrameCount { get; private set; }
        public static TextWriter Output = Console.Out;
        public static bool Touch;
        public static float Tilt;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Exceptions thrown by game code during messages are logged as Unity does and kept here.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action Frame;
        public static event Action Resetting;

        static string dataFolder = Environment.GetEnvironmentVariable("NORDATIA_DATA") is string e && e.Length > 0 ? e : Path.GetFullPath("data");
        public static string DataFolder
        {
            get { Directory.CreateDirectory(dataFolder); return dataFolder; }
            set { dataFolder = Path.GetFullPath(value); PlayerPrefs.Unload(); }
        }
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // ---- state ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        static List<GameObject> pending;
        static int assetDepth;
        internal static double time, unscaledTime;
        internal static float frameDelta = 0.02f;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static long yieldSerial;

        // ---- loop ----
        public static void Step()
        {
            FrameCount++;
            frameDelta = FixedStep * Time.timeScale;
            time += frameDelta;
            unscaledTime += FixedStep;
            keysDown.Clear();
            foreach (KeyCode k in Keys) if (!lastKeys.Contains(k)) keysDown.Add(k);
            lastKeys.Clear(); lastKeys.UnionWith(Keys);

            SceneManager.ProcessLoads();
            foreach (Behaviour b in behaviours.ToArray())
                if (b.enabledState && !b.started && !b.destroyed) DoStart(b);
            if (Time.timeScale > 0f)
            {
                // FixedUpdate, physics and WaitForFixedUpdate resumption run exactly once per Step
                // here whenever timeScale is above zero, whereas Unity runs as many fixed steps as
                // fit in the time that passed, which can be none or several in one frame.
                Pass(2);
                try { Physics.Simulate(); } catch (Exception ex) { Report(ex); }
                ResumeCoroutines(Coroutine.Kind.Fixed);
            }
            Pass(1);
            if (Frame != null)
                foreach (Action a in Frame.GetInvocationList())
                    try { a(); } catch (Exception ex) { Report(ex); }
            ResumeCoroutines(Coroutine.Kind.Frame);
            RunInvokes();
            Pass(3);
            ResumeCoroutines(Coroutine.Kind.EndOfFrame);
            for (int i = 0; i < toDestroy.Count; i++)
                if (toDestroy[i].Value <= time + 1e-6)
                {
                    Object o = toDestroy[i].Key;
                    toDestroy.RemoveAt(i--);
                    DestroyNow(o);
                }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(c => c.cancelled);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FixedStep);
            for (int i = 0; i < n; i++) Step();
        }

        // Steps until the condition holds (checked after each frame) or the time runs out; returns the condition.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int n = (int)Math.Round(maxSeconds / FixedStep);
            for (int i = 0; i < n && !condition(); i++) Step();
            return condition();
        }

        static void Pass(int which)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.enabledState || b.destroyed) continue;
                System.Reflection.MethodInfo m = which == 1 ? b.info.Update : which == 2 ? b.info.FixedUpdate : b.info.LateUpdate;
                if (m == null) continue;
                if (!b.started) { DoStart(b); if (!b.enabledState || b.destroyed) continue; }
                CoreMessages.Invoke(b, m, null);
            }
        }

        static void DoStart(Behaviour b)
        {
            b.started = true;
            if (b.info.Start == null) return;
            object r = CoreMessages.Invoke(b, b.info.Start, null);
            if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.comps) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            pending = null; assetDepth = 0;
            SceneManager.ResetAll();
            Resources.ResetAll();
            PlayerPrefs.Unload();
            time = unscaledTime = 0; FrameCount = 0;
            Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; frameDelta = FixedStep;
            Touch = false; Tilt = 0f;
            Keys.Clear(); lastKeys.Clear(); keysDown.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Errors.Clear();
        }

        // Sends OnApplicationQuit as Unity does when the player quits.
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null, false);
        }

        // Sends OnApplicationFocus(focus) and OnApplicationPause(!focus), as a phone does when the app leaves or returns.
        public static void Focus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus, true);
            Broadcast("OnApplicationPause", !focus, true);
        }

        static void Broadcast(string message, object value, bool hasValue)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b is MonoBehaviour && b.go.activeInHierarchy) CallMessage(b, message, value, hasValue);
        }

        // ---- scenes and assets ----
        public static void RegisterScene(int buildIndex, string name, Action build) { SceneManager.Register(buildIndex, name, build); }
        public static void RegisterAsset(string resourcesPath, Func<GameObject> build) { Resources.Register(resourcesPath, build); }

        public static T AsAsset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        public static void Deferred(Action build)
        {
            if (pending != null) { build(); return; }
            List<GameObject> list = pending = new List<GameObject>();
            try { build(); }
            finally
            {
                pending = null;
                foreach (GameObject go in list)
                    if (!go.destroyed && go.activeInHierarchy) Activated(go);
            }
        }

        // ---- lifecycle ----
        internal static void Created(GameObject go)
        {
            go.isAsset = assetDepth > 0;
            if (go.isAsset) return;
            objects.Add(go);
            go.sceneData = SceneManager.CreationScene;
            pending?.Add(go);
        }

        internal static void Attached(Component c)
        {
            if (c is Behaviour b)
            {
                b.info = CoreMessages.Get(c.GetType());
                if (!c.go.isAsset) behaviours.Add(b);
            }
        }

        internal static void Added(Component c)
        {
            GameObject go = c.go;
            if (go.isAsset || !(c is Behaviour b)) return;
            if (pending != null) pending.Add(go);
            else if (go.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b.info.Awake != null) CoreMessages.Invoke(b, b.info.Awake, null);
            }
            if (b.enabledFlag && !b.enabledState && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enabledState = true;
                if (b.info.OnEnable != null) CoreMessages.Invoke(b, b.info.OnEnable, null);
            }
        }

        // The object has just become active in the hierarchy (or was built): Awake/OnEnable down the tree.
        internal static void Activated(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            if (pending != null) { pending.Add(go); return; }
            foreach (Component c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
            foreach (Transform ch in go.tr.children.ToArray())
                if (ch.go.activeSelfFlag && go.activeInHierarchy) Activated(ch.go);
        }

        internal static void Deactivated(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            foreach (Component c in go.comps.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                if (c is Behaviour b && b.enabledState) Disable(b);
            }
            foreach (Transform ch in go.tr.children.ToArray())
                if (ch.go.activeSelfFlag) Deactivated(ch.go);
        }

        static void Disable(Behaviour b)
        {
            b.enabledState = false;
            if (b.info.OnDisable != null) CoreMessages.Invoke(b, b.info.OnDisable, null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.go.isAsset || b.destroyed) return;
            if (b.enabledFlag && !b.enabledState && b.awoken && b.go.activeInHierarchy)
            {
                b.enabledState = true;
                if (b.info.OnEnable != null) CoreMessages.Invoke(b, b.info.OnEnable, null);
            }
            else if (!b.enabledFlag && b.enabledState) Disable(b);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            toDestroy.Add(new KeyValuePair<Object, double>(o, t > 0f ? time + t : double.NegativeInfinity));
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
                DestroyTree(go);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b && b.enabledState) Disable(b);
                Finish(c);
                c.go.comps.Remove(c);
            }
            else
            {
                o.destroyed = true;
                CallMessage(o, "OnDestroy");
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.comps.ToArray()) Finish(c);
            foreach (Transform ch in go.tr.children.ToArray()) DestroyTree(ch.go);
        }

        static void Finish(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                foreach (InvokeCall ic in invokes) if (ic.owner == mb) ic.cancelled = true;
            }
            if (c is Behaviour b && b.awoken && b.info.OnDestroy != null) CoreMessages.Invoke(b, b.info.OnDestroy, null);
        }

        // Calls a message by name on one object; false when it has no such method.
        internal static bool CallMessage(Object target, string name, object value = null, bool hasValue = false)
        {
            CoreMessages.Info info = target is Behaviour b ? b.Msg : CoreMessages.Get(target.GetType());
            System.Reflection.MethodInfo m = CoreMessages.Pick(target.GetType(), info, name, value, hasValue, out bool withArg);
            if (m == null) return false;
            CoreMessages.Invoke(target, m, withArg ? new[] { value } : null);
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            string where = e.TargetSite != null ? " (at " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")" : "";
            Output.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + where);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go == null || owner.go.isAsset || owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            owner.coroutineCount++;
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner.coroutineCount == 0) return;
            foreach (Coroutine c in coroutines)
                if (!c.done && c.owner == owner && (which == null || which(c))) End(c);
        }

        static void End(Coroutine c)
        {
            c.done = true;
            c.owner.coroutineCount--;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { if (!c.done) End(c); Report(ex); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    // As in Unity, a yielded CustomYieldInstruction costs at least a frame, even when
                    // keepWaiting is false at once (a loop on WaitForSecondsRealtime(0) waits a frame a turn).
                    if (c.stack.Count > 0 && top is CustomYieldInstruction && c.frame == FrameCount) return;
                    if (c.stack.Count > 0) continue;
                    End(c);
                    Coroutine w = c.waiter;
                    if (w != null && !w.done && w.kind == Coroutine.Kind.Child && w.waitOn == c) Advance(w);
                    return;
                }
                object y = top.Current;
                c.frame = FrameCount;
                c.serial = ++yieldSerial;
                c.kind = Coroutine.Kind.Frame;
                c.waitOn = null;
                switch (y)
                {
                    case WaitForSeconds s: c.kind = Coroutine.Kind.Time; c.until = time + s.seconds; return;
                    case WaitForFixedUpdate _: c.kind = Coroutine.Kind.Fixed; return;
                    case WaitForEndOfFrame _: c.kind = Coroutine.Kind.EndOfFrame; return;
                    case Coroutine child:
                        if (!child.done) { c.kind = Coroutine.Kind.Child; c.waitOn = child; child.waiter = c; }
                        return;
                    case AsyncOperation op: c.kind = Coroutine.Kind.Async; c.waitOn = op; return;
                    case IEnumerator nested: c.stack.Add(nested); continue;
                    default: return;
                }
            }
        }

        static void ResumeCoroutines(Coroutine.Kind phase)
        {
            if (coroutines.Count == 0) return;
            long start = yieldSerial;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.serial > start) continue;
                bool go;
                switch (c.kind)
                {
                    case Coroutine.Kind.Frame: go = phase == c.kind && c.frame < FrameCount; break;
                    case Coroutine.Kind.Time: go = phase == Coroutine.Kind.Frame && c.frame < FrameCount && time >= c.until - 1e-6; break;
                    case Coroutine.Kind.Async: go = phase == Coroutine.Kind.Frame && c.frame < FrameCount && ((AsyncOperation)c.waitOn).isDone; break;
                    case Coroutine.Kind.Child: go = phase == Coroutine.Kind.Frame && ((Coroutine)c.waitOn).done; break;
                    default: go = phase == c.kind; break;
                }
                if (go) Advance(c);
            }
        }

        // ---- invokes ----
        internal static void RunInvokes()
        {
            foreach (InvokeCall ic in invokes.ToArray())
            {
                if (ic.cancelled) continue;
                if (ic.owner.destroyed) { ic.cancelled = true; continue; }
                if (time < ic.due - 1e-6) continue;
                if (ic.rate > 0f) ic.due += ic.rate; else ic.cancelled = true;
                System.Reflection.MethodInfo m = null;
                foreach (System.Reflection.MethodInfo mi in CoreMessages.Methods(ic.owner.GetType(), ic.owner.Msg, ic.method))
                    if (mi.GetParameters().Length == 0) { m = mi; break; }
                if (m == null)
                {
                    ic.cancelled = true;
                    Debug.LogError("Trying to Invoke method: " + ic.owner.GetType().Name + "." + ic.method + " couldn't be called.");
                    continue;
                }
                CoreMessages.Invoke(ic.owner, m, null);
            }
        }
    }

    internal sealed class InvokeCall
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;
        public bool cancelled;
    }

    public static class Time
    {
        static float scale = 1f;
        /// <summary>
        /// Every frame here lasts FixedStep times timeScale, so deltaTime is a fixed figure rather
        /// than the measured frame time Unity gives.
        /// </summary>
        public static float deltaTime { get { return HostLoop.frameDelta; } }
        /// <summary>
        /// Always FixedStep here, where Unity measures the real length of the frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return HostLoop.FixedStep; } }
        public static float time { get { return (float)HostLoop.time; } }
        public static float unscaledTime { get { return (float)HostLoop.unscaledTime; } }
        /// <summary>
        /// Counts stepped time rather than wall-clock time, unlike Unity, so it always equals
        /// unscaledTime here.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)HostLoop.unscaledTime; } }
        /// <summary>
        /// Step takes its length from HostLoop.FixedStep, not from this property, whereas in Unity
        /// setting fixedDeltaTime changes how often FixedUpdate runs.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }
}
