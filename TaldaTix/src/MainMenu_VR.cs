/*
 * After Init, binds each child of the main menu to the shared Circle hover flow and forwards
 * clicks to the handler registered under the child's name in ENV_VR.BtnsDic.
 */
using UnityEngine;

/// <summary>
/// VR主界面脚本
/// 准备切换视角
/// </summary>
public class MainMenu_VR : MonoBehaviour
{
    /// <summary>
    /// VR管理脚本
    /// </summary>
    private ENV_VR envManager;

    /// <summary>
    /// 注册
    /// </summary>
    public void Init()
    {
        envManager = ENV_VR.Instance();
        for (int i = 0; i < transform.childCount; i++)
        {
            EventTriggerListener_VR.Get(transform.GetChild(i).gameObject).onEnter = OnEnterMethod;
        }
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
        // Last is saved before Current is overwritten; a child name missing from BtnsDic makes the
        // indexer throw.
        envManager.LastButton = envManager.CurrentButton;
        envManager.CurrentButton = go;
        envManager.BtnsDic[go.name].ButtonMethod(go);
    }
}
