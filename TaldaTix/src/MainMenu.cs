using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AR主菜单脚本
/// First-level buttons are the children of this object, second-level ones the modify buttons
/// built by ModifyDataComponent. One button of each level is open at a time; clicking it again
/// closes it.
/// </summary>
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// False until the car's menus are built, and while the doors are driven back before a test.
    /// </summary>
    public static bool canClick;

    private ENV_AR uiManager;

    /// <summary>
    /// Modify buttons by name. A car change builds them again under the same names.
    /// </summary>
    private Dictionary<string, GameObject> modifyBtns = new Dictionary<string, GameObject>();

    /// <summary>
    /// 注册
    /// </summary>
    public void Init()
    {
        uiManager = ENV_AR.Instance();
        canClick = false;
        modifyBtns.Clear();
        // Buttons without an object yet (the modify buttons) are hooked up by ModifyDataComponent.
        foreach (BtnBase btn in uiManager.BtnsDic.Values)
        {
            if (btn.btnGO != null)
            {
                EventTriggerListener.Get(btn.btnGO).onClick = ClickMethod;
            }
        }
    }

    /// <summary>
    /// BtnsDic must hold go.name, as in MainMenu_VR.
    /// </summary>
    public void ClickMethod(GameObject go)
    {
        if (!canClick)
        {
            return;
        }
        uiManager.LastButton = uiManager.CurrentButton;
        uiManager.CurrentButton = go;
        BtnBase btn = uiManager.BtnsDic[go.name];
        if (btn is BtnModifyBase)
        {
            bool isOpen = IsToOpen(uiManager.CurrentSecondButton, go);
            CloseSecond();
            if (isOpen)
            {
                uiManager.CurrentSecondButton = go;
                btn.SetSelect(true);
                btn.ButtonMethod(go);
            }
        }
        else if (go.transform.parent == transform)
        {
            bool isOpen = IsToOpen(uiManager.CurrentFirstButton, go);
            CloseFirst();
            if (isOpen)
            {
                uiManager.CurrentFirstButton = go;
                btn.SetSelect(true);
                btn.ButtonMethod(go);
            }
        }
        else
        {
            // Buttons outside the menu (btnRecover) are not selected.
            btn.ButtonMethod(go);
        }
    }

    /// <summary>
    /// 恢复菜单: closes the open buttons of both levels.
    /// </summary>
    public void RecoverMenu()
    {
        CloseFirst();
        uiManager.CurrentButton = null;
        uiManager.LastButton = null;
    }

    public void SetModifyBtnObj(GameObject go)
    {
        modifyBtns[go.name] = go;
        uiManager.BtnsDic[go.name].btnGO = go;
    }

    /// <summary>
    /// The modify button whose name contains name, e.g. "Color" gives btnSecondColor.
    /// </summary>
    public GameObject GetModifyBtnByName(string name)
    {
        foreach (KeyValuePair<string, GameObject> item in modifyBtns)
        {
            if (item.Key.Contains(name))
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// A click opens unless it is on the open button. A form that closed itself has cleared the
    /// Select child, so its button opens again.
    /// </summary>
    private bool IsToOpen(GameObject current, GameObject go)
    {
        return current != go || !go.transform.Find("Select").gameObject.activeSelf;
    }

    private void CloseFirst()
    {
        CloseSecond();
        GameObject go = uiManager.CurrentFirstButton;
        if (go != null)
        {
            // MenuClose runs while the button is still the current one.
            uiManager.BtnsDic[go.name].SetSelect(false);
            uiManager.BtnsDic[go.name].MenuClose(go);
            uiManager.CurrentFirstButton = null;
        }
    }

    private void CloseSecond()
    {
        GameObject go = uiManager.CurrentSecondButton;
        if (go != null)
        {
            uiManager.BtnsDic[go.name].SetSelect(false);
            uiManager.BtnsDic[go.name].MenuClose(go);
            uiManager.CurrentSecondButton = null;
        }
    }
}
