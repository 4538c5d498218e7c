/*
 * Binds this button so that a click through the shared Circle hover flow runs the current car's
 * OutCar coroutine via Tool.Instance().StartCustomCoroutine rather than on this component.
 */
using UnityEngine;


/// <summary>
/// 退出车辆界面中按钮
/// 准备切换视角
/// </summary>
public class BtnOutCar_VR : MonoBehaviour
{

    void Start()
    {
        EventTriggerListener_VR.Get(this.gameObject).onEnter = OnEnterMethod;
    }

    public void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    public void ButtonMethod(GameObject go)
    {
        Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().OutCar());
    }
}
