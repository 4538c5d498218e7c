// Stand-in for Unity's scenes: each scene is not written; its builder makes the root objects that hold the
// scripts the code reaches, and the rest of the hierarchy is found or created as the code asks for it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static partial class Scenes
    {
        public static void MainScene()
        {
            var start = new GameObject("SDKStart");
            start.AddComponent<Tool>();
            start.AddComponent<SDKStart>();
            start.AddComponent<SceneSelect>();
            new GameObject("BGMusicManager").AddComponent<BGMusicManager>();
            GameObject.Find("Environment_Main/EventSystem").AddComponent<EventSystem>();
            GameObject.Find("Environment_Main/Canvas2D/WindowAlert").AddComponent<AlertUI>();
        }
    }
}
