// Stand-in for the Unity engine (headless, no drawing): calling script methods by name (lifecycle, SendMessage, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    internal static class Messages
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static Dictionary<(Type, string), MethodInfo> noArgs = new Dictionary<(Type, string), MethodInfo>();

        // Methods of that name with 0 or 1 parameter, any access, the script's own class first, then its bases.
        static MethodInfo[] Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Methods))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            }
            found = list.ToArray();
            cache[key] = found;
            return found;
        }

        // With a value: a 1-parameter method that takes it, else a method without parameters, else any 1-parameter one.
        // Without: a method without parameters first.
        internal static MethodInfo Pick(Type type, string name, object value)
        {
            MethodInfo none = null, one = null, fits = null;
            foreach (MethodInfo m in Find(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                if (one == null) one = m;
                if (fits == null && value != null && ps[0].ParameterType.IsInstanceOfType(value)) fits = m;
            }
            if (value != null) return fits ?? none ?? one;
            return none ?? one;
        }

        // Calls the method; an exception in script code is logged (as Unity does) and the caller goes on.
        internal static object Invoke(MethodInfo m, object target, object value)
        {
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object arg = value;
                if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt);
                args = new[] { arg };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Lifecycle call (Awake, Start, Update, ...): the method without parameters, if the script has one.
        internal static object Call(MonoBehaviour b, string name)
        {
            (Type, string) key = (b.GetType(), name);
            MethodInfo method;
            if (!noArgs.TryGetValue(key, out method))
            {
                foreach (MethodInfo m in Find(b.GetType(), name))
                    if (method == null && m.GetParameters().Length == 0) method = m;
                noArgs[key] = method;
            }
            return method == null ? null : Invoke(method, b, null);
        }

        // One script receives a message; an IEnumerator result is started as a coroutine on it.
        internal static bool Receive(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Pick(b.GetType(), name, value);
            if (m == null) return false;
            IEnumerator routine = Invoke(m, b, value) as IEnumerator;
            if (routine != null) Coroutines.Start(b, routine, null);
            return true;
        }

        // Every script on an active object (disabled scripts too, as in Unity).
        static bool Deliver(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && !b.destroyed && Receive(b, name, value)) received = true;
            }
            return received;
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (!Deliver(go, name, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(GameObject go, string name, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in go.Subtree())
                if (Deliver(g, name, null)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + name + " has no receiver!");
        }
    }
}
