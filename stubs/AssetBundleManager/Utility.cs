// Stand-in for Utility of Unity's AssetBundle sample: the name of the platform folder that the bundles are served under.
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        public static string GetPlatformName()
        {
            // The app ships for phones only: the iPhone and the Mac editor read the iOS bundles, every other
            // player (this desktop player included) reads the Android ones.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.OSXEditor:
                    return "iOS";
                default:
                    return "Android";
            }
        }
    }
}
