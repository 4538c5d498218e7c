using UnityEngine;

/// <summary>
/// 价格按钮: unfolds the price list (window) with the button's UIElasticityEffect, which
/// CarBase_AR.InitPrice leaves folded.
/// </summary>
public class BtnPrice : BtnBase
{
    public BtnPrice(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    public override void ButtonMethod(GameObject go)
    {
        uiManager.SecondDegreeMenuOpenOrClose(true);
    }

    public override void MenuClose(GameObject go)
    {
        uiManager.SecondDegreeMenuOpenOrClose(false);
    }
}
