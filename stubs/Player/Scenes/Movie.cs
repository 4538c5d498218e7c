// Stand-in for Unity's scenes: the movie scene (loaded beside Loading from its scene bundle). Made here: the
// sky box's VideoPlayerControl that plays the drive movie, the gaze ring, the gaze button back to the main scene,
// and the scene's EventSystem.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static partial class Scenes
    {
        public static void Movie()
        {
            GameObject.Find("Environment_Movie/SkyBox").AddComponent<VideoPlayerControl>();
            GameObject.Find("Environment_Movie/EventSystem").AddComponent<EventSystem>();
            GameObject.Find("Environment_Movie/CardboardMain/Head/MainCamera/CamCanvas/circle").AddComponent<Circle>();
            GameObject.Find("MainCanvas/BtnBack").AddComponent<Movieback>();
        }
    }
}
