/*
 * PICO variant of the scene list for gaze input. Start wires hover on each cell's Yes and DownLoad
 * buttons to OnEnterMethod, which hands the target to Circle as a pending click, and wires hover
 * on the cell itself to the highlight. Init also starts the CircleLoading on the camera canvas
 * before the same file-based icon setup. Icon setup skips table entries that have no cell, and
 * clicks act on VR and Movie cells only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// 场景列表PICO
/// </summary>
public class SelectCanvas_PICO : SelectCanvas
{
    void Start()
    {
        GridParent = transform.Find("SelectMask/Grid");
        VRScene = GridParent.Find("VR");
        Movie_1 = GridParent.Find("Movie_1");
        for (int i = 0; i < GridParent.childCount; i++)
        {
            // Assigning with = replaces any earlier onEnter handler on these buttons, unlike the
            // += used on the cells.
            EventTriggerListener_VR.Get(GridParent.GetChild(i).Find("Yes").gameObject).onEnter = OnEnterMethod;
            EventTriggerListener_VR.Get(GridParent.GetChild(i).Find("DownLoad").gameObject).onEnter = OnEnterMethod;
            EventTriggerListener_VR.Get(GridParent.GetChild(i).gameObject).onEnter += OnEnter;
            EventTriggerListener_VR.Get(GridParent.GetChild(i).gameObject).onExit += OnExit;
        }
    }
    public override void Init()
    {
        ENV_PICOSDK.Instance().MainCamera.Find("CamCanvas").GetComponent<CircleLoading>().Init();
        StartCoroutine(InitSceneSelectIcon());
    }
    /// <summary>
    /// 初始化未下载场景以及已下载场景
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InitSceneSelectIcon()
    {
        string path = Application.persistentDataPath + "/SceneSelect.txt";
        if (!File.Exists(path))
        {
            string str = "AR\t0" + "\n" + "VR\t0" + "\n" + "Movie_1\t0";
            File.WriteAllText(path, str);
        }
        WWW www = new WWW("file:///" + path);
        yield return www;
        if (www.error != null)
            yield break;
        DataManager.Instance().AnalyseSimpleStr(www.text, "SceneSelect");
        Transform parent = transform.Find("SelectMask/Grid");
        Dictionary<string, bool> dic = LoadSourceManager.Instance().IsCheckedSourceDic;
        foreach (var item in TableManager.Instance().SceneUsageDic)
        {
            // Scenes in the table with no cell in this grid are skipped rather than causing a null
            // lookup.
            if (parent.Find(item.Key) == null)
                continue;
            dic[item.Key] = (dic.ContainsKey(item.Key) && dic[item.Key]);
            bool isDownLoad = item.Value.Equals("0");
            parent.Find(item.Key).Find("DownLoad").gameObject.SetActive(isDownLoad);
            parent.Find(item.Key).Find("Select").gameObject.SetActive(false);
            parent.Find(item.Key).Find("SliderProcess").gameObject.SetActive(false);
            parent.Find(item.Key).Find("Yes").gameObject.SetActive(!isDownLoad);
        }
        ENV_PICOSDK.Instance().EventSystem.SetActive(true);
    }
    /// <summary>
    /// pico进入
    /// </summary>
    /// <param name="go"></param>
    private void OnEnterMethod(GameObject go)
    {
        // Circle.instance receives the gazed object and OnClickMethod as its callback, and leaving
        // the button is routed to Circle's OnExitMethod.
        Circle.instance.temp = go;
        Circle.instance.callBack = OnClickMethod;
        EventTriggerListener_VR.Get(go).onClick = OnClickMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
    public override void OnClickMethod(GameObject go)
    {
        CurrentSelect = go.transform.parent;
        AssetBundles.AssetBundleManager.UnloadAllAssetBundle();
        // Unlike the base version, events are cleared for every click before any branch, and the
        // EventSystem is not disabled.
        EventManager.Instance().ClearEventMgr();

        if (go.name.Equals("DownLoad"))
        {
            CurrentSelect.Find("DownLoad").gameObject.SetActive(false);
            CurrentSelect.Find("SliderProcess").gameObject.SetActive(true);
        }
        GlobalControl.AppModeNote = string.Empty;

        if (CurrentSelect == VRScene)
        {
            GlobalControl.AppMode = "VR";
            // The loading circle is re-initialised before the load source changes.
            ENV_PICOSDK.Instance().MainCamera.Find("CamCanvas").GetComponent<CircleLoading>().Init();
            LoadSourceManager.Instance().ChangeLoadSource<LoadSource_VR>().loadState.Init(CurrentSelect);
        }
        else if (CurrentSelect.name.Contains("Movie"))
        {
            GlobalControl.AppMode = "Movie";
            ENV_PICOSDK.Instance().MainCamera.Find("CamCanvas").GetComponent<CircleLoading>().Init();
            // Same note as in the base version; for example, "Movie_1" gives "_1".
            GlobalControl.AppModeNote = CurrentSelect.name.Replace(GlobalControl.AppMode, string.Empty);
            LoadSourceManager.Instance().ChangeLoadSource<LoadSource_Movie>().loadState.Init(CurrentSelect);
        }
    }
}
