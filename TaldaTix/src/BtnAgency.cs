using UnityEngine;

/// <summary>
/// 经销商按钮: opens the dealer page (its DealerUI), which checks the agency permission itself
/// and, on closing, resets this button and brings back the back button.
/// </summary>
public class BtnAgency : BtnBase
{
    public BtnAgency(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    public override void ButtonMethod(GameObject go)
    {
        window.GetComponent<DealerUI>().OpenPage();
        // The page stays shut without the permission; the back button is hidden only over it.
        if (window.activeSelf)
        {
            uiManager.backapp.SetActive(false);
        }
    }

    public override void MenuClose(GameObject go)
    {
        if (window.activeSelf)
        {
            window.GetComponent<DealerUI>().ClosePage();
        }
    }
}
