// Stand-in for Unity's Object: name, destroyed objects compare equal to null, Destroy at the end of the frame,
// Instantiate as a deep copy, FindObjectOfType over the live objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

        // An asset's copy (Instantiate of what is no GameObject or Component).
        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Any object, even a child, moves its whole root hierarchy to the kept scene here.
            // Unity only accepts root GameObjects or components on them; for anything else it logs
            // a warning and does nothing.
            go.transform.root.gameObject.sceneName = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjects(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjects(typeof(T)).Cast<T>().ToArray(); }

        static Object[] FindObjects(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
