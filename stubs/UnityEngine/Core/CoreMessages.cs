// Stand-in for UnityEngine's message dispatch: finds Awake, Update... by name through reflection, private ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class CoreMessages
    {
        internal sealed class Info
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
            public readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
        }

        static readonly Dictionary<Type, Info> infos = new Dictionary<Type, Info>();
        static readonly HashSet<Type> stop = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(GameObject) };

        internal static Info Get(Type type)
        {
            if (infos.TryGetValue(type, out Info i)) return i;
            i = new Info();
            infos[type] = i;
            i.Awake = Find(i, "Awake", 0); i.Start = Find(i, "Start", 0); i.Update = Find(i, "Update", 0);
            i.FixedUpdate = Find(i, "FixedUpdate", 0); i.LateUpdate = Find(i, "LateUpdate", 0);
            i.OnEnable = Find(i, "OnEnable", 0); i.OnDisable = Find(i, "OnDisable", 0); i.OnDestroy = Find(i, "OnDestroy", 0);
            return i;

            MethodInfo Find(Info info, string name, int argc)
            {
                foreach (MethodInfo m in Methods(type, info, name))
                    if (m.GetParameters().Length == argc) return m;
                return null;
            }
        }

        // Every method of that name with at most one parameter, the most derived class first.
        internal static MethodInfo[] Methods(Type type, Info info, string name)
        {
            if (info.byName.TryGetValue(name, out MethodInfo[] ms)) return ms;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && !stop.Contains(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return info.byName[name] = list.ToArray();
        }

        // The method to call for a message carrying `value` (a one-parameter method takes it, else one without).
        internal static MethodInfo Pick(Type type, Info info, string name, object value, bool hasValue, out bool withArg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(type, info, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                Type pt = ps[0].ParameterType;
                if (hasValue && (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))) { withArg = true; return m; }
            }
            withArg = false;
            return none;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { HostLoop.Report(e.InnerException ?? e); return null; }
        }
    }
}
