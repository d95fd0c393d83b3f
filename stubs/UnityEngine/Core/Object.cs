// Stand-in for UnityEngine: Object, the base of every engine object (null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.objName : objName; }
            set { if (this is Component c && c.go != null) c.go.objName = value; else objName = value; }
        }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return CoreCloner.Clone(original, null, false, false, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CoreCloner.Clone(original, null, false, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) HostLoop.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go) || go.isAsset) return;
            if (go.tr.parentT != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneData = HostLoop.ddolScene;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type, false, true);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T), includeInactive, false);
            T[] r = new T[all.Length];
            Array.Copy(all, r, all.Length);
            return r;
        }

        static Object[] FindObjectsOfType(Type type, bool includeInactive, bool first)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in HostLoop.objects)
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.comps)
                    if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
                if (first && r.Count > 0) break;
            }
            return r.ToArray();
        }
    }

    // Deep copy used by Instantiate: clones a hierarchy with its components and remaps references into the copy.
    internal static class CoreCloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> stopTypes = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform),
            typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.objName = original.objName + "(Clone)";
                HostLoop.CallMessage(copy, "Awake");
                HostLoop.CallMessage(copy, "OnEnable");
                return copy;
            }
            GameObject root = CloneTree(srcGo, map);
            var pairs = new List<KeyValuePair<object, object>>(map);
            foreach (var kv in pairs)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            foreach (var kv in pairs)
                if (kv.Key is Behaviour sb) ((Behaviour)kv.Value).enabledFlag = sb.enabledFlag;
            root.objName = srcGo.objName + "(Clone)";
            Transform t = root.tr, st = srcGo.tr;
            if (parent != null)
            {
                t.LinkParent(parent);
                if (worldSpace) { t.rotation = st.rotation; t.position = st.position; }
            }
            else if (st.parentT != null && !hasPose) { t.lr = st.rotation; t.localPosition = st.position; }
            if (hasPose) { t.rotation = rot; t.position = pos; }
            HostLoop.Activated(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.objName, src.tr is RectTransform);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            Transform st = src.tr, t = go.tr;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform sr)
            {
                RectTransform r = (RectTransform)t;
                r.aMin = sr.aMin; r.aMax = sr.aMax; r.piv = sr.piv; r.size = sr.size; r.aPos = sr.aPos;
            }
            map[st] = t;
            foreach (Component c in src.comps)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AttachRaw(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.tr.parentT = t;
                t.children.Add(cg.tr);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> list = new List<FieldInfo>();
            // Every instance field down to the engine base types is copied unless it is
            // NonSerialized or a delegate, so private fields without SerializeField and readonly
            // fields are copied too; Unity's Instantiate copies only serialized fields and leaves
            // the rest at what the constructor and field initializers give.
            for (Type t = type; t != null && !stopTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                Type ft = f.FieldType;
                // Collections and classes Unity would not serialize keep the value the constructor gave them.
                if (v != null && !ft.IsValueType && !Copyable(v.GetType())) continue;
                f.SetValue(dst, Map(v, map));
            }
        }

        static bool Copyable(Type t)
        {
            return t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || DeepClass(t);
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool DeepClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            Type t = v.GetType();
            if (t.IsValueType)
            {
                if (!StructHasRefs(t)) return v;
                foreach (FieldInfo f in Fields(t)) f.SetValue(v, Map(f.GetValue(v), map));
                return v;
            }
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Object) return v;
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                map[v] = na;
                Type et = t.GetElementType();
                if (!et.IsValueType || StructHasRefs(et))
                    for (int i = 0; i < na.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (IsList(t))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(Map(e, map));
                return nl;
            }
            if (DeepClass(t))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                // Recording the copy before its fields are filled means two fields that point at
                // one serializable object share one copy in the clone; Unity's serializer instead
                // gives each field its own copy of such a plain class.
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        static readonly Dictionary<Type, bool> structRefs = new Dictionary<Type, bool>();
        static bool StructHasRefs(Type t)
        {
            if (structRefs.TryGetValue(t, out bool r)) return r;
            r = false;
            if (!t.IsPrimitive && !t.IsEnum && !(t.Namespace ?? "").StartsWith("System"))
                foreach (FieldInfo f in Fields(t))
                    if (!f.FieldType.IsValueType || StructHasRefs(f.FieldType)) r = true;
            return structRefs[t] = r;
        }
    }
}
