using UnityEngine;

/// <summary>
/// 收起/恢复按钮 beside the main menu (no window): folds the whole menu away, closing what is
/// open, and unfolds it again on the next click.
/// </summary>
public class BtnRecover : BtnBase
{
    private bool isMenuOpen;

    public BtnRecover(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    {
        isMenuOpen = true;
    }

    public override void ButtonMethod(GameObject go)
    {
        if (isMenuOpen)
        {
            uiManager.RecoverUI();
        }
        isMenuOpen = !isMenuOpen;
        uiManager.FirstDegreeMenuOpenOrClose(isMenuOpen);
    }

    public override void MenuClose(GameObject go)
    { }
}
