/*
 * Drives the VR colour picker. Window children from index 1 on are swatches, and triggering one
 * moves the checkmark to it and recolours the current car. Any other trigger toggles the window
 * against the button row by scaling on x. Each enter handler installs ButtonMethod both as
 * Circle's callback and as the click handler.
 */
using UnityEngine;

/// <summary>
/// 颜色按钮类
/// </summary>
public class BtnColor_VR : BtnBase_VR
{
    public GameObject btnBack;
    Transform CurrentColor;
    /// <summary>
    /// 颜色按钮
    /// </summary>
    public BtnColor_VR(ENV_VR envManager, string btnName, GameObject btnGO, GameObject window)
        : base(envManager, btnName, btnGO, window)
    {
    }

    //初始化
    public override void Init()
    {
        btnBack = window.transform.Find("back").gameObject;
        EventTriggerListener_VR.Get(btnBack).onEnter = OnEnterMethod;

        // Child 0 never gets a checkmark; swatch 1 starts as the selection, matching CurrentColor
        // below.
        window.transform.GetChild(0).Find("Checkmark").gameObject.SetActive(false);
        for (int i = 1; i < window.transform.childCount; i++)
        {
            EventTriggerListener_VR.Get(window.transform.GetChild(i).gameObject).onEnter = OnColorEnterMethod;
            window.transform.GetChild(i).Find("Checkmark").gameObject.SetActive(i == 1);
        }
        CurrentColor = window.transform.GetChild(1);
    }
    public override void MenuClose(GameObject go)
    {
    }

    public override void ButtonMethod(GameObject obj)
    {
        // Only direct children of window other than back count as swatches; back and the menu
        // button fall through to the toggle.
        if (obj.transform.parent==window.transform && obj!=btnBack)
        {
            ClickColor(obj);
            MyCarManager_VR.Instance().CurrentCar.GetComponent<CarModifyComponent>().ChangeColor(obj.name);
        }
        else if (window.transform.localScale.x < 1)
        {
            // A window x scale below 1 means it is folded (0) or mid-animation, so it opens while
            // the button row folds to x 0 over 0.2 s.
            iTween.ScaleTo(window, new Vector3(1, 1, 1), 0.2f);
            iTween.ScaleTo(btnGO.transform.parent.gameObject, new Vector3(0, 1, 1), 0.2f);
        }
        else
        {
            iTween.ScaleTo(window, new Vector3(0, 1, 1), 0.2f);
            iTween.ScaleTo(btnGO.transform.parent.gameObject, new Vector3(1, 1, 1), 0.2f);
        }
    }
    public void ClickColor(GameObject go)
    {
        if(CurrentColor!=null)
        {
            CurrentColor.Find("Checkmark").gameObject.SetActive(false);
        }
        CurrentColor = go.transform;
        CurrentColor.Find("Checkmark").gameObject.SetActive(true);
        CurrentColor.Find("Name").gameObject.SetActive(true);
    }
    private void OnColorEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = OnColorExitMethod;
    }
    private void OnColorExitMethod(GameObject go)
    {
        // ClickColor shows the name label, and it is hidden again here when gaze leaves.
        go.transform.Find("Name").gameObject.SetActive(false);
        Circle.instance.OnExitMethod(go);
    }
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
}
