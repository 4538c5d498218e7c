// Stand-in for Unity's Instantiate: a deep copy of an object's hierarchy and components. As Unity's serializer,
// it copies the serialized fields of scripts (references inside the copied hierarchy point at the copies) and
// leaves the rest at their initial values; the stand-in's own types have all their state copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();

        class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(new RefComparer());
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = Engine.Suspended(() =>
            {
                GameObject r = CloneTree(source, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                r.name = source.name + "(Clone)";
                return r;
            });
            Engine.Sync(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.position;
            dt.localRotation = st.rotation;
            dt.localScale = st.lossyScale;
            CopyFields(st, dt, map);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                Engine.Added(copy, false);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(dt, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return go;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsEngineType(t) && !Serialized(f)) continue;
                    object v = CopyValue(f.GetValue(src), map, 0);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in this stub, while Unity's serializer fills a null field of
            // a serializable class with a new instance.
            if (v == null || v is string || v is ValueType) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            if (v is Delegate || depth > 8) return Skip;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    if (e != Skip) copy.Add(e);
                }
                return copy;
            }
            // A serializable .NET collection such as Dictionary passes this test and is copied
            // field by field here, while Unity's serializer leaves dictionaries out.
            if (!IsEngineType(type) && !type.IsSerializable) return Skip;
            object clone = FormatterServices.GetUninitializedObject(type);
            // An object reached from two fields keeps one shared copy in this stub, while Unity's
            // serializer gives each field its own copy unless SerializeReference is used.
            map[v] = clone;
            // Every field of a nested object is copied in this stub, including private ones
            // without SerializeField, while Unity copies only the fields it serializes.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object e = CopyValue(f.GetValue(v), map, depth + 1);
                    if (e != Skip) f.SetValue(clone, e);
                }
            return clone;
        }
    }
}
