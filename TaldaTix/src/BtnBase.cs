using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the AR menu. MainMenu selects it and calls ButtonMethod, and calls MenuClose when
/// another button of its level is chosen or the same one is clicked again.
/// </summary>
public abstract class BtnBase
{
    public ENV_AR uiManager;
    public string btnName;
    public GameObject btnGO;
    public GameObject window;
    public abstract void Init();
    public abstract void MenuClose(GameObject go);
    public abstract void ButtonMethod(GameObject go);
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="btnName">按钮名字</param>
    /// <param name="btnGO">按钮物体</param>
    /// <param name="window">窗口</param>
    public BtnBase(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
    {
        this.uiManager = uiManager;
        this.btnName = btnName;
        this.btnGO = btnGO;
        this.window = window;
        // As in BtnBase_VR, overrides run before the derived constructor body.
        Init();
    }

    /// <summary>
    /// Selected buttons show their Select child and full-white text and icon; the others are
    /// half transparent, as the forms reset them on closing.
    /// </summary>
    public void SetSelect(bool isSelect)
    {
        Color color = new Color(1, 1, 1, isSelect ? 1f : 0.5f);
        btnGO.transform.Find("Select").gameObject.SetActive(isSelect);
        btnGO.transform.Find("Text").GetComponent<Text>().color = color;
        btnGO.transform.Find("Icon").GetComponent<Image>().color = color;
    }
}
