// Stand-in for Unity's Time: the engine's frame loop advances it by a fixed step each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameStep;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }
}
