/*
 * Loads movie-mode resources as a chain of CheckSource events: the manifest first, then the
 * test-drive video bundle, then the scene bundle, ending in JudgeCheck. checkStep counts the
 * handled events and is passed to loadState as the source index, with 3 as the step maximum.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadSource_Movie : LoadSourceBase
{
    public LoadSourceTool_ByAB_Movie lsTool_ByAB;
    public Dictionary<string, string> DriveMoviePath;

    public override void Init()
    {
        checkStep = 0;
        checkStepMax = 3;
        loadState = new LoadState();
        loadSourceTool_ByAB = new LoadSourceTool_ByAB_Movie(this);
        lsTool_ByAB = loadSourceTool_ByAB as LoadSourceTool_ByAB_Movie;

        InitSourceDics();

        NetWorkState();

        EventManager.Instance().AddListener<CheckSourceEvent>("CheckSource", CheckSourceCallBack);
    }

    public override void InitSourceDics()
    {
        DriveMoviePath = new Dictionary<string, string>();
        Tool.Instance().UnloadResources();
    }

    public override void ClearSourceDics()
    {
        DriveMoviePath.Clear();
        // Only this typed reference is dropped; the base loadSourceTool_ByAB still points to the
        // tool.
        lsTool_ByAB = null;
        Tool.Instance().UnloadResources();
    }

    public override void CheckSourceCallBack(EventBase e)
    {
        CheckSourceEvent cse = e as CheckSourceEvent;
        switch (cse.SourceType)
        {
            case "First": {
                    InitloadStep();
                    loadState.ControlProgressUpdate(true);
                    Tool.Instance().StartCustomCoroutine(lsTool_ByAB.LoadBundleManifest());
                }
                break;
            case "Manifest": {
                    string AssetName = GlobalControl.DriveMovieBundlePath + GlobalControl.DriveMovieBundleName;
                    // The label passed here, "TestDrive", is the case handled next, just as
                    // "Scene" is below.
                    lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Movie_BookDrive_DownLoadCallBack, "TestDrive", AssetName);
                }
                break;
            case "TestDrive": {
                    // The scene bundle name includes the mode in lower case; for example, AppMode
                    // "Movie" gives path + "movie" + name.
                    string AssetName = GlobalControl.SceneBundlePath + GlobalControl.AppMode.ToLower() + GlobalControl.SceneBundleName;
                    lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Scene_DownLoadCallBack, "Scene", AssetName);
                }
                break;
            case "Scene": {
                    JudgeCheck();
                } break;
        }
        // Runs for every event, unknown types included, so each one advances the index by one.
        loadState.SourceIndex = ++checkStep;
    }

}
