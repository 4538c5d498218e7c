using UnityEngine;

/// <summary>
/// 车色按钮: the paint list; LogOfButton on the window changes the colour.
/// </summary>
public class BtnSecondColor : BtnModifyBase
{
    public BtnSecondColor(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    /// <summary>
    /// Also raises the name label of the chosen colour for a moment.
    /// </summary>
    public override void ButtonMethod(GameObject go)
    {
        base.ButtonMethod(go);
        window.GetComponent<LogOfButton>().ShowDefaultItemName();
    }
}
