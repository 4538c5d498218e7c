/*
 * Singleton for the VR exhibition scene. Init finds the environment, Cardboard head and camera,
 * car exterior and interior parts and the menu canvases by fixed hierarchy paths. It then builds
 * the main-menu buttons into BtnsDic, hides the interior and records which UI objects belong
 * outside and inside the car. Other code toggles those groups with ActiveOutCarBtn and
 * ActiveInCarBtn and drives the dark boxes used around car entry. Clear empties the collections
 * and drops the instance, so a new Instance needs Init before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ENV_VR : ENVBase
{
    private static ENV_VR instance;

    public Transform Environment;
    public Transform SkyBox;
    public Transform DarkBox;
    public Transform SkyBoxAn;
    public Transform Control;
    public Transform CardboardMain;
    public Transform Head;
    public Transform Circle;
    public Transform UITarget;

    public Transform AudioSource;

    public Transform Car;
    public Transform OutCar;
    public Transform CarTexBase;
    public Transform CarTexColor;
    public Transform CarTexModify;
    public Transform CarCanvas;
    public Transform CarOutCollider;
    public Transform OutHotPointCanvas;
    public Transform OutCGPanel;

    public Transform InCar;
    public Transform InteriorBall;
    public Transform CarInCollider;
    public Transform CarInMenuCanvas;
    public Transform MainHotPointCanvas;
    public Transform SecondHotPointCanvas;
    public Transform BackHotPointCanvas;
    public Transform InCGPanel;

    public Transform MainCanvas;
    public Transform MainMenuCanvas;
    public Transform ModifyCanvas;
    public Transform ModifyColorCanvas;
    public Transform ModifyWindowCanvas;
    public Transform ModifyHubCanvas_R;
    public Transform ModifyHubCanvas_L;
    public Transform RotateCanvas;
    public Transform RecenterCanvas;
    public Transform ModeCanvas;
    public Transform ConfigurationCanvas;
    public Transform PriceCanvas;
    public Transform AgencyCanvas;

    /// <summary>
    /// Both are reset to null by Clear; nothing else in this class reads them.
    /// </summary>
    public GameObject CurrentButton;
    public GameObject LastButton;

    /// <summary>
    /// Button wrappers keyed by ButtonName constants. Assigning by index replaces an existing
    /// entry, so rerunning SetMainMenu does not duplicate keys.
    /// </summary>
    public Dictionary<string, BtnBase_VR> BtnsDic = new Dictionary<string, BtnBase_VR>();

    private List<GameObject> buttonsOutCar;
    private List<GameObject> buttonsInCar;

    private ENV_VR()
    {
        ManagerName = ENVName.ENV_VR;
    }

    public static ENV_VR Instance()
    {
        if (instance == null)
        {
            instance = new ENV_VR();
        }
        return instance;
    }

    public override void Init()
    {
        // Each Find below searches under a Transform found just before it, so a missing parent
        // throws before the later fields are set.
        Environment = GameObject.Find("Environment_Exhi").transform;

        SkyBox = Environment.Find("SkyBox");
        DarkBox = Environment.Find("DarkBox");
        SkyBoxAn = DarkBox.Find("skyboxAn");

        Control = Environment.Find("Control");
        EventSystem = Environment.Find("EventSystem").gameObject;
        
        ModeCanvas = Environment.Find("ModeCanvas");
        
        CardboardMain = Environment.Find("CardboardMain");
        Head = CardboardMain.Find("Head");
        MainCamera = Head.Find("MainCamera");
        UITarget = Head.Find("UITarget");

        Circle = MainCamera.Find("CamCanvas/circle");

        // Car and MainCanvas are looked up globally by name, not under Environment.
        Car = GameObject.Find("Car").transform;
        OutCar = Car.Find("OutCar");
        CarTexBase = OutCar.Find("CarTexBase");
        CarTexColor = OutCar.Find("CarTexBase/CarTexColor");
        CarTexModify = OutCar.Find("CarTexBase/CarTexModify");
        CarCanvas = OutCar.Find("CarCanvas");
        OutHotPointCanvas = CarCanvas.Find("HotPointCanvas");
        OutCGPanel = CarCanvas.Find("CGtexture_outcar");
        CarOutCollider = OutCar.Find("Collider");

        InCar = Car.Find("InCar");
        InteriorBall = InCar.Find("InteriorBall");
        CarInCollider = InCar.Find("Collider");
        CarInMenuCanvas = InCar.Find("MenuCanvas");
        MainHotPointCanvas = CarInMenuCanvas.Find("Main/HotPointCanvas");
        SecondHotPointCanvas = CarInMenuCanvas.Find("Second/HotPointCanvas");
        BackHotPointCanvas = CarInMenuCanvas.Find("Back/HotPointCanvas");
        InCGPanel = CarInMenuCanvas.Find("CGtexture_incar");

        MainCanvas = GameObject.Find("MainCanvas").transform;
        MainMenuCanvas = MainCanvas.Find("MainMenuCanvas");
        ModifyCanvas = MainCanvas.Find("ModifyCanvas");
        ModifyColorCanvas = ModifyCanvas.Find("ModifyColor");
        ModifyWindowCanvas = ModifyCanvas.Find("ModifyWindow");
        ModifyHubCanvas_R = ModifyCanvas.Find("ModifyHub_r");
        ModifyHubCanvas_L = ModifyCanvas.Find("ModifyHub_l");
        RotateCanvas = MainCanvas.Find("RotateCanvas");
        RecenterCanvas = MainCanvas.Find("RecenterCanvas");
        ConfigurationCanvas = MainCanvas.Find("ConfigurationCanvas");
        PriceCanvas = MainCanvas.Find("PriceCanvas");
        AgencyCanvas = MainCanvas.Find("AgencyCanvas");

        // Must run after ModeCanvas and Head are found, since it hands Head to the BtnWatchMode
        // component.
        InitSwitchMode();  //初始化模式切换控件
        SetMainMenu();     //主菜单按钮初始化

        AgencyCanvas.GetComponent<AgencyCanvas>().Init();

        // The interior starts hidden; GetChild in InitInOutCarBtnActiveList still reaches inactive
        // children.
        InCar.gameObject.SetActive(false);

        InitInOutCarBtnActiveList();            
    }

    private void SetMainMenu()
    {
        BtnsDic[ButtonName.BtnHome_VR] = new BtnHome_VR(this, ButtonName.BtnHome_VR, MainMenuCanvas.transform.Find("btnHome").gameObject, null);
        BtnsDic[ButtonName.BtnEnterCar_VR] = new BtnEnterCar_VR(this, ButtonName.BtnEnterCar_VR, MainMenuCanvas.transform.Find("btnEnterCar").gameObject, null);
        // Color, price and agency get the canvas they open; home and enter-car pass null.
        BtnsDic[ButtonName.BtnColor_VR] = new BtnColor_VR(this, ButtonName.BtnColor_VR, MainMenuCanvas.transform.Find("btnColor").gameObject, ModifyColorCanvas.gameObject);
        BtnsDic[ButtonName.BtnPrice_VR] = new BtnPrice_VR(this, ButtonName.BtnPrice_VR, MainMenuCanvas.transform.Find("btnPrice").gameObject, PriceCanvas.gameObject);
        BtnsDic[ButtonName.BtnAgency_VR] = new BtnAgency_VR(this, ButtonName.BtnAgency_VR, MainMenuCanvas.transform.Find("btnAgency").gameObject, AgencyCanvas.gameObject);
        MainMenuCanvas.GetComponent<MainMenu_VR>().Init();
    }

    public void InitSwitchMode()
    {
        ModeCanvas.GetComponent<BtnWatchMode>().Head = Head;
    }

    public void SetIncarMovieActiveByScene()
    {
		// Removes the start object that sits beside the main hot point canvas under the same
		// parent.
		GameObject.Destroy(MainHotPointCanvas.parent.Find("start").gameObject);
	}

	/// <summary>
	/// 设置窗外场景的黑幕开关
	/// </summary>
	/// <param name="isActive"></param>
	public void AnBoxActive(bool isActive)
    {
        if (DarkBox != null)
        {
            // Looks up skyboxAn by name on each call; this is the same child Init stored in
            // SkyBoxAn.
            DarkBox.Find("skyboxAn").gameObject.SetActive(isActive);
        }
    }

	public void InOutCarBoxActive(bool isActive)
	{
		if (DarkBox != null)
		{
			DarkBox.Find("InOutCarSkyBox").gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Moves the in/out-car box onto the Cardboard rig's pose and tints all its materials.
	/// Renderer.materials hands back per-renderer instances, so other objects that share the
	/// material keep their color.
	/// </summary>
	public void InOutCarBoxActive(Color color)
	{
		if (DarkBox != null)
		{
			DarkBox.Find("InOutCarSkyBox").position = CardboardMain.position;
			DarkBox.Find("InOutCarSkyBox").rotation = CardboardMain.rotation;
			foreach (Material material in DarkBox.Find("InOutCarSkyBox").GetComponent<Renderer>().materials)
			{
				material.color = color;
			}
		}
	}

    /// <summary>
    /// 初始化各区域状态下的激活按钮表
    /// </summary>
    private void InitInOutCarBtnActiveList()
    {
        buttonsOutCar = new List<GameObject>();
        buttonsInCar = new List<GameObject>();

        // The loop stops at childCount - 1, so the last child is left out; with five children,
        // indexes 0 to 3 are recorded.
        for (int i = 0; i < MainCanvas.childCount - 1;i++ )
        {
            buttonsOutCar.Add(MainCanvas.GetChild(i).gameObject);
        }

        // The last child of CarInMenuCanvas is skipped the same way. For the other groups their
        // direct children are collected, not the groups themselves.
        for (int i = 0; i < CarInMenuCanvas.childCount-1; i++)
        {
            for (int j = 0; j < CarInMenuCanvas.GetChild(i).childCount; j++)
            {
                buttonsInCar.Add(CarInMenuCanvas.GetChild(i).GetChild(j).gameObject);
            }
        }

    }

    public void ActiveInCarBtn(bool isShow)
    {
        for (int i = 0; i < buttonsInCar.Count; i++)
        {
            // Unity's implicit bool skips entries destroyed since the list was built.
            if (buttonsInCar[i])
            {
                buttonsInCar[i].SetActive(isShow);
            }
        }
    }


    /// <summary>
    /// Toggles every recorded MainCanvas child; Init must have built the list first.
    /// </summary>
    public void ActiveOutCarBtn(bool isShow)
    {
        for (int i = 0; i < buttonsOutCar.Count; i++)
        {
            buttonsOutCar[i].SetActive(isShow);
        }
    }

    /// <summary>
    /// Lists are cleared rather than nulled, and the instance reference is dropped.
    /// </summary>
    public override void Clear()
    {
        BtnsDic.Clear();
        buttonsOutCar.Clear();
        buttonsInCar.Clear();
        CurrentButton = null;
        LastButton = null;
       
        instance = null;
    }


}
