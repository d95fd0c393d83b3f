// Stand-in for UnityEngine: GameObject, Component and Behaviour (components, activation, tags, messages).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal SceneData sceneData;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            objName = name;
            HostLoop.Created(this);
            tr = (Transform)AttachRaw(rect ? typeof(RectTransform) : typeof(Transform));
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken here and null turns into Untagged, whereas Unity rejects a tag that
        /// is not defined in its tag manager with an error.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        /// <summary>
        /// A plain string comparison here, whereas Unity logs an error when asked about a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (!was && now) HostLoop.Activated(this);
            else if (was && !now) HostLoop.Deactivated(this);
        }

        // ---- components ----
        internal Component AttachRaw(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            HostLoop.Attached(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            if (componentType == typeof(Transform)) return tr;
            if (componentType == typeof(RectTransform)) return tr is RectTransform ? tr : ReplaceTransform();
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = AttachRaw(componentType);
            HostLoop.Added(c);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            Transform old = tr;
            RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.go = this;
            comps[comps.IndexOf(old)] = rt;
            tr = rt;
            rt.lr = old.lr; rt.ls = old.ls;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            rt.localPosition = old.lp;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            Collect(tr, type, includeInactive, r, true);
            return r.Count > 0 ? r[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> r = new List<Component>();
            Collect(tr, type, includeInactive, r, false);
            return r.ToArray();
        }

        static bool Collect(Transform t, Type type, bool includeInactive, List<Component> r, bool first)
        {
            if (!includeInactive && !t.go.activeInHierarchy) return false;
            foreach (Component c in t.go.comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) { r.Add(c); if (first) return true; }
            foreach (Transform ch in t.children)
                if (Collect(ch, type, includeInactive, r, first)) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = tr; t != null; t = t.parentT)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        static T[] Cast<T>(Component[] cs)
        {
            T[] r = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
            return r;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, false); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, false); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Send(methodName, parameter, true, options, true); }

        void Send(string name, object value, bool hasValue, SendMessageOptions options, bool down)
        {
            int n = Deliver(this, name, value, hasValue, down);
            if (n == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static int Deliver(GameObject go, string name, object value, bool hasValue, bool down)
        {
            if (go.destroyed || !go.activeInHierarchy) return 0;
            int n = 0;
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed && HostLoop.CallMessage(c, name, value, hasValue)) n++;
            if (down)
                foreach (Transform ch in go.tr.children.ToArray()) n += Deliver(ch.go, name, value, hasValue, true);
            return n;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tr; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, started, enabledState;
        internal CoreMessages.Info info;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                HostLoop.EnabledChanged(this);
            }
        }
        internal CoreMessages.Info Msg { get { return info ?? (info = CoreMessages.Get(GetType())); } }
        public bool isActiveAndEnabled { get { return enabledFlag && go != null && !go.isAsset && go.activeInHierarchy; } }
    }
}
