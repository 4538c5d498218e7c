using UnityEngine;

/// <summary>
/// 热点按钮: shows the car's outside hot points (part 0) while selected. window is the car's
/// CarCanvas, set by ModelComponent once the car is loaded.
/// </summary>
public class BtnHotPoint : BtnBase
{
    public BtnHotPoint(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    public override void ButtonMethod(GameObject go)
    {
        Single<ARHotPointManager>.Instance.SetHotPointActive(0, true);
    }

    public override void MenuClose(GameObject go)
    {
        Single<ARHotPointManager>.Instance.SetHotPointActive(0, false);
    }
}
