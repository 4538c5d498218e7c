/*
 * Scene selection list. Start finds the AR, VR, BookDrive and Movie_1 cells under SelectMask/Grid,
 * wires each cell's Yes and DownLoad buttons to OnClickMethod, and wires hover on the cell to its
 * Select highlight. Init runs InitSceneSelectIcon, which creates a default SceneSelect.txt if it
 * is missing and hands the text to DataManager. It then reads TableManager's SceneUsageDic to show
 * either DownLoad or Yes for each scene. A click unloads all asset bundles, sets
 * GlobalControl.AppMode and switches the load source for the chosen cell, or opens the BookDrive
 * page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// 场景列表
/// </summary>
public class SelectCanvas : MonoBehaviour
{
    protected Transform GridParent;
    protected Transform ARScene;
    protected Transform VRScene;
    protected Transform BookDrive;
    protected Transform Movie_1;

    Transform BtnBack;
    [HideInInspector]
    public Transform CurrentSelect;

    void Start()
    {
        GridParent = transform.Find("SelectMask/Grid");
        ARScene = GridParent.Find("AR");
        VRScene = GridParent.Find("VR");
        BookDrive = GridParent.Find("BookDrive");
        Movie_1 = GridParent.Find("Movie_1");
        BtnBack = transform.Find("BtnBack");
        EventTriggerListener.Get(BtnBack.gameObject).onClick = OnBtnBackClick;
        for (int i = 0; i < GridParent.childCount; i++)
        {
            // Every grid child needs Yes and DownLoad children, or Find returns null and this line
            // throws. Handlers are added with +=, so handlers already attached are kept.
            EventTriggerListener.Get(GridParent.GetChild(i).Find("Yes").gameObject).onClick += OnClickMethod;
            EventTriggerListener.Get(GridParent.GetChild(i).Find("DownLoad").gameObject).onClick += OnClickMethod;
            EventTriggerListener.Get(GridParent.GetChild(i).gameObject).onEnter += OnEnter;
            EventTriggerListener.Get(GridParent.GetChild(i).gameObject).onExit += OnExit;
        }
    }
    public virtual void Init()
    {
        StartCoroutine(InitSceneSelectIcon());
    }
    /// <summary>
    /// 初始化未下载场景以及已下载场景
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator InitSceneSelectIcon()
    {
        string path = Application.persistentDataPath + "/SceneSelect.txt";
        if (!File.Exists(path))
        {
            // Default file: a tab-separated name and flag on each line, with all three scenes
            // flagged "0" (not yet downloaded).
            string str = "AR\t0" + "\n" + "VR\t0" + "\n" + "Movie_1\t0";
            File.WriteAllText(path, str);
        }
        WWW www = new WWW("file:///" + path);
        yield return www;
        // On a read error the icons keep their current state and the EventSystem is not
        // re-enabled.
        if (www.error != null)
        {
            yield break;
        }
        DataManager.Instance().AnalyseSimpleStr(www.text, "SceneSelect");
        Transform parent = transform.Find("SelectMask/Grid");
        Dictionary<string, bool> dic = LoadSourceManager.Instance().IsCheckedSourceDic;
        foreach (var item in TableManager.Instance().SceneUsageDic)
        {
            // Ensures an entry for each listed scene: false when absent, and an existing true
            // value is kept.
            dic[item.Key] = (dic.ContainsKey(item.Key) && dic[item.Key]);
            // "0" means not downloaded, so DownLoad is shown and Yes hidden; any other value shows
            // Yes instead.
            bool isDownLoad = item.Value.Equals("0");
            // Every key in the table must name a child of the grid, or Find returns null here.
            parent.Find(item.Key).Find("DownLoad").gameObject.SetActive(isDownLoad);
            parent.Find(item.Key).Find("Select").gameObject.SetActive(false);
            parent.Find(item.Key).Find("SliderProcess").gameObject.SetActive(false);
            parent.Find(item.Key).Find("Yes").gameObject.SetActive(!isDownLoad);
        }
        ENV_SDK.Instance().EventSystem.SetActive(true);
    }
    public virtual void OnClickMethod(GameObject go)
    {
        CurrentSelect = go.transform.parent;
        AssetBundles.AssetBundleManager.UnloadAllAssetBundle();
        // Input is switched off for the load; InitSceneSelectIcon or the BookDrive branch switches
        // it back on.
        ENV_SDK.Instance().EventSystem.SetActive(false);
        if (go.name.Equals("DownLoad"))
        {
            CurrentSelect.Find("DownLoad").gameObject.SetActive(false);
            CurrentSelect.Find("SliderProcess").gameObject.SetActive(true);
        }
        GlobalControl.AppModeNote = string.Empty;
        // AR, VR and BookDrive cells are compared by reference with the transforms found in Start,
        // while Movie cells are matched by name.
        if (CurrentSelect == ARScene)
        {
            GlobalControl.AppMode = "AR";
            EventManager.Instance().ClearEventMgr();
            LoadSourceManager.Instance().ChangeLoadSource<LoadSource_AR>().loadState.Init(CurrentSelect);
        }
        else if (CurrentSelect == VRScene)
        {
            GlobalControl.AppMode = "VR";
            EventManager.Instance().ClearEventMgr();
            LoadSourceManager.Instance().ChangeLoadSource<LoadSource_VR>().loadState.Init(CurrentSelect);
        }
        else if (CurrentSelect.name.Contains("Movie"))
        {
            GlobalControl.AppMode = "Movie";
            // The part of the name after "Movie" becomes the note; for example, "Movie_1" gives
            // "_1".
            GlobalControl.AppModeNote = CurrentSelect.name.Replace(GlobalControl.AppMode, string.Empty);
            EventManager.Instance().ClearEventMgr();
            LoadSourceManager.Instance().ChangeLoadSource<LoadSource_Movie>().loadState.Init(CurrentSelect);
        }
        else if (CurrentSelect == BookDrive)
        {
            // The BookDrive branch changes no load source, so input is re-enabled straight away.
            ENV_SDK.Instance().EventSystem.SetActive(true);
            ENV_SDK.Instance().BookDriveCanvas.GetComponent<BookDrive>().OpenPage();
        }
    }
    private void OnBtnBackClick(GameObject go)
    {
        ENV_SDK.Instance().MelvirixLoginPage.SetActive(true);
    }

    protected void OnEnter(GameObject go)
    {
        go.transform.Find("Select").gameObject.SetActive(true);
    }
    protected void OnExit(GameObject go)
    {
        go.transform.Find("Select").gameObject.SetActive(false);
    }
}
