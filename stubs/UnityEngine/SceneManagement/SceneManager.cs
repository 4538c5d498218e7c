// Stand-in for Unity's SceneManagement: scenes are not written, so a scene is its name and its root objects;
// a load takes effect on the next frame (Engine.Frame), where the player's builder for that scene runs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName; } }

        public bool isLoaded { get { return sceneName != null && SceneManager.loaded.Contains(sceneName); } }

        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return Engine.Roots.Where(go => go.sceneName == n).ToArray();
        }
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<string> loaded = new List<string>();
        internal static string ActiveSceneName = "";
        internal static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

        public static Scene GetActiveScene() { return new Scene(ActiveSceneName); }

        public static Scene GetSceneByName(string name) { return new Scene(loaded.Contains(name) ? name : null); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            int frame = Time.frameCount;
            return new AsyncOperation { doneWhen = () => Time.frameCount > frame && loaded.Contains(sceneName) };
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!loaded.Contains(sceneName)) return null;
            // Unity finishes an unload over later frames; here the roots are destroyed and the
            // name is dropped at once.
            foreach (GameObject root in new Scene(sceneName).GetRootGameObjects()) Object.Destroy(root);
            loaded.Remove(sceneName);
            if (ActiveSceneName == sceneName) ActiveSceneName = loaded.FirstOrDefault() ?? "";
            return new AsyncOperation();
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // Unity throws for a scene that is not loaded or for an object that is not a root;
            // here such a call does nothing.
            if (scene.isLoaded && go.transform.parent == null) go.sceneName = scene.name;
        }

        // Called by Engine.Frame: applies the loads asked for since the last frame.
        internal static void ApplyPending()
        {
            var loads = pending.ToList();
            pending.Clear();
            foreach (var load in loads)
            {
                if (load.Value == LoadSceneMode.Single)
                {
                    foreach (GameObject root in Engine.Roots.Where(go => go.sceneName != DontDestroyScene))
                        Engine.DestroyNow(root);
                    loaded.Clear();
                }
                // Loading an already loaded scene again additively gives Unity a second copy; here
                // the name stays single and the new roots share it.
                loaded.Remove(load.Key);
                loaded.Add(load.Key);
                string previous = ActiveSceneName;
                ActiveSceneName = load.Key;
                System.Action build;
                if (Engine.SceneBuilders.TryGetValue(load.Key, out build)) build();
                ActiveSceneName = load.Value == LoadSceneMode.Single ? load.Key : previous;
            }
        }
    }
}
