using UnityEngine;

/// <summary>
/// 分享按钮: shows the share and face panels of the Share window (its FaceManager), logs the
/// share and asks the server for the WeChat QR code of this device's share.
/// </summary>
public class BtnShare : BtnBase
{
    public BtnShare(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    /// <summary>
    /// The window itself stays active, as ENV_AR.Init leaves it; FaceManager hides its panels on
    /// Start.
    /// </summary>
    public override void Init()
    { }

    public override void ButtonMethod(GameObject go)
    {
        window.GetComponent<FaceManager>().ShowOrNot(true);
        BackstageBaseOperation operation = NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>();
        // "share" is logged as use type 5.
        operation.SceneDownloadOrEnterOut("share");
        operation.ARSharePhoto(ShareCallBack);
    }

    public override void MenuClose(GameObject go)
    {
        window.GetComponent<FaceManager>().ShowOrNot(false);
    }

    /// <summary>
    /// Only ok is read from the reply. Without a code the hint shows and the panels close again;
    /// the cleared Select lets the next click open them.
    /// </summary>
    private void ShareCallBack(JsonToObj jto)
    {
        if (jto.IsJsonNull || jto.JsonToForm().ok != "1")
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["NoNetWork"].Content));
            window.GetComponent<FaceManager>().ShowOrNot(false);
            SetSelect(false);
        }
    }
}
