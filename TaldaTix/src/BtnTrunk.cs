/*
 * Toggles the current car's trunk on each click of btnTrunk once a gaze enter has wired the click.
 * isOpen starts false and is flipped only here, so the first click passes true.
 */
using UnityEngine;

public class BtnTrunk : MonoBehaviour {

    public GameObject btnTrunk;
    private bool isOpen = false;
    private void Start()
    {
        EventTriggerListener_VR.Get(btnTrunk).onEnter = OnEnterMethod;
    }
    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    public void ButtonMethod(GameObject obj)
    {
        isOpen = !isOpen;
        MyCarManager_VR.Instance().CurrentCar.GetComponent<CarTrunkComponent>().ControlTrunk(isOpen);
    }
}
