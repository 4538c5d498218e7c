using UnityEngine;

/// <summary>
/// 轮毂按钮: the hub list; each option's RemouldItemButton changes the wheels.
/// </summary>
public class BtnSecondHub : BtnModifyBase
{
    public BtnSecondHub(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }
}
