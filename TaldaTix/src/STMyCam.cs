/*
 * Shows the live camera feed full-screen on a quad. An orthographic camera sized to half the
 * screen height makes one world unit equal one pixel, and the quad is scaled to the screen's pixel
 * size. Update reapplies both every frame and turns the quad 180 degrees about Z in
 * LandscapeRight.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class STMyCam : MonoBehaviour
{
    private WebCamTexture camTexture;
    private CanvasScaler CanScaler;
    Camera cam;
    public GameObject img;
    // Use this for initialization
    void Start()
    {
        cam = GetComponentInChildren<Camera>();
        cam.orthographicSize = Screen.height / 2f;
        img.transform.localEulerAngles = new Vector3(0, 0, 0);
        StartCoroutine(CallCamera());
        img.transform.localScale=new Vector3(Screen.width, Screen.height, 1);
    }
    private IEnumerator CallCamera()
    {
        // Waits for the user's answer. If access is denied or there is no device, the quad keeps
        // its existing material texture.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (camTexture != null) camTexture.Stop();

            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length > 0)
            {
                // Always uses the first device and asks for screen-sized frames, which the device
                // may not match exactly.
                string device_name = devices[0].name;
                camTexture = new WebCamTexture(device_name, Screen.width, Screen.height);
                img.GetComponent<MeshRenderer>().material.mainTexture = camTexture;
                camTexture.Play();
            }
        }
    }
    void OnDestroy()
    {
        if (camTexture != null) camTexture.Stop();
    }
    void Update()
    {
        img.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
        cam.orthographicSize = Screen.height / 2f;
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)  img.transform.localEulerAngles = new Vector3(0, 0, 0);
        else  if (Screen.orientation == ScreenOrientation.LandscapeRight) img.transform.localEulerAngles = new Vector3(0, 0, 180);
    }
}
