// Stand-in for the Unity engine (headless, no drawing): GameObject — components, active state (Unity 4 rules), tags, layers, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform tr;
        string objectTag = "Untagged";
        internal bool activeSelfFlag = true;
        internal bool isAsset;      // a prefab (Engine.MakePrefab): no Awake/Update, not found by Find
        internal int order;         // creation order

        /// <summary>
        /// This stub accepts any int as a layer. Unity allows only layers 0 to 31 and reports an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return objectTag; }
            // This stub accepts any string as a tag. Unity throws when the tag is not defined in
            // the project's tag list.
            set { objectTag = value; }
        }

        // ---- active state: an object runs when it and all its parents are active ----
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentRaw)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        // Unity 4: reads activeInHierarchy, writes activeSelf.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            Engine.ChangeActive(this, () => activeSelfFlag = value);
        }

        public void SetActiveRecursively(bool state)
        {
            Engine.ChangeActive(this, () =>
            {
                foreach (GameObject g in Subtree()) g.activeSelfFlag = state;
            });
        }

        // this object and all its descendants, parents before children
        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(list);
            return list;
        }

        void AddSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in tr.children) child.go.AddSubtree(list);
        }

        // ---- components ----
        public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, true); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponentInternal(Type type, bool wake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c, wake);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject g in Subtree())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        internal static T[] Cast<T>(Component[] list)
        {
            T[] result = new T[list.Length];
            for (int i = 0; i < list.Length; i++) result[i] = (T)(object)list[i];
            return result;
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        // ---- messages ----
        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, options); }

        public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, options); }

        // ---- finding (active scene objects only) ----
        public static GameObject Find(string name)
        {
            // Only whole names are compared, so a hierarchy path such as a parent and child joined
            // by a slash never matches. Unity's Find also accepts such paths.
            foreach (GameObject g in Engine.scene)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just gives null here, unlike Unity, which throws for a tag that is
            // not defined.
            foreach (GameObject g in Engine.scene)
                if (g.objectTag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }
}
