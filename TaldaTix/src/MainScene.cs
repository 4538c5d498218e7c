/*
 * Enters the regular main scene. It first checks that the active Unity scene really is the main
 * scene, then starts load sources, registers the main network components, reports entry and
 * requests token info. One frame later a coroutine switches to the SDK environment, unloads
 * resources, and shows or hides the select canvas by online state.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// 主场景
/// </summary>
public class MainScene : SceneBase

{
    public override void Init()
    {

    }
    public override void OnEnter()
    {
        // LoadScene completes only in a later frame. When ChangeScene enters with isLoad, the
        // previous scene is still active here, so currentScene is cleared and the next ChangeScene
        // takes the no-current-scene path and enters again.
        if (SceneManager.GetActiveScene().name != SceneName.ToString())
        {
            MySceneManager.Instance().currentScene = null;
            return;
        }
        LoadSourceManager.Instance().Init();

        NetInteractionManager.Instance().InitMain();
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(SceneName + ":1");
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().GetTokenInfoFromBackstage();

        Tool.Instance().StartCustomCoroutine(wait());       
    }
    System.Collections.IEnumerator wait()
    {
        // Waits one frame before switching the environment.
        yield return 0;
        ENVManager.Instance().ChangeEnv(ENV_SDK.Instance());

        Tool.Instance().UnloadResources();
        ENV_SDK env = ENV_SDK.Instance();
        if (env != null && env.SelectCanvas != null)
        {
            if (!GlobalControl.isOnLine)
            {
                // A zero scale hides the select canvas while offline without deactivating it.
                env.SelectCanvas.localScale = UnityEngine.Vector3.zero;
            }
            else 
            {
                env.SelectCanvas.localScale = UnityEngine.Vector3.one;
            }
        }
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    public override void OnExit()
    {
        // Exit is reported before OnClear removes BackstageBaseOperation.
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
}
