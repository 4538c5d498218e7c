/*
 * Enters the PICO main scene with the same active-scene guard as MainScene. It then sets up load
 * sources and the main network components and reports entry. One frame later it locks
 * landscape-left orientation, switches to the PICO environment and unloads resources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 主场景
/// </summary>
public class MainScene_PICO : SceneBase
{
    public override void Init()
    {

    }
    public override void OnEnter()
    {
        // If the active Unity scene is not this one yet, currentScene is cleared so a later
        // ChangeScene re-enters.
        if (SceneManager.GetActiveScene().name != SceneName.ToString())
        {
            MySceneManager.Instance().currentScene = null;
            return;
        }
        LoadSourceManager.Instance().Init();
        NetInteractionManager.Instance().InitMain();

        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":1");

        Tool.Instance().StartCustomCoroutine(wait());
    }
    System.Collections.IEnumerator wait()
    {
        yield return 0;

        // Orientation is locked before the environment switch.
        ScreenRot();

        ENVManager.Instance().ChangeEnv(ENV_PICOSDK.Instance());
        Tool.Instance().UnloadResources();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    public override void OnExit()
    {
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":-1");
        OnClear();
    }
    public override void OnRefresh()
    {
    }

    public override void OnClear()
    {
        NetInteractionManager.Instance().ClearComponent();
    }

    private void ScreenRot()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Only landscape-left autorotation stays allowed, so the device cannot turn the screen
        // away from the orientation set above.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
}
