// Stand-in for UnityEngine.SceneManagement: Scene, SceneManager and LoadSceneMode; scenes are built by registered host code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) { this.d = d; }

        public string name { get { return d?.name; } }
        public int buildIndex { get { return d?.buildIndex ?? -1; } }
        public int handle { get { return d?.handle ?? 0; } }
        public GameObject[] GetRootGameObjects()
        {
            SceneData sd = d;
            return HostLoop.objects.FindAll(g => !g.destroyed && g.tr.parentT == null && g.sceneData == sd).ToArray();
        }

        public override bool Equals(object o) { return o is Scene s && s.d == d; }
        public override int GetHashCode() { return handle; }
    }

    /// <summary>
    /// Only loading by build index or name, the active scene and the sceneLoaded event are offered;
    /// Unity's SceneManager also has SetActiveScene, LoadSceneAsync by name, UnloadSceneAsync and
    /// the sceneUnloaded and activeSceneChanged events, which this stub lacks.
    /// </summary>
    public static class SceneManager
    {
        sealed class Registered { public int index; public string name; public Action build; }
        sealed class Load { public Registered scene; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly List<Registered> registered = new List<Registered>();
        static readonly List<Load> loads = new List<Load>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData active, building;
        static int nextHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { ResetAll(); }

        internal static SceneData CreationScene { get { return building ?? active; } }

        internal static void ResetAll()
        {
            registered.Clear(); loads.Clear(); scenes.Clear();
            sceneLoaded = null; building = null;
            HostLoop.ddolScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, handle = ++nextHandle };
            active = new SceneData { name = "Untitled", buildIndex = -1, handle = ++nextHandle };
            scenes.Add(active);
        }

        internal static void Register(int buildIndex, string name, Action build)
        {
            registered.RemoveAll(r => r.index == buildIndex || r.name == name);
            registered.Add(new Registered { index = buildIndex, name = name, build = build });
        }

        public static Scene GetActiveScene() { return new Scene(active); }

        public static void LoadScene(int sceneBuildIndex) { Queue(registered.Find(r => r.index == sceneBuildIndex), sceneBuildIndex.ToString(), LoadSceneMode.Single, null); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Lookup(sceneName), sceneName, mode, null); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(registered.Find(r => r.index == sceneBuildIndex), sceneBuildIndex.ToString(), mode, new AsyncOperation());
        }

        static Registered Lookup(string name)
        {
            // Unity also accepts the scene's path; the name is its last part.
            string n = name.Replace('\\', '/');
            n = n.Substring(n.LastIndexOf('/') + 1);
            if (n.EndsWith(".unity")) n = n.Substring(0, n.Length - 6);
            return registered.Find(r => r.name == n);
        }

        static AsyncOperation Queue(Registered r, string what, LoadSceneMode mode, AsyncOperation op)
        {
            if (r == null)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            loads.Add(new Load { scene = r, mode = mode, op = op });
            return op;
        }

        // Runs at the start of a frame: builds the queued scenes in order.
        internal static void ProcessLoads()
        {
            // A load asked for while these scenes build waits for the next frame, as in Unity.
            int queued = loads.Count;
            while (queued-- > 0)
            {
                Load l = loads[0];
                loads.RemoveAt(0);
                if (l.mode == LoadSceneMode.Single)
                    foreach (SceneData s in scenes.ToArray()) Unload(s);
                SceneData sd = new SceneData { name = l.scene.name, buildIndex = l.scene.index, handle = ++nextHandle };
                scenes.Add(sd);
                if (l.mode == LoadSceneMode.Single) { active = sd; }
                HostLoop.Deferred(() =>
                {
                    building = sd;
                    try { l.scene.build?.Invoke(); }
                    finally { building = null; }
                });
                l.op?.Complete();
                if (sceneLoaded != null)
                    foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                        try { h(new Scene(sd), l.mode); } catch (Exception e) { HostLoop.Report(e); }
            }
        }

        static void Unload(SceneData s)
        {
            foreach (GameObject go in new Scene(s).GetRootGameObjects()) HostLoop.DestroyNow(go);
            scenes.Remove(s);
        }
    }
}

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public int handle;
    }

    public static partial class HostLoop
    {
        internal static SceneData ddolScene;
    }
}
