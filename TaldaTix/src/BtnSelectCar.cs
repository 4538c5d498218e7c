using UnityEngine;

/// <summary>
/// 选车按钮: shows the car list (window, with ChangeCar) refreshed from the car table.
/// </summary>
public class BtnSelectCar : BtnBase
{
    public BtnSelectCar(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    {
        window.SetActive(false);
    }

    public override void ButtonMethod(GameObject go)
    {
        uiManager.InitSelectCar();
        window.SetActive(true);
    }

    public override void MenuClose(GameObject go)
    {
        window.SetActive(false);
    }
}
