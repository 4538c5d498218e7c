/*
 * Singleton environment for the scene rooted at Environment_MainPICO. Init finds its objects by
 * name and path under that root and under Canvas, hides the alert window, initialises the select
 * canvas and passes the head transform to the view-mode button.
 */
using UnityEngine;

public class ENV_PICOSDK:ENVBase
{
    private static ENV_PICOSDK instance;

    public Transform Environment;
    public Transform Canvas2D;
    public Transform ModeCanvas;
    public Transform CardboardMain;
    public Transform BG;
    public Transform SkyBox;
    public Transform MainCanvas;
    public Transform SelectCanvas;
    public Transform WindowAlert;
    public Transform RecenterCanvas;
    public Transform LoginCanvas;

    private ENV_PICOSDK()
    {
        this.ManagerName = ENVName.ENV_PICOSDK;
    }

    public static ENV_PICOSDK Instance()
    {
        if (instance == null)
        {
            instance = new ENV_PICOSDK();
        }
        return instance;
    }

    public override void Init()
    {
        // GameObject.Find returns null if no active object has the name, and then .transform
        // throws. The order matters because later lookups search under objects found earlier.
        Environment = GameObject.Find("Environment_MainPICO").transform;
        EventSystem = Environment.Find("EventSystem").gameObject;
        Canvas2D = Environment.Find("Canvas2D");
        ModeCanvas = Canvas2D.Find("ModeCanvas");
        BG = Canvas2D.Find("BG");
        SkyBox = Environment.Find("SkyBox");
        CardboardMain = Environment.Find("CardboardMain");
        MainCamera = CardboardMain.Find("Head/MainCamera").transform;
        MainCanvas = GameObject.Find("Canvas").transform;
        SelectCanvas = MainCanvas.Find("SelectCanvas");
        RecenterCanvas = MainCanvas.Find("RecenterCanvas");
        WindowAlert = MainCanvas.Find("WindowAlert");
        LoginCanvas = MainCanvas.Find("LoginCanvas");
        WindowAlert.gameObject.SetActive(false);
        SelectCanvas.GetComponent<SelectCanvas_PICO>().Init();
        InitSwitchMode();
    }

    public void InitSwitchMode()
    {
        // ModeCanvas and Head are found again by path instead of read from the fields. Canvas2D
        // and CardboardMain must already be set by Init.
        Canvas2D.Find("ModeCanvas").GetComponent<BtnWatchMode>().Head = CardboardMain.Find("Head");
    }

    public override void Clear()
    {
        // Only drops the cached singleton; the found Transforms stay on this object, and the next
        // Instance() call builds a fresh object that needs Init again.
        instance = null;
    }
}
