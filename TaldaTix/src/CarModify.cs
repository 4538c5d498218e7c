/*
 * Drives the window and wheel-hub option buttons of the car modify panel. Init must run before any
 * click: it finds the three button groups, takes the first child of the window and left hub groups
 * as the selected option, and binds every child of the groups to the shared Circle hover flow. A
 * click updates the selection markers and hides the option icons, then forwards the option name
 * and sibling index to the current car's CarModifyComponent. The two hub groups mirror each other,
 * and both are updated on every hub click.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 改装物件
/// </summary>
public class CarModify : MonoBehaviour
{
    private Transform btnWindow;
    public Transform BtnWindow
    {
        get { return btnWindow; }
    }
    private Transform btnHub_l;
    public Transform BtnHub_l
    {
        get { return btnHub_l; }
    }
    private Transform btnHub_r;
    public Transform BtnHub_r
    {
        get { return btnHub_r; }
    }

    private string windowName;
    private string hubName;

    private CarModifyComponent component;
    /// <summary>
    /// Maps each button group to a node under ENV_VR's CarTexModify, with both hub groups mapped to
    /// the same "Hub" node; registration in Init walks the keys.
    /// </summary>
    private Dictionary<Transform, Transform> dicModify = new Dictionary<Transform, Transform>();
    public void Init()
    {
        btnWindow = transform.Find("ModifyWindow");
        btnHub_l = transform.Find("ModifyHub_l");
        btnHub_r = transform.Find("ModifyHub_r");

        windowName = btnWindow.GetChild(0).name;
        hubName = btnHub_l.GetChild(0).name;
        dicModify[btnWindow] = ENV_VR.Instance().CarTexModify.Find("Window");
        dicModify[btnHub_l] = ENV_VR.Instance().CarTexModify.Find("Hub");
        dicModify[btnHub_r] = ENV_VR.Instance().CarTexModify.Find("Hub");

        component = MyCarManager_VR.Instance().CurrentCar.GetComponent<CarModifyComponent>();
        foreach (var item in dicModify)
        {
            for (int i = 0; i < item.Key.childCount; i++)
            {
                EventTriggerListener_VR.Get(item.Key.GetChild(i).gameObject).onEnter = OnEnterMethod;
            }
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    public void ButtonMethod(GameObject go)
    {
        // The component is called for every child, including the "hub_bg" and "window_bg" toggles,
        // with the clicked name and its index among its siblings.
        if (go.transform.parent == btnHub_r || go.transform.parent == btnHub_l)
        {
            ClickHub(go);
            component.ModifyHub(go.name, go.transform.GetSiblingIndex());
        }
        else if (go.transform.parent == btnWindow)
        {
            ClickWindow(go);
            component.ModifyWindow(go.name, go.transform.GetSiblingIndex());
        }
    }
    /// <summary>
    /// 点击轮毂
    /// </summary>
    /// <param name="go">Go.</param>
    public void ClickHub(GameObject go)
    {
        if (go.name.Equals("hub_bg"))
        {
            // The left group's first child decides the new state for both groups, so the right
            // group follows it even if the two were out of step.
            bool isShown = btnHub_l.GetChild(0).gameObject.activeInHierarchy;
            btnHub_l.GetChild(0).gameObject.SetActive(!isShown);
            btnHub_l.GetChild(1).gameObject.SetActive(!isShown);
            btnHub_r.GetChild(0).gameObject.SetActive(!isShown);
            btnHub_r.GetChild(1).gameObject.SetActive(!isShown);
        }
        else
        {
            // Options are found by name in both groups, so the left and right groups need children
            // with matching names; otherwise Find returns null and GetChild throws. Child 0 of an
            // option is shown only on the selected one.
            btnHub_l.Find(hubName).GetChild(0).gameObject.SetActive(false);
            btnHub_r.Find(hubName).GetChild(0).gameObject.SetActive(false);

            hubName = go.name;
            btnHub_l.Find(hubName).GetChild(0).gameObject.SetActive(true);
            btnHub_r.Find(hubName).GetChild(0).gameObject.SetActive(true);

            go.transform.parent.GetChild(0).gameObject.SetActive(false);
            go.transform.parent.GetChild(1).gameObject.SetActive(false);

            HideIcon("hub");
        }
    }

    /// <summary>
    /// 点击车窗
    /// </summary>
    /// <param name="go">Go.</param>
    public void ClickWindow(GameObject go)
    {
        if (go.name.Equals("window_bg"))
        {
            bool isShown = btnWindow.GetChild(0).gameObject.activeInHierarchy;
            btnWindow.GetChild(0).gameObject.SetActive(!isShown);
            btnWindow.GetChild(1).gameObject.SetActive(!isShown);
        }
        else
        {
            btnWindow.Find(windowName).GetChild(0).gameObject.SetActive(false);
            windowName = go.name;
            btnWindow.Find(windowName).GetChild(0).gameObject.SetActive(true);

            HideIcon("window");
        }
    }

    public void HideIcon(string type)
    {
        // Contains is used, so one string can name both, e.g. "window hub" hides the icons of all
        // three groups.
        if (type.Contains("window"))
        {
            btnWindow.transform.GetChild(0).gameObject.SetActive(false);
            btnWindow.transform.GetChild(1).gameObject.SetActive(false);
        }
        if (type.Contains("hub"))
        {
            btnHub_l.transform.GetChild(0).gameObject.SetActive(false);
            btnHub_l.transform.GetChild(1).gameObject.SetActive(false);
            btnHub_r.transform.GetChild(0).gameObject.SetActive(false);
            btnHub_r.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

}
