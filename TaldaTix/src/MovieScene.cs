/*
 * Runs the movie scene. OnEnter registers only the base network component, switches to the movie
 * environment, reports entry and starts heartbeats. A coroutine unloads the "Loading" scene, waits
 * half a second, turns on the Cardboard, recenter and mode canvases and the EventSystem, then
 * starts the video player. OnExit reports the exit and stops heartbeats before OnClear, which
 * restarts background music, clears load sources, destroys the persistent SDKStart object and
 * removes network components.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Movie 场景
/// </summary>
public class MovieScene : SceneBase
{
    /// <summary>
    /// 初始化 场景
    /// </summary>
    public override void Init()
    {
    }

    public override void OnEnter()
    {
        // 初始化UI交互
        NetInteractionManager.Instance().InitMovie();

        // 更改环境
        ENVManager.Instance().ChangeEnv(ENV_Movie.Instance());
        // Works only because InitMovie already registered BackstageBaseOperation.
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":1");
        GlobalControl.newDown = false;
        Tool.Instance().StartCustomCoroutine(wait());
        // Orientation is set right away, while the canvases appear only after the coroutine's
        // wait.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(SceneName.ToString(), 10);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 离开场景
    /// </summary>
    public override void OnExit()
    {
        // Exit is reported and heartbeats stopped before OnClear removes BackstageBaseOperation.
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
        // The half-second delay runs after the Loading unload has been started, and before any
        // canvas is shown or the video plays.
        yield return new WaitForSeconds(0.5f);
        ENV_Movie env = ENV_Movie.Instance();
        env.CardboardMain.gameObject.SetActive(true);
        env.RecenterCanvas.gameObject.SetActive(true);
        env.ModeCanvas.gameObject.SetActive(true);
        env.EventSystem.gameObject.SetActive(true);
        VideoPlayerControl.instance.videoPlayer.Play();
    }

    /// <summary>
    /// 清除场景资源
    /// </summary>
    public override void OnClear()
    {
        // Background music resumes as the movie scene is cleared.
        BGMusicManager.Instance().PlaySound();
        LoadSourceManager.Instance().ClearLoadSource();
        UnityEngine.Object.Destroy(GameObject.Find("SDKStart"));
        NetInteractionManager.Instance().ClearComponent();
    }
}
