using UnityEngine;
using UnityEngine.UI;

public class CaptureCanvas : MonoBehaviour {

    void OnEnable()
    {
        // The reference resolution follows the current screen, so the scaler sees a 1:1 ratio. It
        // is reapplied on every enable.
        GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
