/*
 * Runs the VR start-up resource load as a chain of "CheckSource" events. CheckSourceCallBack reads
 * each event's SourceType, starts the next load and raises checkStep. The order is the manifest,
 * the car table, then car colour, hot point texture, hot point form, interior texture, test-drive
 * movie and scene bundles, and finally JudgeCheck. Each bundle check is handed to
 * LoadSourceTool_ByAB_VR with a matching callback. The callback fills a dictionary or string on
 * LoadSource_VR when isLoad is true. Init must run first so the dictionaries, the tool and the
 * listener exist.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System;

// 模块描述：本类资源加载模块的工具类
public class LoadSourceTool_ByAB_VR : LoadSourceTool_ByAB {

    /// <summary>
    /// The same object as loadSource, typed as LoadSource_VR so the callbacks can reach its
    /// resource dictionaries.
    /// </summary>
    private LoadSource_VR ls_vr;

    /// <summary>
    /// 构造方法:初始化变量
    /// </summary>
    public LoadSourceTool_ByAB_VR(LoadSource_VR ls)
    {
        loadSource = ls;
        ls_vr = loadSource as LoadSource_VR;
    }

    /// <summary>
    /// 下载车体颜色的回调函数
    /// </summary>
    public void Texture_CarColor_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        // Every callback leaves the stored resources untouched when isLoad is false.
        if (!isLoad)
        {
            return;
        }

        string[] name = load.assetBundle.GetAllAssetNames();
        Texture2D[] tex2dList = load.assetBundle.LoadAllAssets<Texture2D>();
        foreach (Texture2D tex2d in tex2dList)
        {
            // Textures are grouped by the second-to-last underscore segment of their name, so
            // "body_red_01" goes under key "red" with its full name as the inner key. Every name
            // needs at least one underscore, or the index falls below zero.
            string[] strs = tex2d.name.Split(new char[] { '_' });
            if (!ls_vr.CarColorTex.ContainsKey(strs[strs.Length - 2]))
            {
                ls_vr.CarColorTex[strs[strs.Length - 2]] = new Dictionary<string, Texture2D>();
            }
            ls_vr.CarColorTex[strs[strs.Length - 2]][tex2d.name] = tex2d;
        }
    }

    /// <summary>
    /// 下载热点声音的回调函数
    /// </summary>
    public void Sound_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        AudioClip[] audioList = load.assetBundle.LoadAllAssets<AudioClip>();
        foreach (AudioClip audio in audioList)
        {
            // A later clip with the same name replaces an earlier one. The same holds for the
            // texture dictionaries.
            ls_vr.HotPointSound[audio.name] = audio;
        }
    }

    /// <summary>
    /// 下载热点贴图的回调函数
    /// </summary>
    public void Texture_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        Texture2D[] tex2dList = load.assetBundle.LoadAllAssets<Texture2D>();
        foreach (Texture2D tex2d in tex2dList)
        {
            ls_vr.HotPointTex[tex2d.name] = tex2d;
        }
    }

    /// <summary>
    /// 下载热点窗体信息的回调函数
    /// </summary>
    public void Form_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        // The bundle must hold an asset named HotPointInfo. Its ToString result becomes
        // HotPointStr.
        ls_vr.HotPointStr = load.assetBundle.LoadAsset("HotPointInfo").ToString();
    }

    /// <summary>
    /// 下载车室内资源的回调函数
    /// </summary>
    public void InteriorTexture_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        Texture2D[] tex2dList = load.assetBundle.LoadAllAssets<Texture2D>();
        for (int i = 0; i < tex2dList.Length; i++)
        {
            ls_vr.InteriorTex[tex2dList[i].name] = tex2dList[i];
        }
    }

    /// <summary>
    /// 下载预约试驾资源的回调函数
    /// </summary>
    public void Movie_BookDrive_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        // The stored path has no extension, while the file on disk gets ".mp4" appended.
        string moviePath = Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath + GlobalControl.DriveMovieName;

        // The movie is written from the bundle when IsNeedRefresh equals 1 or no cached file
        // exists. Otherwise the cached file is reused.
        if (loadSource.IsNeedRefresh == 1 || !File.Exists(moviePath + ".mp4"))
        {
            string[] name = load.assetBundle.GetAllAssetNames();
            TextAsset movieFile = load.assetBundle.LoadAsset<TextAsset>(GlobalControl.DriveMovieName);

            if (!Directory.Exists(Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath);
            }
            // The bundle must hold a TextAsset named DriveMovieName whose bytes are the movie
            // file.
            File.WriteAllBytes(moviePath + ".mp4", movieFile.bytes);
        }

        // The path is recorded whether or not the file was rewritten.
        ls_vr.DriveMoviePath[GlobalControl.DriveMovieName] = moviePath;
    }

    /// <summary>
    /// 场景ab包下载成功后,选择刚才下载的场景环境
    /// </summary>
    public void Scene_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
        {
            return;
        }

        // The scene bundle's contents are not kept here. SceneSelect takes over once the load
        // succeeds.
        SceneSelect.Instance.DownloadScene();
    }
}

/// <summary>
/// 本脚本继承LoadSource_Base实现了VR项目的资源初始加载工作
/// </summary>
public class LoadSource_VR : LoadSourceBase
{
    /// <summary>
    /// The same tool as loadSourceTool_ByAB, typed as the VR subclass so its callbacks can be
    /// passed to CheckSourceByAB.
    /// </summary>
    public LoadSourceTool_ByAB_VR lsTool_ByAB = null;

    public Dictionary<string, Dictionary<string, Texture2D>> CarColorTex;        // 车体颜色柜台贴图

    public Dictionary<string, AudioClip> HotPointSound;                 // 热点声音

    public Dictionary<string, Texture2D> HotPointTex;                   // 热点贴图

    public string HotPointStr;                                          // 热点窗体信息集

    public Dictionary<string, Texture2D> InteriorTex;                   // 车室内资源

    public Dictionary<string, string> DriveMoviePath;                    // 预约试驾资源地址

    /// <summary>
    /// 资源的初始加载工作
    /// </summary>
    public override void Init()
    {
        // checkStep starts at zero and is raised once for each CheckSource event.
        checkStep = 0;
        checkStepMax = 8 + 1;

        loadState = new LoadState();

        // The tool is created before the listener is added, because every CheckSource case except
        // "Manifest" and "Scene" uses it.
        loadSourceTool_ByAB = new LoadSourceTool_ByAB_VR(this);
        lsTool_ByAB = loadSourceTool_ByAB as LoadSourceTool_ByAB_VR;

        InitSourceDics();
        NetWorkState();

        // Added last, so the first event already finds the dictionaries and tool in place.
        EventManager.Instance().AddListener<CheckSourceEvent>("CheckSource", CheckSourceCallBack);
    }

    /// <summary>
    /// 初始化资源组
    /// </summary>
    public override void InitSourceDics()
    {
        CarColorTex = new Dictionary<string, Dictionary<string, Texture2D>>();
        HotPointSound = new Dictionary<string, AudioClip>();
        HotPointTex = new Dictionary<string, Texture2D>();
        HotPointStr = string.Empty;
        InteriorTex = new Dictionary<string, Texture2D>();
        DriveMoviePath = new Dictionary<string, string>();

        Tool.Instance().UnloadResources();
    }

    /// <summary>
    /// 清空资源组
    /// </summary>
    public override void ClearSourceDics()
    {
        CarColorTex.Clear();
        HotPointSound.Clear();
        HotPointTex.Clear();
        HotPointStr = string.Empty;
        InteriorTex.Clear();
        DriveMoviePath.Clear();

        // After clearing, lsTool_ByAB is null, so Init must run again before another CheckSource
        // event uses it.
        lsTool_ByAB = null;

        Tool.Instance().UnloadResources();
    }

    /// <summary>
    /// 本函数用于检查资源文件是否下载下来
    /// </summary>
    public override void CheckSourceCallBack(EventBase e)
    {
        CheckSourceEvent ev = e as CheckSourceEvent;
        string url = string.Empty;
        switch (ev.SourceType)
        {
            // 下载ab包
            case "First":
                InitloadStep();
                loadState.ControlProgressUpdate(true);
                Tool.Instance().StartCustomCoroutine(lsTool_ByAB.LoadBundleManifest());
                break;
            case "Manifest":
                url = GlobalControl.UrlAll;
                DataManager.Instance().LoadFile(url, DataConvertType.CarType.ToString());   // 下载全车型数据表
                loadState.SingleProgress = 1;
                break;
            case "Table":
                // Each '*'-separated bundle name gets the colour path prefixed and the list is
                // joined again with '*'. For example, "a*b" with path "P/" becomes "P/a*P/b".
                string[] strs = GlobalControl.CarColorBundleName_VR.Split(new char[] { '*' });
                url = string.Empty;
                for (int i = 0; i < strs.Length; i++)
                {
                    url += GlobalControl.CarColorBundlePath_VR + strs[i];
                    if (i < strs.Length - 1)
                    {
                        url += "*";
                    }
                }
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Texture_CarColor_DownLoadCallBack, SourceType.CarColor.ToString(), url);
                break;
            case "CarColor":
                url = GlobalControl.HotPointTextureBundlePath + GlobalControl.HotPointTextureBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Texture_HotPoint_DownLoadCallBack, SourceType.HotPointTexture.ToString(), url);
                break;
            case "HotPointTexture":
                url = GlobalControl.HotPointFormBundlePath + GlobalControl.HotPointFormBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Form_HotPoint_DownLoadCallBack, SourceType.HotPointForm.ToString(), url);
                break;
            case "HotPointForm":
                url = GlobalControl.InteriorTextureBundlePath + GlobalControl.InteriorTextureBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.InteriorTexture_DownLoadCallBack, SourceType.InteriorTexture.ToString(), url);
                break;
            case "InteriorTexture":
                url = GlobalControl.DriveMovieBundlePath + GlobalControl.DriveMovieBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Movie_BookDrive_DownLoadCallBack, SourceType.TestDrive.ToString(), url);
                break;
            case "TestDrive":
                url = GlobalControl.SceneBundlePath + GlobalControl.AppMode.ToLower() + GlobalControl.SceneBundleName;
                lsTool_ByAB.CheckSourceByAB(lsTool_ByAB.Scene_DownLoadCallBack, SourceType.Scene.ToString(), url);
                break;
            case "Scene":
                JudgeCheck();
                break;
        }

        // The counter also rises for a SourceType that matches no case.
        checkStep++;
        loadState.SourceIndex = checkStep;
    }
}
