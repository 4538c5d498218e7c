using UnityEngine;

/// <summary>
/// 预约试驾按钮: opens the test-drive form (its TryDriveUI) when the test-drive permission is
/// granted. The form resets this button and brings back the back button when it closes.
/// </summary>
public class BtnBookDrive : BtnBase
{
    public BtnBookDrive(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    /// <summary>
    /// Only the value "1" grants the form, as for the agency permission in DealerUI. Otherwise the
    /// Coming hint shows and the button is reset once it has closed.
    /// </summary>
    public override void ButtonMethod(GameObject go)
    {
        if (GlobalControl.permission.testDrive != "1")
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content, () => SetSelect(false)));
            return;
        }
        window.SetActive(true);
        window.GetComponent<TryDriveUI>().OpenPage();
        uiManager.backapp.SetActive(false);
    }

    public override void MenuClose(GameObject go)
    {
        if (window.activeSelf)
        {
            window.GetComponent<TryDriveUI>().ClosePage();
            window.SetActive(false);
            uiManager.backapp.SetActive(true);
        }
    }
}
