// Stand-in for Unity's scenes: the VR showroom scene (loaded beside Loading from its scene bundle). Made here: what
// the code reaches by child index, so that the scene can be entered: the colour swatches after the back button
// (named as the colour groups of the car's colour bundle).
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        public static void VR()
        {
            Transform colors = GameObject.Find("MainCanvas/ModifyCanvas/ModifyColor").transform;
            colors.Find("back");
            colors.Find("silver");
            colors.Find("red");
            VRShowroom();
            VRDealers();
        }
    }
}
