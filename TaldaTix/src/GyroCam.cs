/*
 * Drives the camera from the device gyroscope. Start moves the camera under a new Gyro Control
 * object in the AR scene, whose rotation is fixed per platform. Update then copies the gyro
 * attitude, turned 180 degrees about Z, into the camera's local rotation. Layer 10 is excluded
 * from this camera's culling mask.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GyroCam : MonoBehaviour {
    bool gyroEnabled;
    Gyroscope gyro;
    GameObject GyroControl;
    Quaternion rot;
    float minRot=0.06f;
	// Use this for initialization
	void Start () {
        GyroControl = new GameObject("Gyro Control");
        SceneManager.MoveGameObjectToScene(GyroControl, SceneManager.GetSceneByName("AR"));
        GyroControl.transform.position = this.transform.position;
        this.transform.SetParent(GyroControl.transform);
        gyroEnabled = EnableGyro();
        GetComponent<Camera>().cullingMask = ~(1 << 10);
    }

    bool EnableGyro()
    {
        if(SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer) GyroControl.transform.rotation = Quaternion.Euler(90, 90, 0);
            else if (Application.platform == RuntimePlatform.Android) GyroControl.transform.rotation = Quaternion.Euler(90, 180, 0);
            rot = new Quaternion(0, 0, 1, 0);
            return true;
        }
        return false;
    }
    void Update()
    {
        if(gyroEnabled)
        {
            // The attitude is applied only while some axis turns at 0.06 rad/s or more, so a still
            // device keeps its last view. Without a gyroscope the camera never moves.
            if (Mathf.Abs(gyro.rotationRate.x) >= minRot||Mathf.Abs(gyro.rotationRate.y) >= minRot|| Mathf.Abs(gyro.rotationRate.z) >= minRot)
            {
                this.transform.localRotation = gyro.attitude * rot;
            }
        }
    }
}
