/*
 * Rotates the current car while the gaze rests on the left or right child. Entering calls
 * HideIcon("windowhub") and then RotateCarByTime with 1 for right and -1 otherwise; leaving calls
 * it with 0 and scales the button back to 1 over 0.3 s.
 */
using UnityEngine;

public class BtnRotCar : MonoBehaviour {

    GameObject btnLeft, btnRight;
    private void Start()
    {
        btnLeft = transform.Find("left").gameObject;
        btnRight = transform.Find("right").gameObject;

        // These handlers are added with +=, so they run alongside any others already on the
        // listener.
        EventTriggerListener_VR.Get(btnLeft).onEnter += RotateBtnEnter;
        EventTriggerListener_VR.Get(btnLeft).onExit += RotateBtnExit;
        EventTriggerListener_VR.Get(btnRight).onEnter += RotateBtnEnter;
        EventTriggerListener_VR.Get(btnRight).onExit += RotateBtnExit;
    }

    void RotateBtnEnter(GameObject go)
    {
        ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().HideIcon("windowhub"); //车窗还原
        MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(go.name.Equals("right")? 1:-1);
        Circle.instance.temp = go;
    }

    void RotateBtnExit(GameObject go)
    {
        MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(0);
        Circle.instance.temp = go;
        iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(1, 1, 1), "islocal", true, "time", .3f, "easetype", iTween.EaseType.linear));
    }
}
