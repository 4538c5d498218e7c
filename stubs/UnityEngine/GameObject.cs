// Stand-in for Unity's GameObject: components, active state, tag, Find by name or path. Scenes are not written
// here, so Find creates a missing path as blank objects and GetComponent adds a missing component type. Every
// object's transform is a RectTransform, as UI objects need it and nothing tells them apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;
        internal bool isAsset;
        bool active = true;
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            sceneName = SceneManagement.SceneManager.ActiveSceneName;
            var t = new RectTransform();
            t.owner = this;
            components.Add(t);
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get { return objectTag; } set { objectTag = value; } }

        public bool CompareTag(string tag) { return objectTag == tag; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || transform.root.gameObject.isAsset) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && Find(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        Component Find(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface;
        }

        public T GetComponent<T>() { return (T)(object)GetOrAdd(typeof(T)); }

        // The scene would have held the component: a missing one of a type that can be added is added.
        internal Component GetOrAdd(Type type)
        {
            Component c = Find(type);
            if (c == null && CanAdd(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        // None under the object: the scene would have held one, so it is added to the object itself.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            return found != null ? found : (T)(object)GetOrAdd(typeof(T));
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Message(mb, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        // Finds an active object by name, or by path "a/b" ("/a/b" from a root); a missing path is created.
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            List<GameObject> starts = Engine.AllObjects()
                .Where(go => go.name == parts[0] && (!fromRoot || go.transform.parent == null))
                .OrderBy(go => go.transform.parent == null ? 0 : 1).ToList();
            foreach (GameObject start in starts.Where(go => go.activeInHierarchy))
            {
                Transform t = start.transform.FindExisting(parts, 1);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            foreach (GameObject start in starts)
                if (start.transform.FindExisting(parts, 1) != null) return null;
            if (starts.Count == 0 && Engine.NotInScenes(parts[0])) return null;
            // A path that exists only under inactive objects gives null, as in Unity. A missing
            // path is built under the first active match, or else under the first inactive match,
            // or else under a new root. If that start is inactive, the new object is still made
            // but null comes back.
            GameObject first = starts.FirstOrDefault(go => go.activeInHierarchy) ?? starts.FirstOrDefault() ?? new GameObject(parts[0]);
            Transform found = first.transform;
            for (int i = 1; i < parts.Length; i++) found = found.FindOrCreate(parts[i]);
            return found.gameObject.activeInHierarchy ? found.gameObject : null;
        }
    }
}
