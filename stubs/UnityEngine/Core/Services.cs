// Stand-in for UnityEngine: Input, Application, PlayerPrefs, Resources, ScriptableObject and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Only button 0 can report pressed, and only while HostLoop.Touch is set. Unity also
        /// reports the right and middle buttons, but here they always give false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && HostLoop.Touch; }
        public static bool GetKeyDown(KeyCode key) { return HostLoop.keysDown.Contains(key); }
        // The phone held flat: gravity along -z, the tilt along x.
        public static Vector3 acceleration
        {
            get
            {
                float x = Mathf.Clamp(HostLoop.Tilt, -1f, 1f);
                return new Vector3(HostLoop.Tilt, 0f, -Mathf.Sqrt(1f - x * x));
            }
        }
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return HostLoop.DataFolder; } }
        /// <summary>
        /// This always gives false here, while Unity gives true when the player runs inside the
        /// editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return HostLoop.Reachability; } }
        public static void Quit() { HostLoop.Quit(); }
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(HostLoop.DataFolder, "playerprefs.json"); } }

        static Store S
        {
            get
            {
                if (store != null) return store;
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Unload() { store = null; }

        /// <summary>
        /// Each SetInt or SetFloat rewrites the whole file at once through Save. Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return S.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return S.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(S)); }

        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter() },
        };

        internal static void Register(string path, Func<GameObject> build) { builders[path] = build; loaded.Remove(path); }
        internal static void ResetAll() { builders.Clear(); loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (builders.TryGetValue(path, out Func<GameObject> build))
            {
                if (!loaded.TryGetValue(path, out Object asset) || asset == null)
                    loaded[path] = asset = HostLoop.AsAsset(build);
                GameObject go = (GameObject)asset;
                if (type.IsInstanceOfType(go)) return go;
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            string key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            string baseName = Path.Combine(HostLoop.ResourcesFolder, path);
            string name = Path.GetFileName(path);
            Object result = null;
            if (File.Exists(baseName + ".json"))
            {
                string text = File.ReadAllText(baseName + ".json");
                if (!type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                {
                    result = (Object)JsonSerializer.Deserialize(text, type, json);
                    HostLoop.CallMessage(result, "Awake");
                    HostLoop.CallMessage(result, "OnEnable");
                }
            }
            // Only registered builders and .json files under HostLoop.ResourcesFolder can load
            // here. Any other path or asset, such as a texture or audio file, gives null, where
            // Unity would load those asset kinds.
            if (result == null) return null;
            result.objName = name;
            loaded[key] = result;
            return result;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            HostLoop.CallMessage(so, "Awake");
            HostLoop.CallMessage(so, "OnEnable");
            return so;
        }
    }

    public static class Debug
    {
        static void Write(string prefix, object message) { HostLoop.Output.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>
        /// This does nothing here; in Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
