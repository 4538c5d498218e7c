/*
 * Runs the VR scene. OnEnter registers the VR network components, switches to the VR environment,
 * records longitude and latitude, reports entry and starts heartbeats. A coroutine unloads the
 * "Loading" scene, locks landscape orientation, waits half a second, enables the Cardboard,
 * recenter and mode canvases and the EventSystem, then loads the car for CAR_ID. OnExit reports
 * the exit and stops heartbeats before OnClear, which restarts background music, clears hot
 * points, cars, load sources and network components, and destroys SDKStart.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// VR 场景
/// </summary>
public class VRScene : SceneBase
{
    /// <summary>
    /// 初始化 场景 
    /// </summary> 
    public override void Init()
    {
    }

    /// <summary>
    /// 进入 场景
    /// </summary>
    public override void OnEnter()
    {
        // 初始化UI交互
        NetInteractionManager.Instance().InitVR();

        // 更改环境
        ENVManager.Instance().ChangeEnv(ENV_VR.Instance());
        // InvariantCulture keeps '.' as the decimal point and ',' as the only separator. For
        // example, 116.5 and 39.9 give "116.5,39.9".
        GlobalControl.lonlat = Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture) + "," + Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture);
        // Both coordinates formatting to exactly 0 gives "0,0", which is replaced with the fixed
        // fallback below.
        if (GlobalControl.lonlat.Equals("0,0"))
        {
            GlobalControl.lonlat = "116,40";
        }

        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":1");
        GlobalControl.newDown = false;
        // The coroutine starts after the entry report; it enables the canvases and loads the car.
        Tool.Instance().StartCustomCoroutine(wait());

        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(SceneName.ToString(), 10);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        MyCarManager_AR.Instance().Update();
    }

    /// <summary>
    /// 离开场景
    /// </summary>
    public override void OnExit()
    {
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":-1");
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(SceneName.ToString(), -1);
        OnClear();
    }

    /// <summary>
    /// 刷新场景
    /// </summary>
    public override void OnRefresh()
    {
    }

    IEnumerator wait()
    {
        SceneManager.UnloadSceneAsync("Loading");
        // Orientation is locked before the delay, so the canvases appear already in landscape.
        LockScreen();
        yield return new WaitForSeconds(0.5f);
        ENV_VR env = ENV_VR.Instance();
        env.CardboardMain.gameObject.SetActive(true);
        env.RecenterCanvas.gameObject.SetActive(true);
        env.ModeCanvas.gameObject.SetActive(true);
        env.EventSystem.gameObject.SetActive(true);
        // The car is loaded only after the VR canvases and the EventSystem are active.
        MyCarManager_VR.Instance().ChangeCar(GlobalControl.CAR_ID);
    }

    void LockScreen()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
    /// <summary>
    /// 清除场景资源
    /// </summary>
    public override void OnClear()
    {
        // Background music resumes as the scene is cleared.
        BGMusicManager.Instance().PlaySound();
        Single<VRHotPointManager>.Clear();
        MyCarManager_VR.Instance().Clear();
        LoadSourceManager.Instance().ClearLoadSource();
        // Removes BackstageBaseOperation, which is why OnExit makes its report and heartbeat calls
        // before OnClear.
        NetInteractionManager.Instance().ClearComponent();
        UnityEngine.Object.Destroy(GameObject.Find("SDKStart"));
    }
}
