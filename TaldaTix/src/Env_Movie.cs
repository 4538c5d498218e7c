/*
 * Singleton environment for the movie scene. Init finds the objects under Environment_Movie and
 * MainCanvas, then InitSwitchMode gives the head transform to the view-mode button. Clear only
 * drops the cached instance.
 */
using UnityEngine;

public class ENV_Movie : ENVBase
{
    private static ENV_Movie instance;

    public Transform Environment;

    public Transform SkyBox;

    public Transform Control;

    public Transform CardboardMain;

    public Transform Head;
    public Transform Circle;
    public Transform MainCanvas;
    public Transform RecenterCanvas;

    public Transform ModeCanvas;


    private ENV_Movie()
    {
        this.ManagerName = ENVName.ENV_Movie;
    }

    public static ENV_Movie Instance()
    {
        if (instance == null)
        {
            instance = new ENV_Movie();
        }
        return instance;
    }

    public override void Init()
    {
        Environment = GameObject.Find("Environment_Movie").transform;
        SkyBox = Environment.Find("SkyBox");
        Control = Environment.Find("Control");
        EventSystem = Environment.Find("EventSystem").gameObject;
        CardboardMain = Environment.Find("CardboardMain");
        Head = CardboardMain.Find("Head");
        MainCamera = Head.Find("MainCamera");
        // circle sits under the camera's CamCanvas, so MainCamera must be found first.
        Circle = MainCamera.Find("CamCanvas/circle");
        MainCanvas = GameObject.Find("MainCanvas").transform;
        RecenterCanvas = MainCanvas.Find("RecenterCanvas");
        // ModeCanvas is looked up under Environment, not MainCanvas. InitSwitchMode needs both
        // ModeCanvas and Head, so it runs last.
        ModeCanvas = Environment.Find("ModeCanvas");

        InitSwitchMode();
    }

    /// <summary>
    /// 初始化模式转换
    /// </summary>
    public void InitSwitchMode()
    {
        ModeCanvas.GetComponent<BtnWatchMode>().Head = Head;
    }

    public void InitMovieSource()
    {
    }

    public override void Clear()
    {
        instance = null;
    }
}
