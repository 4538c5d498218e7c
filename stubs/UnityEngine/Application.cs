// Stand-in for Unity's Application: the platform this player runs on.
namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsEditor, OSXEditor, WindowsPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }
}
