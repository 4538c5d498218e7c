/*
 * Wires up the AR scene for the scene manager. OnEnter registers the AR network components,
 * switches the environment, shows the newbie guide if requested, reports entry, unloads the
 * "Loading" scene and starts heartbeats. OnUpdate drives the network components and the AR car
 * manager each frame. OnExit reports the exit and stops heartbeats before OnClear tears down hot
 * points, cars, load sources, network components and the persistent SDKStart object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// AR 场景
/// </summary>
public class ARScene : SceneBase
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
        NetInteractionManager.Instance().InitAR();

        // 更改环境
        ENVManager.Instance().ChangeEnv(ENV_AR.Instance());

        // AlertUI sets GlobalControl.newDown to true when the IsAllowRefresh prompt is accepted.
        // The guide is therefore shown on the next entry only, because the flag is read here and
        // then cleared two lines below.
        ENV_AR.Instance().Newbieguide.SetActive(GlobalControl.newDown);

        // BackstageBaseOperation exists only because InitAR ran first; GetComponent would return
        // null before that.
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":1");
        GlobalControl.newDown = false;


        SceneManager.UnloadSceneAsync("Loading");

        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(SceneName.ToString(),10);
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
        // Exit is reported and heartbeats stopped before OnClear, because ClearComponent in
        // OnClear removes BackstageBaseOperation.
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

    /// <summary>
    /// 清除场景资源
    /// </summary>
    public override void OnClear()
    {
        Single<ARHotPointManager>.Clear();
        MyCarManager_AR.Instance().Clear();
        LoadSourceManager.Instance().ClearLoadSource();
        NetInteractionManager.Instance().ClearComponent();
        // Destroys the DontDestroyOnLoad object whose Update calls MySceneManager.UpdateScene
        // every frame.
        UnityEngine.Object.Destroy(GameObject.Find("SDKStart"));
    }
}
