// Stand-in for Unity's SystemInfo: what this machine is (its name as the device's id) and has (a gyroscope, as Input.gyro).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }

        public static bool supportsGyroscope { get { return true; } }
    }
}
