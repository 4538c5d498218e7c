// Stand-in for the Cardboard SDK's Cardboard: the VR-mode switch and the head pose, read from the phone's gyroscope and recentred on request.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    static Cardboard sdk;

    bool vrModeEnabled = true;
    Quaternion recenter = Quaternion.identity;

    public static Cardboard SDK
    {
        get
        {
            if (sdk == null)
            {
                sdk = FindObjectOfType<Cardboard>();
            }
            if (sdk == null)
            {
                sdk = new GameObject("Cardboard").AddComponent<Cardboard>();
            }
            return sdk;
        }
    }

    public bool VRModeEnabled
    {
        get { return vrModeEnabled; }
        set { vrModeEnabled = value; }
    }

    internal Quaternion HeadRotation
    {
        get { return recenter * Input.gyro.attitude; }
    }

    public void Recenter()
    {
        // The current facing becomes forward: later attitudes are turned back by its inverse (the conjugate).
        Quaternion attitude = Input.gyro.attitude;
        recenter = new Quaternion(-attitude.x, -attitude.y, -attitude.z, attitude.w);
    }
}
