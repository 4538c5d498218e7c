/*
 * Each frame places this object at a fixed offset in the target's local space, so it moves, turns
 * and scales with TargetMesh.
 */
using UnityEngine;

public class UIfollowMesh : MonoBehaviour {
    public Transform TargetMesh;
    public float offsetX;
    public float offsetY;
    public float offsetZ;

    // Update is called once per frame
    void Update () {
        FollowMethod();
    }
    public void FollowMethod()
    {
        transform.position = TargetMesh.TransformPoint(offsetX, offsetY, offsetZ);
    }
}
