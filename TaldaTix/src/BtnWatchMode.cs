using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 观看模式切换：the ModeCanvas button switches between the Cardboard VR view, where Head follows
/// the headset, and the phone view, where ViewRotate turns Head by swipes.
/// </summary>
public class BtnWatchMode : MonoBehaviour
{
    public Transform Head;

    void Start()
    {
        GetComponentInChildren<Button>(true).onClick.AddListener(ChangeMode);
    }

    void ChangeMode()
    {
        bool isVR = !Cardboard.SDK.VRModeEnabled;
        Cardboard.SDK.VRModeEnabled = isVR;
        GlobalControl.vrMode = isVR;
        Head.GetComponent<ViewRotate>().RotateMode(isVR);
    }
}
