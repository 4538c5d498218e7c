// Stand-in for Unity's scenes: the Loading scene, shown while a mode's bundles load; its LoadingCanvas (the phone's
// under ENV_2D, the headset's under ENV_Carboard) shows the current load source's progress with a car driving along
// a line, a percent and dots. The canvas parts that the code reaches by child index are made here.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        public static void Loading()
        {
            LoadingCanvas loading = new GameObject("Loading").AddComponent<LoadingCanvas>();
            LoadingCanvasParts(loading.ENV_2D.Find("Canvas2D/LoadingCanvas"));
            LoadingCanvasParts(loading.ENV_Carboard.Find("Canvas/LoadingCanvas"));
        }

        static void LoadingCanvasParts(Transform canvas)
        {
            Child(canvas.Find("CarLoad"), "WheelFront");
            Child(canvas.Find("CarLoad"), "WheelBack");
            Child(canvas.Find("Line"), "Fill");
            Child(canvas.Find("CityLine"), "Fill");
            Child(canvas.Find("TextLoading"), "Points");
        }

        static void Child(Transform parent, string name)
        {
            new GameObject(name).transform.SetParent(parent, false);
        }
    }
}
