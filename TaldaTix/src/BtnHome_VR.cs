/*
 * Leaves the car view: logs an out-of-car event with "0" to the backstage behaviour log, then
 * switches back to the scene recorded as lastSceneName.
 */
using UnityEngine;

public class BtnHome_VR : BtnBase_VR {
    public BtnHome_VR(ENV_VR envManager, string btnName, GameObject btnGO, GameObject window)
        : base(envManager, btnName, btnGO, window)
    { }
    public override void Init()
    { }
    public override void MenuClose(GameObject go)
    { }
    public override void ButtonMethod(GameObject obj)
    {
        MyCarManager_VR.Instance().CurrentCar.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().OutCar("0");
        MySceneManager.Instance().ChangeScene(MySceneManager.Instance().lastSceneName, true);

    }

}
