// Stand-in for the Cardboard SDK's CardboardHead: turns its object with the head pose each frame while tracking is on.
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
    public bool trackRotation = true;
    public bool trackPosition = true;

    void Update()
    {
        if (trackRotation)
        {
            transform.localRotation = Cardboard.SDK.HeadRotation;
        }
        if (trackPosition)
        {
            // A phone reports no head position, so the head stays at the origin of its parent.
            transform.localPosition = Vector3.zero;
        }
    }
}
