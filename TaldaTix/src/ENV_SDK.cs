/*
 * Lazily created singleton for the main environment. Init finds the camera, event system and 2D
 * canvases by name, hides the alert window and booking canvas, and initialises the login page and
 * selection canvas. Clear only drops the static instance, so the next Instance call builds a fresh
 * object that needs Init again.
 */
using UnityEngine;

public class ENV_SDK : ENVBase
{
    private static ENV_SDK instance;

    public Transform Environment;
    public Transform Canvas2D;

    public Transform LoginCanvas;
    public Transform BookDriveCanvas;
    public Transform SelectCanvas;
    public Transform BtnBack;//返回
    public Transform WindowAlert;//提示窗口

    //登陆界面
    public MelvirixLoginPage MelvirixLoginPage;

    private ENV_SDK()
    {
        ManagerName = ENVName.ENV_SDK;
    }

    public static ENV_SDK Instance()
    {
        if (instance == null)
        {
            instance = new ENV_SDK();
        }
        return instance;
    }

    public override void Init()
    {
        // The scene holding Environment_Main must be loaded first. Any renamed child makes Find
        // return null, and the lines that use it then throw.
        Environment = GameObject.Find("Environment_Main").transform;
        MainCamera = Environment.Find("MainCamera");
        EventSystem = Environment.Find("EventSystem").gameObject;  

        Canvas2D = Environment.Find("Canvas2D");
        SelectCanvas = Canvas2D.Find("SelectCanvas");
        BtnBack = SelectCanvas.Find("BtnBack");
        WindowAlert = Canvas2D.Find("WindowAlert");

        LoginCanvas = Canvas2D.Find("LoginCanvas");
        BookDriveCanvas = Canvas2D.Find("BookDriveCanvas");

        WindowAlert.gameObject.SetActive(false);
        BookDriveCanvas.gameObject.SetActive(false);

        MelvirixLoginPage = LoginCanvas.GetComponent<MelvirixLoginPage>();
        MelvirixLoginPage.Init();

        SelectCanvas.GetComponent<SelectCanvas>().Init();

        // Adds to the button's click delegate, so running Init twice attaches ClickBack twice.
        EventTriggerListener.Get(BtnBack.gameObject).onClick += ClickBack;
    }

    /// <summary>
    /// The back button click runs this empty handler.
    /// </summary>
    private void ClickBack(GameObject go)
    {
    }

    public override void Clear()
    {
        instance = null;
    }
}
