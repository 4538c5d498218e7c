/*
 * Base for resource loaders. After the network check, GetBaseData may hold on a mobile-data
 * warning, then adds the loading scene and fires the first CheckSource event, which subclasses
 * handle in CheckSourceCallBack. JudgeCheck runs once per app mode and note key. It resets the
 * step counters, updates the selection canvas for the PICO scene or the default scene, and saves
 * the local manifest when refresh is forced.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class LoadSourceBase : DoNetCheck
{
    public LoadSourceManager SourceManager;
    protected int checkStep;
    protected int checkStepMax;
    public LoadState loadState;
    public LoadSourceTool_ByAB loadSourceTool_ByAB;
    public int IsAllowRefresh = -1;
    public int IsNeedRefresh = -1;
    public abstract void Init();

    public abstract void InitSourceDics();
    public abstract void ClearSourceDics();

    public abstract void CheckSourceCallBack(EventBase e);

    protected override IEnumerator GetBaseData()
    {
        yield return 0;
        // A scene usage value of "0" means the scene's resources need downloading. On carrier data
        // (NetSelect 2), the coroutine then waits frame by frame until something sets NetSelect to
        // another value.
        bool isDownLoad = TableManager.Instance().SceneUsageDic[GlobalControl.AppMode + GlobalControl.AppModeNote].Equals("0");

        if (GlobalControl.NetSelect == 2 && isDownLoad)
        {
            Only4GAlert();
            while (GlobalControl.NetSelect == 2)
            {
                yield return null;
            }
        }
        loadState.AddLoadingScene();
        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("First"));
    }

    protected virtual void InitloadStep()
    {
        checkStep = 0;
        loadState.SourceIndex = checkStep;
        loadState.SourceMax = checkStepMax;
        loadState.Progress = 0;
    }
    protected void JudgeCheck()
    {
        if (!LoadSourceManager.Instance().IsCheckedSourceDic[GlobalControl.AppMode + GlobalControl.AppModeNote])
        {
            LoadSourceManager.Instance().IsCheckedSourceDic[GlobalControl.AppMode + GlobalControl.AppModeNote] = true;

            InitloadStep();
            loadState.ControlProgressUpdate(false);
            SelectCanvas select;
            if (MySceneManager.Instance().currentScene.SceneName == MySceneName.MainScene_PICO)
            {
                select = ENV_PICOSDK.Instance().SelectCanvas.GetComponent<SelectCanvas_PICO>();
            }
            else
            {
                select = ENV_SDK.Instance().SelectCanvas.GetComponent<SelectCanvas>();
            }
            // When the scene needs no download and refresh is not forced (IsAllowRefresh 1), the
            // Yes option of the current selection is clicked automatically.
            if (!TableManager.Instance().SceneUsageDic[GlobalControl.AppMode + GlobalControl.AppModeNote].Equals("0") && IsAllowRefresh != 1)
            {
                select.OnClickMethod(select.CurrentSelect.Find("Yes").gameObject);
            }
            if(IsAllowRefresh == 1)//强制更新goUpdate.xml 
            {
                loadSourceTool_ByAB.SaveLocalManifest();
            }
            select.Init();
        }
    }
}
