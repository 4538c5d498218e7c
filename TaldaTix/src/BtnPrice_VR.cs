/*
 * Toggles the VR price window against the button row, swapping their scales and logging the new
 * window state to the backstage.
 */
using UnityEngine;

public class BtnPrice_VR : BtnBase_VR 
{
    public GameObject btnBack;
    /// <summary>
    /// 价格按钮
    /// </summary>
    public BtnPrice_VR(ENV_VR envManager, string btnName, GameObject btnGO, GameObject window)
        : base(envManager, btnName, btnGO, window)
    {

    }

    // Use this for initialization
    public override void Init()
    {
        btnBack = window.transform.Find("back").gameObject;
        EventTriggerListener_VR.Get(btnBack).onEnter = OnEnterMethod;


    }
    public override void MenuClose(GameObject go)
    {

    }

    public override void ButtonMethod(GameObject obj)
    {
        float _imgX = window.GetComponent<RectTransform>().localScale.x;
        // Flips the current x scale: 0 gives (int)1 % 2 = 1, and 1 gives 2 % 2 = 0. The row then
        // takes the old window scale, so the two swap.
        Tool.Instance().ChangeButtonScale(window.transform, (int)(_imgX + 1) % 2);
        Tool.Instance().ChangeButtonScale(btnGO.transform.parent, _imgX);

        // Logs "1" on opening and "0" on closing.
        MyCarManager_VR.Instance().CurrentCar.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().Price(((int)(_imgX + 1) % 2).ToString());

    }
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
}
