// Stand-in for the Unity engine (headless, no drawing): Engine — the control the host uses to play Unity's part (frames, scenes, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> LoadLevelHandler;   // builds scene objects for NAME; the old scene is cleared first
        public static Action QuitHandler;                // Application.Quit
        public static Action<string> LogHandler = Console.WriteLine;   // Debug.Log/LogError/LogWarning, print

        internal static readonly List<GameObject> scene = new List<GameObject>();   // live scene objects, creation order
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static string pendingLevel;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static bool deferring;
        static List<MonoBehaviour> deferred;
        static int lastOrder;

        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        // Destroys everything (no OnDestroy) and clears time, input, coroutines, invokes and the Resources registry.
        public static void Reset()
        {
            foreach (GameObject g in scene) Forget(g);
            foreach (GameObject p in prefabs)
                foreach (GameObject g in p.Subtree()) Forget(g);
            scene.Clear();
            prefabs.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            pendingOps.Clear();
            deferring = false;
            deferred = null;
            Coroutines.running.Clear();
            Invokes.Clear();
            Physics.ClearTriggers();
            Input.Clear();
            Resources.Clear();
            Time.Reset();
            Application.loadedLevelName = "";
            Screen.width = 854;
            Screen.height = 480;
        }

        static void Forget(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        // Clears the scene, then the handler builds the new one with Awake held back; Awake (and OnEnable)
        // then run on the new active objects in creation order.
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            foreach (GameObject g in scene.ToArray())
                if (!g.destroyed && g.transform.parentRaw == null) DestroyNow(g);
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
            Application.loadedLevelName = name;
            deferring = true;
            deferred = new List<MonoBehaviour>();
            try
            {
                if (LoadLevelHandler != null) LoadLevelHandler(name);
            }
            finally
            {
                deferring = false;
            }
            List<MonoBehaviour> list = deferred.OrderBy(b => b.go.order).ThenBy(b => b.go.components.IndexOf(b)).ToList();
            deferred = null;
            foreach (MonoBehaviour b in list) Wake(b);
        }

        // One frame; dt is unscaled seconds.
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !Runs(b)) continue;
                b.started = true;
                IEnumerator routine = Messages.Call(b, "Start") as IEnumerator;
                if (routine != null) Coroutines.Start(b, routine, null);
            }
            Physics.DetectTriggers();
            // This frame loop never sends FixedUpdate. Unity calls FixedUpdate on its fixed time
            // step before Update. Only trigger detection runs here ahead of Update.
            Each("Update");
            Coroutines.Run();
            Invokes.Run();
            Each("LateUpdate");
            // OnGUI runs once per frame here and gets no GUI events. Unity calls OnGUI several
            // times a frame, once for each GUI event such as layout, repaint and input.
            Each("OnGUI");
            EndOfFrame();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && !b.go.isAsset && b.go.activeInHierarchy;
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Messages.Call(b, method);
        }

        static void EndOfFrame()
        {
            ProcessDestroys();
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                AsyncOperation[] ops = pendingOps.ToArray();
                pendingOps.Clear();
                LoadLevel(name);
                foreach (AsyncOperation op in ops)
                {
                    op.isDone = true;
                    op.progress = 1f;
                }
            }
            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed);
        }

        // SendMessage (DontRequireReceiver) to every live active object, e.g. OnApplicationPause(true), OnApplicationQuit.
        public static void SendToAll(string method, object arg)
        {
            foreach (GameObject g in scene.ToArray())
                if (!g.destroyed && g.activeInHierarchy) Messages.Send(g, method, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Takes go and its children out of the scene: an asset that Instantiate copies into the scene.
        // Components added to it (or objects parented under it) afterwards stay assets too.
        public static void MakePrefab(GameObject go)
        {
            if (go.transform.parentRaw != null) go.transform.SetParentRaw(null);
            MakeAsset(go);
            if (!prefabs.Contains(go)) prefabs.Add(go);
        }

        internal static void MakeAsset(GameObject go)
        {
            HashSet<MonoBehaviour> owners = new HashSet<MonoBehaviour>();
            foreach (GameObject g in go.Subtree())
            {
                g.isAsset = true;
                scene.Remove(g);
                foreach (Component c in g.components)
                    if (c is MonoBehaviour) owners.Add((MonoBehaviour)c);
            }
            Coroutines.StopOwnedBy(owners);
        }

        // ---- bookkeeping used by the other engine classes ----
        internal static void Register(GameObject go)
        {
            go.order = ++lastOrder;
            scene.Add(go);
        }

        internal static void ComponentAdded(Component c, bool wake)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b == null || c.go.isAsset) return;
            behaviours.Add(b);
            if (wake) Wake(b);
        }

        // Awake then OnEnable, once, when the object is active (held back while a level loads).
        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || b.go.isAsset) return;
            if (deferring) { deferred.Add(b); return; }
            if (!b.go.activeInHierarchy) return;
            b.awoken = true;
            Messages.Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Messages.Call(b, "OnEnable");
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject g in root.Subtree())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Wake((MonoBehaviour)c);
        }

        // Runs change (which may activate or deactivate part of the tree under root), then wakes what became
        // active and stops the coroutines of what became inactive (as Unity does).
        internal static void ChangeActive(GameObject root, Action change)
        {
            if (root.isAsset) { change(); return; }
            List<GameObject> tree = root.Subtree();
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b == null || b.destroyed) continue;
                    if (now)
                    {
                        if (!b.awoken) Wake(b);
                        else if (b.enabled) Messages.Call(b, "OnEnable");
                    }
                    else
                    {
                        Coroutines.Stop(b, co => true);
                        if (b.awoken && b.enabled) Messages.Call(b, "OnDisable");
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLevel = name;
            if (op != null) pendingOps.Add(op);
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                foreach (KeyValuePair<Object, float> p in pendingDestroy)
                    if (p.Value <= Time.time) due.Add(p.Key);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => p.Value <= Time.time);
                foreach (Object o in due) DestroyNow(o);
            }
        }

        // Destroys an object now: a GameObject with its children (OnDisable, OnDestroy), or one component.
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component comp = o as Component;
            if ((object)g == null && (object)comp == null) { o.destroyed = true; return; }
            // This stub silently ignores an attempt to destroy a Transform. Unity refuses it too,
            // but logs an error telling the caller to destroy the GameObject instead.
            if (comp is Transform) return;

            List<GameObject> tree = (object)g != null ? g.Subtree() : null;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            if (tree != null)
            {
                foreach (GameObject x in tree)
                    foreach (Component c in x.components)
                        if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
            }
            else if (comp is MonoBehaviour) scripts.Add((MonoBehaviour)comp);

            foreach (MonoBehaviour b in scripts)
            {
                if (!b.awoken || b.destroyed) continue;
                if (b.enabled && b.go.activeInHierarchy) Messages.Call(b, "OnDisable");
                Messages.Call(b, "OnDestroy");
            }

            if (tree != null)
            {
                if (g.transform.parentRaw != null) g.transform.SetParentRaw(null);
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    scene.Remove(x);
                    foreach (Component c in x.components) c.destroyed = true;
                }
            }
            else
            {
                comp.go.components.Remove(comp);
                comp.destroyed = true;
            }
            Coroutines.StopOwnedBy(new HashSet<MonoBehaviour>(scripts));
        }
    }
}
