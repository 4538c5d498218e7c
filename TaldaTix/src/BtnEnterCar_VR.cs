/*
 * Moves the user into or out of the current car by starting the seat component's InCar or OutCar
 * coroutine, depending on GlobalControl.InCar.
 */
using UnityEngine;

public class BtnEnterCar_VR : BtnBase_VR
{

    public BtnEnterCar_VR(ENV_VR envManager, string btnName, GameObject btnGO, GameObject window)
        : base(envManager, btnName, btnGO, window)
    { }
    public override void Init()
    { }
    public override void MenuClose(GameObject go)
    { }
    public override void ButtonMethod(GameObject obj)
    {
        if (!GlobalControl.InCar)
        {
            // The coroutine runs through Tool because this class is not a MonoBehaviour.
            Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().InCar());
        }
        else
        {
            Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().OutCar());
        }
    }
}
