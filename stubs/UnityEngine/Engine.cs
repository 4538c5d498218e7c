// The stand-in's own driver (not Unity API): the object registry and the frame loop that the player and the tests
// run, in Unity's order, with the messages called through reflection as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances game time by this fixed step, so deltaTime is always FrameStep
        /// times timeScale. Unity measures each frame's real duration, so deltaTime varies there
        /// from frame to frame.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        const int WireDepthLimit = 4;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static int wireDepth, suspended;
        static string dataPath, persistentDataPath;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
        }

        // Builders of the scenes' root objects by scene name, run when SceneManager loads that scene.
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();

        // Builds a loaded prefab's parts (prefabs are not written either), on the asset before its first copy.
        public static Action<GameObject> PrefabBuilder;

        // Names of root objects that no scene holds (the code makes them itself): GameObject.Find does not create them.
        public static Func<string, bool> NotInScenes = name => false;

        // The data folder (Application.dataPath; Resources/ is read under it).
        public static string DataPath
        {
            get { return dataPath ?? (dataPath = FromEnvironment("UNITY_DATA_PATH", "Data")); }
            set { dataPath = value; }
        }

        // The network as the app sees it (Application.internetReachability); null: as the machine's interfaces tell.
        public static NetworkReachability? Reachability;

        public static string PersistentDataPath
        {
            get { return persistentDataPath ?? (persistentDataPath = Directory.CreateDirectory(FromEnvironment("UNITY_PERSISTENT_DATA_PATH", "PersistentData")).FullName); }
            set { persistentDataPath = value; PlayerPrefs.Forget(); }
        }

        static string FromEnvironment(string variable, string folder)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), folder);
            return Path.GetFullPath(path);
        }

        // Root objects of every loaded scene (DontDestroyOnLoad ones included), in creation order.
        public static GameObject[] Roots
        {
            get { return objects.Where(go => !go.destroyed && !go.isAsset && go.transform.parent == null).ToArray(); }
        }

        // The existing object at a path "Root/child/..." (inactive ones too), or null; nothing is created.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in Roots.Where(go => go.name == parts[0]))
            {
                Transform t = root.transform.FindExisting(parts, 1);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // Runs one frame in Unity's order.
        public static void Frame()
        {
            WWW.WaitInFlight(FrameStep);
            Time.deltaTime = FrameStep * Time.timeScale;
            SceneManager.ApplyPending();
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.destroyed || !mb.awoken || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                IEnumerator routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, "Start");
            }
            // FixedUpdate runs exactly once per frame here, after the Start calls. Unity runs it
            // on its own fixed timestep, so it can run zero or several times in one frame. No
            // physics step, collision or trigger messages, rendering or OnGUI calls happen
            // anywhere in this loop.
            CallAll("FixedUpdate");
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            RunCoroutines(true);
            foreach (var timed in timedDestroys.ToArray())
                if (timed.Value <= Time.time)
                {
                    timedDestroys.Remove(timed);
                    destroyQueue.Add(timed.Key);
                }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            Time.elapsed += Time.deltaTime;
            Time.frameCount++;
        }

        // Runs frames for the given seconds of game time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Destroys every object and clears the engine's state; SceneBuilders and the data paths are kept.
        public static void Reset()
        {
            foreach (GameObject root in Roots) DestroyNow(root);
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            SceneManager.loaded.Clear();
            SceneManager.pending.Clear();
            SceneManager.ActiveSceneName = "";
            PlayerPrefs.Forget();
            Time.elapsed = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = FrameStep;
        }

        // The hierarchy under root (every root when null): names, active flags, components and their texts.
        public static string Dump(GameObject root)
        {
            var sb = new StringBuilder();
            if (root != null) Dump(root.transform, 0, sb);
            else foreach (GameObject go in Roots) Dump(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            if (!go.activeSelf) sb.Append(" (inactive)");
            var parts = new List<string>();
            foreach (Component c in go.components.Skip(1))
            {
                string part = c.GetType().Name;
                if (c is Behaviour b && !b.enabled) part += "(disabled)";
                PropertyInfo text = c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.Name == "text" && p.PropertyType == typeof(string) && p.CanRead);
                if (text != null)
                    part += " \"" + text.GetValue(c, null) + "\"";
                parts.Add(part);
            }
            if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append("]");
            sb.AppendLine();
            foreach (Transform child in t.children) Dump(child, depth + 1, sb);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return objects.Where(go => !go.destroyed && !go.transform.root.gameObject.isAsset).ToArray();
        }

        // A loaded asset (a prefab): outside every scene, its scripts never run; its copies are scene objects.
        internal static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            if (PrefabBuilder != null) PrefabBuilder(go);
            return go;
        }

        // A component was added: the serializer's defaults, then Awake/OnEnable when its object is active.
        internal static void Added(Component c, bool wire = true)
        {
            // Unity's AddComponent leaves unset GameObject and Component fields null and creates
            // no objects for them. Here, components from outside the engine's assembly are wired.
            // A component that the wiring itself adds is wired too, down to WireDepthLimit nested
            // levels. Deeper than that, components keep their null fields.
            if (wire && c.GetType().Assembly != typeof(Engine).Assembly && wireDepth < WireDepthLimit)
            {
                wireDepth++;
                try { Wire(c); }
                finally { wireDepth--; }
            }
            if (c is MonoBehaviour mb)
            {
                scripts.Add(mb);
                Sync(mb, c.gameObject.activeInHierarchy);
            }
        }

        // Null serialized fields as the scene would have set them: a blank child named after the field holding
        // the component (or being the GameObject), empty arrays and lists, empty strings. Fields hidden from the
        // inspector could not be set in a scene and stay as they are.
        static void Wire(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.IsDefined(typeof(HideInInspector), false)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject))
                        f.SetValue(c, c.transform.FindOrCreate(f.Name).gameObject);
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        f.SetValue(c, c.transform.FindOrCreate(f.Name).gameObject.GetOrAdd(ft));
                    else if (ft.IsArray)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(string))
                        f.SetValue(c, "");
                }
        }

        // Brings the scripts under go in line with their active state: Awake, OnEnable, OnDisable.
        internal static void Sync(GameObject go)
        {
            if (suspended > 0 || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Sync(mb, active);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.owner != null) Sync(mb, mb.owner.activeInHierarchy);
        }

        static void Sync(MonoBehaviour mb, bool active)
        {
            if (suspended > 0 || mb.destroyed) return;
            if (active)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.destroyed || !mb.owner.activeInHierarchy) return;
                if (mb.enabled && !mb.onEnabled)
                {
                    mb.onEnabled = true;
                    Call(mb, "OnEnable");
                }
                else if (!mb.enabled && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
            }
            else
            {
                StopCoroutines(mb, c => true);
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        // Builds a copy without running scripts; the copy's Awake/OnEnable run when it is complete.
        internal static T Suspended<T>(Func<T> build)
        {
            suspended++;
            try { return build(); }
            finally { suspended--; }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go.transform, all);
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.onEnabled)
                        {
                            mb.onEnabled = false;
                            Call(mb, "OnDisable");
                        }
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Detach();
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) Collect(child, all);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                scripts.Remove(mb);
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract
                        && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            return methods[key] = list.ToArray();
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, name);
        }

        // SendMessage and Invoke: the method of that name taking no argument or one.
        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo[] found = Methods(mb.GetType(), name);
            MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (m == null) return false;
            Invoke(mb, m, value);
            return true;
        }

        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(mb, m, value) as IEnumerator;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(mb, routine, name);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            c.waitUntil = null;
            c.endOfFrame = false;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds wait)
                {
                    float until = Time.time + wait.seconds;
                    c.waitUntil = () => Time.time >= until;
                }
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine other) c.waitUntil = () => other.done;
                else if (y is AsyncOperation op) c.waitUntil = () => op.isDone;
                else if (y is CustomYieldInstruction custom) c.waitUntil = () => !custom.keepWaiting;
                else if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (!endOfFrame && c.steppedFrame == Time.frameCount) continue;
                if (c.waitUntil != null)
                {
                    bool ready;
                    try { ready = c.waitUntil(); }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                        Finish(c);
                        continue;
                    }
                    if (!ready) continue;
                }
                Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)mb && which(c)) Finish(c);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = name, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(e => e.owner == (object)mb && (name == null || e.method == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Any(e => e.owner == (object)mb && (name == null || e.method == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || e.at > Time.time) continue;
                if (e.rate > 0) e.at += e.rate;
                else invokes.Remove(e);
                if (!Message(e.owner, e.method, null))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }
    }
}
