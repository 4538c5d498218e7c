// Stand-in for Unity's scene MainScene_PICO: the headset start's root objects (see MainScene.cs), the
// EventSystem that passes the gaze to the UI, and the alert window.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static partial class Scenes
    {
        public static void MainScene_PICO()
        {
            var start = new GameObject("SDKStart");
            start.AddComponent<Tool>();
            start.AddComponent<SDKPICOStart>();
            start.AddComponent<SceneSelect>();
            new GameObject("BGMusicManager").AddComponent<BGMusicManager>();
            GameObject.Find("Environment_MainPICO/EventSystem").AddComponent<EventSystem>();
            GameObject.Find("Canvas/WindowAlert").AddComponent<AlertUI>();
        }
    }
}
