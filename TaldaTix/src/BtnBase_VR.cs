/*
 * Base for VR menu buttons. The constructor stores the environment, button and window, then calls
 * the subclass's Init, so Init can use these fields but runs before any derived constructor body.
 */
using UnityEngine;

public abstract class BtnBase_VR
{
    public ENV_VR envManager;
    public string btnName;
    public GameObject btnGO;
    public GameObject window;
    public abstract void Init();
    public abstract void MenuClose(GameObject go);
    public abstract void ButtonMethod(GameObject go);
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="btnName">按钮名字</param>
    /// <param name="btnGO">父物体</param>
    /// <param name="window">窗口</param>
    public BtnBase_VR(ENV_VR envManager,string btnName, GameObject btnGO, GameObject window)
    {
        this.envManager = envManager;
        this.btnName = btnName;
        this.btnGO = btnGO;
        this.window = window;
        Init();
    }


}
