using UnityEngine;

/// <summary>
/// 评价按钮: shows the score panel (BillUI); the car's BillboardEngine shows the reviews while it
/// is open.
/// </summary>
public class BtnEvaluate : BtnBase
{
    public BtnEvaluate(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    {
        window.SetActive(false);
    }

    public override void ButtonMethod(GameObject go)
    {
        window.SetActive(true);
    }

    public override void MenuClose(GameObject go)
    {
        window.SetActive(false);
    }
}
