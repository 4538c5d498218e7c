/*
 * Shows the seat UI for one view and turns seat-button clicks into seat changes. Start indexes
 * every child except the last by lower-cased name and binds each Button under its "BtnSeatParent"
 * to the shared Circle hover flow. A click passes the button's name to the current car's
 * ChangeSeat coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切换座椅脚本
/// 准备切换座椅
/// 准备切换视角
/// </summary>
public class ChangeSeat_VR : MonoBehaviour
{
    public Dictionary<string, Transform> uiParents;

    void Start()
    {
        uiParents = new Dictionary<string, Transform>();
        for (int i = 0; i < this.transform.childCount - 1; i++)
        {
            uiParents[this.transform.GetChild(i).name.ToLower()] = this.transform.GetChild(i);
            Register(this.transform.GetChild(i).Find("BtnSeatParent"));
        }
    }

    /// <summary>
    /// 注册Btn
    /// </summary>
    void Register(Transform seatParent)
    {
        Button[] btn = seatParent.GetComponentsInChildren<Button>();
        for (int i = 0; i < btn.Length; i++)
        {
            EventTriggerListener_VR.Get(btn[i].gameObject).onEnter = OnEnterMethod;
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    void ButtonMethod(GameObject go)
    {
        ChangeSeatByName(go.name);
    }

    public void ChangeSeatUI(string target)
    {
        foreach (KeyValuePair<string, Transform> item in uiParents)
        {
            // Keys are lower case, so target must be too: "front" shows a child named "Front" and
            // hides the rest, while "Front" hides every child.
            item.Value.gameObject.SetActive(item.Key.Equals(target));
        }
    }

    /// <summary>
    /// 根据名字切换座椅
    /// </summary>
    public void ChangeSeatByName(string seatName)
    {
        Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(seatName));
    }
}
