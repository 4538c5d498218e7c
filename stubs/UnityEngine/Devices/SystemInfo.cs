// Stand-in for Unity's SystemInfo: what this machine is and has (a gyroscope, as Input.gyro).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        public static bool supportsGyroscope { get { return true; } }
    }
}
