// Stand-in for the Unity engine (headless, no drawing): Resources — objects the host registers, else blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly List<string> order = new List<string>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        // ---- host ----

        // What Load(path) returns from now on. A GameObject becomes a prefab (Engine.MakePrefab);
        // an object without a name is named after the last part of the path.
        public static void Register(string path, Object obj)
        {
            if (string.IsNullOrEmpty(obj.name))
            {
                int slash = path.LastIndexOf('/');
                obj.name = slash < 0 ? path : path.Substring(slash + 1);
            }
            GameObject go = obj as GameObject;
            if ((object)go != null && !go.isAsset) Engine.MakePrefab(go);
            if (!registered.ContainsKey(path)) order.Add(path);
            registered[path] = obj;
        }

        internal static void Clear()
        {
            registered.Clear();
            order.Clear();
            placeholders.Clear();
        }

        // ---- scripts ----
        public static Object Load(string path) { return Load(path, null); }

        // The registered object (when it fits the type), else a blank placeholder named after the path:
        // a Texture2D for no type or Texture2D, an AudioClip, an empty prefab for GameObject.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object obj;
            if (registered.TryGetValue(path, out obj) && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(obj)))
                return obj;
            Type type = systemTypeInstance;
            if (type == null) type = typeof(Texture2D);
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out obj)) return obj;
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(path);
                Engine.MakePrefab(go);
                obj = go;
            }
            else
            {
                obj = (Object)Activator.CreateInstance(type);
                obj.name = path;
            }
            placeholders[key] = obj;
            return obj;
        }

        // Registered objects under path + "/" of that type, in the order they were registered.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string prefix = path.TrimEnd('/') + "/";
            foreach (string p in order)
            {
                Object obj = registered[p];
                if (p.StartsWith(prefix, StringComparison.Ordinal) && systemTypeInstance.IsInstanceOfType(obj))
                    list.Add(obj);
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
