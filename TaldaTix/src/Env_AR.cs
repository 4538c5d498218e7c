/*
 * Singleton environment for the AR scene. Init resets the menu-selection state, finds the AR
 * canvases and windows under MainCanvas, and then SetMainMenu registers one button object per
 * ButtonName key in BtnsDic, each given this environment, its key, its scene button and the window
 * it controls. The open/close helpers animate menus through UIElasticityEffect and toggle
 * companion windows, and GetModifyWindowByName maps a name to a modify window. Clear resets the
 * selection, empties BtnsDic and drops the singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ENV_AR : ENVBase {

	private static ENV_AR instance;

	public CarBase_AR car;
	/// <summary>
	/// ar界面车模型预制
	/// </summary>
	public GameObject carPrefab;
	/// <summary>
	/// ar主界面画布
	/// </summary>
	public GameObject mainCanvas;
	/// <summary>
	/// 新手引导出面板
	/// </summary>
	public GameObject Newbieguide;
	/// <summary>
	/// ar界面车UI窗体
	/// </summary>
	public GameObject mainMenu;
	/// <summary>
	/// 车窗面板
	/// </summary>
	public GameObject modifyMenu;
	/// <summary>
	/// 车模型改装页面
	/// </summary>
	public GameObject windowColor;
	public GameObject windowHub;
	public GameObject windowGlass;
	public GameObject windowTop;
	public GameObject windowChartlet;
	public GameObject windowCaliper;
	public GameObject windowHotPoint;
    public GameObject Appearance;
    public GameObject Main;
    public GameObject Second;
    public GameObject BackRow;
    public GameObject InCarCanvas;

	public GameObject CurrentButton;
	public GameObject LastButton;

	/// <summary>
	/// 当前一级菜单上的按钮
	/// </summary>
	public GameObject CurrentFirstButton;

	/// <summary>
	/// 当前二级菜单上的按钮
	/// </summary>
	public GameObject CurrentSecondButton;

	/// <summary>
	/// 评估窗口
	/// </summary>
	public GameObject windowEvaluate;
	/// <summary>
	/// 评估UI窗口
	/// </summary>
	public GameObject windowEvaluateUI;
	/// <summary>
	/// 分享窗口
	/// </summary>
	public GameObject windowShare;
	/// <summary>
	/// 测速窗口
	/// </summary>
	public GameObject windowSpeedTest;
	/// <summary>
	/// AR风洞测试窗口
	/// </summary>
	public GameObject windowWindTunnelTest;
	/// <summary>
	/// 预约试驾弹出窗口
	/// </summary>
	public GameObject windowBookDrive;
	/// <summary>
	/// 客服中心窗口
	/// </summary>
	public GameObject windowEnquiry;
	/// <summary>
	/// 经销商窗口
	/// </summary>
	public GameObject windowAgency;
	/// <summary>
	/// 窗口当前经销商窗口的当前窗口（联系商计商界面）
	/// </summary>
	public GameObject windowAgencyCommunicate;
	/// <summary>
	/// 窗口当前经销商窗口的当前窗口（表格填写界面）
	/// </summary>
	public GameObject windowAgencyForm;
	/// <summary>
	/// 价格列表窗口
	/// </summary>
	public GameObject windowPrice;
	/// <summary>
	/// 选择车型窗口
	/// </summary>
	public GameObject windowSelectCar;
	/// <summary>
	/// 车辆动画演示窗口
	/// </summary>
	public GameObject windowAni;
	/// <summary>
	/// CG图窗口
	/// </summary>
	public GameObject windowCGtex;
	/// <summary>
	/// 选择车模按钮
	/// </summary>
	public GameObject windowAddCar;

	/// <summary>
	/// AR相机预制
	/// </summary>
	public GameObject ARMainCamera;

	public GameObject backapp;



    /// <summary>
    /// Reset to empty by Init.
    /// </summary>
    public string CurrentWindowLinkName = string.Empty;
    /// <summary>
    /// Keyed by ButtonName constants. SetMainMenu fills it by indexer assignment, so running Init
    /// again on the same object overwrites entries instead of throwing on duplicate keys.
    /// </summary>
    public Dictionary<string, BtnBase> BtnsDic = new Dictionary<string, BtnBase>();

    private ENV_AR()
    {
        this.ManagerName = ENVName.ENV_AR;
    }

    public static ENV_AR Instance()
    {
        if (instance == null)
        {
            instance = new ENV_AR();
        }
        return instance;
    }

    public override void Init()
    {

		// Resets the selection so Init starts with no selected button, even on an object that was
		// initialised before.
		CurrentButton = null;
		LastButton = null;
		CurrentFirstButton = null;
		CurrentSecondButton = null;

		CurrentWindowLinkName = string.Empty;
		// These lookups need the named objects to be active, because GameObject.Find skips
		// inactive ones; a missing object makes the following .transform or .gameObject access
		// throw.
		EventSystem = GameObject.Find("MainCanvas/EventSystem");
        this.mainCanvas = GameObject.Find("MainCanvas");
        // transform.Find under AppStart also reaches inactive children, unlike GameObject.Find.
        Newbieguide = GameObject.Find("AppStart").transform.Find("Newbieguide").gameObject;
        InCarCanvas = GameObject.Find("InCarCanvas");
        backapp = mainCanvas.transform.Find("BackAPP").gameObject;
        mainMenu = mainCanvas.transform.Find("MainMenu").gameObject;
        modifyMenu = mainMenu.transform.Find("btnModify/ModifyMenu").gameObject;
        windowColor = mainCanvas.transform.Find("Color").gameObject;
        windowHub = mainCanvas.transform.Find("Hub").gameObject;
        windowSpeedTest = mainCanvas.transform.Find("SpeedTest").gameObject;
        // The wind tunnel, hot point and evaluate windows are set to null, so code that uses them
        // has to check for null, as FirstDegreeMenuOpenOrClose does for windowHotPoint.
        windowWindTunnelTest = null;
		windowSelectCar = mainCanvas.transform.Find ("CarList").gameObject;
        windowHotPoint = null;
        windowEvaluate = null;
        windowEvaluateUI = mainCanvas.transform.Find("BillUI").gameObject;
        // GameObject.Find only returns active objects, so Share must be active in the scene for
        // this lookup to succeed.
        windowShare = GameObject.Find("Share");
        windowShare.SetActive(true);
		windowBookDrive = mainCanvas.transform.Find("BookDrivePanel").gameObject;
		windowAgency = mainCanvas.transform.Find("AgencyPanel").gameObject;
		windowPrice = mainCanvas.transform.Find("PriceList").gameObject;
		windowAddCar = mainCanvas.transform.Find("Addcar").gameObject;
        // SetMainMenu reads mainMenu, modifyMenu and the window fields found above, so it has to
        // run last.
        SetMainMenu();
    }

    private void SetMainMenu()
    {
		BtnsDic[ButtonName.BtnModify] = new BtnModify (this, ButtonName.BtnModify, mainMenu.transform.Find ("btnModify").gameObject, modifyMenu);
		BtnsDic[ButtonName.BtnHotPoint] = new BtnHotPoint(this, ButtonName.BtnHotPoint, mainMenu.transform.Find("btnHotPoint").gameObject, windowHotPoint);
		BtnsDic[ButtonName.BtnEvaluate] = new BtnEvaluate(this, ButtonName.BtnEvaluate, mainMenu.transform.Find("btnEvaluate").gameObject, windowEvaluateUI);
		BtnsDic[ButtonName.BtnShare] = new BtnShare(this, ButtonName.BtnShare, mainMenu.transform.Find("btnShare").gameObject, windowShare);
		BtnsDic[ButtonName.BtnBookDrive] = new BtnBookDrive(this, ButtonName.BtnBookDrive, mainMenu.transform.Find("btnBookDrive").gameObject, windowBookDrive);
		BtnsDic[ButtonName.BtnAgency] = new BtnAgency(this, ButtonName.BtnAgency, mainMenu.transform.Find("btnAgency").gameObject, windowAgency);
		BtnsDic[ButtonName.BtnPrice] = new BtnPrice(this, ButtonName.BtnPrice, mainMenu.transform.Find("btnPrice").gameObject, windowPrice);
		BtnsDic[ButtonName.BtnSelectCar] = new BtnSelectCar(this, ButtonName.BtnSelectCar, mainMenu.transform.Find("btnSelectCar").gameObject, windowSelectCar);
		// btnRecover is found under mainMenu's parent rather than inside mainMenu, and it controls
		// no window.
		BtnsDic[ButtonName.BtnRecover] = new BtnRecover (this, ButtonName.BtnRecover, mainMenu.transform.parent.Find("btnRecover").gameObject, null);
		// The colour and hub entries pass null for the scene button and carry only their modify
		// windows.
		BtnsDic[ButtonName.BtnColor] = new BtnSecondColor (this, ButtonName.BtnColor, null, windowColor);
		BtnsDic[ButtonName.BtnHub] = new BtnSecondHub (this, ButtonName.BtnHub, null, windowHub);

		// Runs after every entry is registered in BtnsDic.
		mainMenu.GetComponent<MainMenu>().Init();
    }

    /// <summary>
    /// 绑定当前界面操作的车模对象
    /// </summary>
    /// <param name="car"></param>
    public ENV_AR SetOwnerCar(CarBase_AR car)
    {
		// Returning this allows chaining, for example ENV_AR.Instance().SetOwnerCar(car).
		this.car = car;
        return this;
    }

    /// <summary>
    /// true opens the main menu animation and shows the add-car button, and false closes both. The
    /// hot point window follows the same state only when one is assigned.
    /// </summary>
    public void FirstDegreeMenuOpenOrClose(bool isOpen)
    {
        if (isOpen)
        {
			mainMenu.GetComponent<UIElasticityEffect>().Open();
            windowAddCar.SetActive(true);
            if (windowHotPoint != null)
            {
                windowHotPoint.SetActive(true);
            }
        }
        else
        {
			mainMenu.GetComponent<UIElasticityEffect>().Close();
            windowAddCar.SetActive(false);
            if (windowHotPoint != null)
            {
                windowHotPoint.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Acts on the selected first-level button; if none is selected, nothing happens.
    /// </summary>
    public void SecondDegreeMenuOpenOrClose(bool isOpen)
    {
        if (isOpen)
        {
			if (CurrentFirstButton != null)
			{
				CurrentFirstButton.GetComponent<UIElasticityEffect>().Open();
			}
		}
        else
        {
			if (CurrentFirstButton != null)
			{
				CurrentFirstButton.GetComponent<UIElasticityEffect>().Close();
			}
        }
    }

	/// <summary>
	/// Checks substrings in a fixed, case-sensitive order, and the first match wins. For example,
	/// "HubColor" returns windowColor and "color" returns null. A null name throws on Contains.
	/// </summary>
	public Transform GetModifyWindowByName(string name)
	{
		Transform window = null;
		if (name.Contains("Color"))
		{
			window = windowColor.transform;
		}
		else if (name.Contains("Hub"))
		{
			window = windowHub.transform;
		}
		else if (name.Contains("Glass"))
		{
			window = windowGlass.transform;
		}
		else if (name.Contains("Top"))
		{
			window = windowTop.transform;
		}
		else if (name.Contains("Chartlet"))
		{
			window = windowChartlet.transform;
		}
		else if (name.Contains("Caliper"))
		{
			window = windowCaliper.transform;
		}

		return window;
	}

	/// <summary>
	/// 初始化车辆列表界面
	/// </summary>
	public void InitSelectCar()
	{
		windowSelectCar.GetComponent<ChangeCar> ().InitCarList ();
	}

    /// <summary>
    /// 恢复ui
    /// </summary>
    public void RecoverUI()
    {
        mainMenu.GetComponent<MainMenu>().RecoverMenu();
    }

    public override void Clear()
    {
		// Empties the state on this object. After instance is nulled, Instance() creates a new
		// object with its own empty dictionary.
		CurrentButton = null;
		LastButton = null;
		CurrentFirstButton = null;
		CurrentSecondButton = null;

		BtnsDic.Clear();
        instance = null;
    }

   
}
