using UnityEngine;

/// <summary>
/// 改装按钮: unfolds the modify menu (window) with the button's UIElasticityEffect.
/// </summary>
public class BtnModify : BtnBase
{
    public BtnModify(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    /// <summary>
    /// MainMenu has made this button CurrentFirstButton before calling.
    /// </summary>
    public override void ButtonMethod(GameObject go)
    {
        uiManager.SecondDegreeMenuOpenOrClose(true);
    }

    public override void MenuClose(GameObject go)
    {
        uiManager.SecondDegreeMenuOpenOrClose(false);
    }
}
