/*
 * Parses a JSON string of IDs into global settings and then starts downloading the matching car
 * assets. SetID requires carid and appid, and shows an alert and stops if either is missing.
 * LoadCar starts GetUrl through Tool.Instance(), and GetUrl waits one frame before starting
 * DownLoadQueue on this component. DownLoadQueue waits until the current load source reports
 * finished, then hands the URL, car ID and prefab name to LoadAssets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class CarSelect : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so it holds the most recently woken instance.
    /// </summary>
    public static CarSelect Instance;

    /// <summary>
    /// Copies of the two global IDs, refreshed only after SetID succeeds.
    /// </summary>
    public string testCarID;
    public string testMediaID;
    void Awake()
    {
        Instance = this;

    }

    public void CarSelectStart()
    {

    }
    public void SetID(string jsonid)
    {
        Debug.Log(jsonid);
        // Null or empty input ends here with an alert, and no global value is changed.
        if (string.IsNullOrEmpty(jsonid))
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }
        SetID ID = ReadFileTool.JsonToClass<SetID>(jsonid);
        if (!string.IsNullOrEmpty(ID.carid))
        {
            // CAR_ID is stored before appid is checked, so JSON with a carid but no appid still
            // updates CAR_ID before the alert and return.
            GlobalControl.CAR_ID = ID.carid;
        }
        else
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }
        if (!string.IsNullOrEmpty(ID.appid))
        {
            GlobalControl.appId = ID.appid;
        }
        else
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }
        Debug.Log(GlobalControl.CAR_ID);
        Debug.Log(GlobalControl.appId);
        // Optional fields: an empty value keeps whatever name or phone was stored before.
        if (!string.IsNullOrEmpty(ID.username))
            GlobalControl.userName = ID.username;
        if (!string.IsNullOrEmpty(ID.userphone))
            GlobalControl.tele = ID.userphone;
        testCarID = GlobalControl.CAR_ID;
        testMediaID = GlobalControl.appId;
        // The back button is enabled only once both required IDs are set.
        GameObject.Find("ButtonBacktoapp").GetComponent<Button>().enabled = true;
        LoadCar();
        Debug.Log("车辆ID：" + GlobalControl.CAR_ID + " ，媒体ID：" + GlobalControl.appId);
    }




    /// <summary>
    /// The argument is ignored; the load always uses GlobalControl.CAR_ID.
    /// </summary>
    public void GetCarMethod(string carIDandmediaID)         //获取小车方法
    {
        LoadCar();
    }

    void LoadCar()     //开始下载小车
    {
        Tool.Instance().StartCustomCoroutine(GetUrl());
    }
    protected IEnumerator GetUrl()
    {
        yield return null;

        StartCoroutine(DownLoadQueue(GlobalControl.CAR_ID));
    }

    IEnumerator DownLoadQueue(string carID)
    {
        LoadAssets loadAssets = GetComponent<LoadAssets>();
        if (loadAssets == null)
        {
            loadAssets = gameObject.AddComponent<LoadAssets>();
        }
        // Polls every 0.05 s until LoadState.FinishLoad sets isFinishLoad, so this download never
        // overlaps another part's load.
        while (!LoadSourceManager.Instance().CurrentLoadSource.loadState.isFinishLoad)
        {
            yield return new WaitForSeconds(0.05f);
        }
        // The prefab name is the car ID with "Prefab" appended, so an ID of "A1" gives "A1Prefab".
        StartCoroutine(loadAssets.StartLoad(GlobalControl.UrlAll, carID, carID + "Prefab"));
    }
}
