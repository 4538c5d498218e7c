// Stand-in for Unity's Screen: a phone screen whose size is a setting (UNITY_SCREEN_WIDTH and
// UNITY_SCREEN_HEIGHT, portrait, default 1080x1920); width and height swap in landscape. Auto-rotation
// keeps the current orientation while it is allowed, else takes the first allowed one.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        static readonly int shortSide = Setting("UNITY_SCREEN_WIDTH", 1080);
        static readonly int longSide = Setting("UNITY_SCREEN_HEIGHT", 1920);
        static ScreenOrientation current = ScreenOrientation.Portrait;
        static bool autoRotation;

        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static int width { get { return Landscape ? longSide : shortSide; } }
        public static int height { get { return Landscape ? shortSide : longSide; } }

        public static ScreenOrientation orientation
        {
            get
            {
                if (autoRotation && !Allowed(current))
                {
                    foreach (ScreenOrientation o in new[] { ScreenOrientation.Portrait, ScreenOrientation.PortraitUpsideDown,
                        ScreenOrientation.LandscapeLeft, ScreenOrientation.LandscapeRight })
                        if (Allowed(o)) { current = o; break; }
                }
                return current;
            }
            set
            {
                autoRotation = value == ScreenOrientation.AutoRotation;
                if (!autoRotation) current = value;
            }
        }

        static bool Landscape
        {
            get { ScreenOrientation o = orientation; return o == ScreenOrientation.LandscapeLeft || o == ScreenOrientation.LandscapeRight; }
        }

        static bool Allowed(ScreenOrientation o)
        {
            switch (o)
            {
                case ScreenOrientation.Portrait: return autorotateToPortrait;
                case ScreenOrientation.PortraitUpsideDown: return autorotateToPortraitUpsideDown;
                case ScreenOrientation.LandscapeLeft: return autorotateToLandscapeLeft;
                default: return autorotateToLandscapeRight;
            }
        }

        static int Setting(string name, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : fallback;
        }
    }
}
