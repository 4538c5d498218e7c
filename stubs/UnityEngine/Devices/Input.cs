// Stand-in for Unity's Input: no finger touches this screen and no key is pressed; the gyroscope
// rests and the location service has no fix, so their readings are zero.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 rotationRate { get; set; }
    }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
    }

    public class LocationService
    {
        public LocationInfo lastData { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Gyroscope gyro { get; } = new Gyroscope();
        public static LocationService location { get; } = new LocationService();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }
}
