using UnityEngine;

/// <summary>
/// 陀螺仪：while enabled, Head turns with the phone (the drive movie outside VR mode, Carkey).
/// Unlike GyroCam it keeps Head under its rig and only sets the local rotation.
/// </summary>
public class gyroscope : MonoBehaviour
{
    void OnEnable()
    {
        Input.gyro.enabled = true;
    }

    void Update()
    {
        // The phone's right-handed attitude turned into Unity's left-handed space, with the
        // screen facing up taken as looking at the horizon.
        Quaternion attitude = Input.gyro.attitude;
        transform.localRotation = Quaternion.Euler(90f, 0f, 0f) * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w);
    }
}
