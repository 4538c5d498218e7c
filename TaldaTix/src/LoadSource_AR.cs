/*
 * AR resource loader that walks a fixed chain of loading steps through CheckSource events. Init
 * builds the two tools and the asset collections and subscribes CheckSourceCallBack. Once CAR_ID
 * and appId are set, it calls NetWorkState. Each handled event starts one step and names the event
 * expected next, until "Scene" reaches JudgeCheck. InitSourceDics and ClearSourceDics reset the
 * collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSource_AR : LoadSourceBase 
{
    public LoadSourceTool_ByAB_AR lsTool_ByAB;
    public LoadSourceTool_ByWWWNormal loadSourceTool_ByWWWNormal;
    public Dictionary<string, Texture2D> DicTexture; 
    public Dictionary<string, string> DicTxt;
    public Dictionary<string, AudioClip> DicSound; 
    public Dictionary<string, AudioClip> HotPointSound;
    public Dictionary<string, Texture2D> HotPointTex;
    public string HotPointStr;
    public List<PriceInfo> PriceInfo;
    public List<EvaluateInfo> EvaluateInfo;
    public List<AdvertiseInfo> AdvertiseInfo;

    public LoadSource_AR()
        : base()
    {

    }

    public override void Init()
    {
        // checkStepMax 13 equals the number of cases in CheckSourceCallBack.
        checkStep = 0;
        checkStepMax = 13;
        loadState = new LoadState();//检查sourse进度条

        //初始化加载类型对象
        loadSourceTool_ByWWWNormal = new LoadSourceTool_ByWWWNormal(this);
        loadSourceTool_ByAB = new LoadSourceTool_ByAB_AR(this);
        lsTool_ByAB = loadSourceTool_ByAB as LoadSourceTool_ByAB_AR;

        InitSourceDics();

        EventManager.Instance().AddListener<CheckSourceEvent>("CheckSource", CheckSourceCallBack);

        // When this mode's sources have not been checked yet, both refresh flags start undecided
        // (-1); otherwise they keep their values from an earlier check.
        if (SourceManager.IsCheckedSourceDic[GlobalControl.AppMode + GlobalControl.AppModeNote] == false)
        {
            IsAllowRefresh = -1;
            IsNeedRefresh = -1;
        }

        Tool.Instance().StartCoroutine(WaitMedia());
    }
    IEnumerator WaitMedia()
    {
        // Polls each frame until both CAR_ID and appId are non-empty, so resource checks never
        // start without them.
        while(string.IsNullOrEmpty(GlobalControl.CAR_ID)|| string.IsNullOrEmpty(GlobalControl.appId))
        {
            yield return null;
        }

        //进行对资源的检查
        NetWorkState();

    }

    /// <summary>
    /// Creates new collections, replacing the old ones rather than clearing them, then calls
    /// Tool.UnloadResources.
    /// </summary>
    public override void InitSourceDics()
    {
        DicTexture = new Dictionary<string, Texture2D>();
        DicTxt = new Dictionary<string, string>();
        DicSound = new Dictionary<string, AudioClip>();
        HotPointSound = new Dictionary<string, AudioClip>();
        HotPointTex = new Dictionary<string, Texture2D>();
        HotPointStr = string.Empty;
        PriceInfo = new List<PriceInfo>();
        EvaluateInfo = new List<EvaluateInfo>();
        AdvertiseInfo = new List<AdvertiseInfo>();

        Tool.Instance().UnloadResources();
    }

    /// <summary>
    /// Unlike InitSourceDics, clears the existing collections in place and drops lsTool_ByAB and
    /// loadSourceTool_ByWWWNormal; Init creates them again.
    /// </summary>
    public override void ClearSourceDics()
    {
        AllResources.Instance = null;
        DicTexture.Clear();
        DicTxt.Clear();
        DicSound.Clear();
        HotPointSound.Clear();
        HotPointTex.Clear();
        HotPointStr = string.Empty;
        PriceInfo.Clear();
        EvaluateInfo.Clear();
        AdvertiseInfo.Clear();

        lsTool_ByAB = null;
        loadSourceTool_ByWWWNormal = null;

        Tool.Instance().UnloadResources();
    }

    public override void CheckSourceCallBack(EventBase e)
    {
        CheckSourceEvent cse = e as CheckSourceEvent;
        string bundlePath;

        // Each case passes CheckSourceByAB the callback that unpacks the bundle and the name of
        // the next step. The order is First, Manifest, Table, CarNode, Price, Evaluate, Advertise,
        // HotPointTexture, HotPointForm, Interior, CarTest, Form, Scene.
        switch (cse.SourceType)
        {
            case "First":
                InitloadStep();
                loadState.ControlProgressUpdate(true);
                Tool.Instance().StartCoroutine(loadSourceTool_ByAB.LoadBundleManifest());
                break;
            case "Manifest":
                bundlePath = GlobalControl.UrlAll;
                // LoadFile reads the CarType table from Resources and raises "Table" itself, so no
                // CheckSourceByAB call is needed here.
                DataManager.Instance().LoadFile(bundlePath, "CarType");
                loadState.SingleProgress = 1f;
                break;
            case "Table":
                bundlePath = GlobalControl.FormBundlePath_AR + GlobalControl.FormBundleName_AR;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_CarNode_DownLoadCallBack, "CarNode", bundlePath);
                break;
            case "CarNode":
                bundlePath = GlobalControl.FormBundlePath_AR + GlobalControl.FormBundleName_AR;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_PriceInfo_DownLoadCallBack, "Price", bundlePath);
                break;
            case "Price":
                bundlePath = GlobalControl.FormBundlePath_AR + GlobalControl.FormBundleName_AR;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_EvaluateInfo_DownLoadCallBack, "Evaluate", bundlePath);
                break;
            case "Evaluate":
                bundlePath = GlobalControl.FormBundlePath_AR + GlobalControl.FormBundleName_AR;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_AdvertiseInfo_DownLoadCallBack, "Advertise", bundlePath);
                break;
            case "Advertise":
                bundlePath = GlobalControl.HotPointTextureBundlePath + GlobalControl.HotPointTextureBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Texture_HotPoint_DownLoadCallBack, "HotPointTexture", bundlePath);
                break;
            case "HotPointTexture":
                bundlePath = GlobalControl.HotPointFormBundlePath + GlobalControl.HotPointFormBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_HotPoint_DownLoadCallBack, "HotPointForm", bundlePath);
                break;
            case "HotPointForm":
                bundlePath = GlobalControl.InteriorTextureBundlePath + GlobalControl.InteriorTextureBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Texture_Interior_DownLoadCallBack, "Interior", bundlePath);
                break;
            case "Interior":
                bundlePath = GlobalControl.CarTestBundlePath_AR + GlobalControl.CarTestBundleName_AR;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Texture_CarTest_DownLoadCallBack, "CarTest", bundlePath);
                break;
            case "CarTest":
                // The map text needs no bundle; GetMapInfoFromNet raises "Form" directly.
                loadSourceTool_ByWWWNormal.GetMapInfoFromNet();
                break;
            case "Form":
                // The scene bundle path uses the lowercased app mode, matching the scene test in
                // LoadResource_car.
                bundlePath = GlobalControl.SceneBundlePath + GlobalControl.AppMode.ToLower() + GlobalControl.SceneBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Scene_DownLoadCallBack, "Scene", bundlePath);
                break;
            case "Scene":
                JudgeCheck();
                break;
        }

        // Every event advances checkStep and the progress index, including types with no case,
        // such as "Car" from the bundle loader.
        checkStep = checkStep + 1;
        loadState.SourceIndex = checkStep;
    }
}
