/*
 * Spins obj about its local Z axis by speed degrees every frame.
 */
using UnityEngine;

public class CircleAround : MonoBehaviour
{
    public Transform obj;
    public float speed = 1f;

    void Update()
    {
        obj.localEulerAngles += new Vector3(0, 0, speed);
    }
}
