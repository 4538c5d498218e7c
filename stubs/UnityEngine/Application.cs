// Stand-in for Unity's Application: the platform this player runs on, its data folders (settings of Engine,
// from the environment), the network as the machine sees it; opening a URL and quitting are logged.
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static class Application
    {
        static UserAuthorization authorized;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string dataPath { get { return Engine.DataPath; } }

        // Unity makes this folder before the game runs.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                if (Engine.Reachability.HasValue) return Engine.Reachability.Value;
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void Quit() { Debug.Log("Application.Quit"); }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            authorized |= mode;
            return new AsyncOperation();
        }

        public static bool HasUserAuthorization(UserAuthorization mode) { return (authorized & mode) == mode; }
    }
}
