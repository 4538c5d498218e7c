// Stand-in for Unity's legacy Animation: nothing moves here, so playing a state is logged; its
// clips are blank.
namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        public bool Play(string animation, PlayMode mode)
        {
            Debug.Log("Animation " + name + " plays " + animation);
            return true;
        }
    }
}
