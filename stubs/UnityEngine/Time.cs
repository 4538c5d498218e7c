// Stand-in for Unity's Time: the engine's frame loop advances it by a fixed step each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double elapsed;

        public static float time { get { return (float)elapsed; } }
        public static float deltaTime { get; internal set; } = Engine.FrameStep;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
