/*
 * AR asset loader built on LoadSourceTool_ByAB. For each bundle, LoadResource_car chooses the
 * local copy under persistentDataPath/AppMode or the remote server, then raises CheckSource
 * events. The tri-state flags IsNeedRefresh and IsAllowRefresh on loadSource (-1 undecided, 0 no,
 * 1 yes), and AlertUI.IsAgree, carry the user's refresh decision between coroutines, which poll
 * them each frame. The callbacks move assets out of loaded bundles into LoadSource_AR's
 * dictionaries and lists. downloadByte fetches the XOR-encrypted car bundle, caches it and
 * decrypts it into analysedAB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class LoadSourceTool_ByAB_AR : LoadSourceTool_ByAB
{
    /// <summary>
    /// True makes downloadByte fetch the car bundle from the server; false makes it read the local
    /// .bytes copy.
    /// </summary>
    private bool isCarNeedRefresh = true;
    /// <summary>
    /// Whether the scene bundle must be refreshed; set only inside LoadResource_car.
    /// </summary>
    private bool isSceneNeedRefresh = false;

    public Dictionary<string, string> carVersion;
    private string newCurrentVersion;

    LoadSource_AR ls_ar;

    /// <summary>
    /// Decrypted car bundle, returned by GetAB; null until downloadByte succeeds.
    /// </summary>
    private AssetBundle analysedAB;

    /// <summary>
    /// Keeps the loader twice: as the base-typed loadSource and as ls_ar, which gives access to the
    /// AR dictionaries and lists.
    /// </summary>
    public LoadSourceTool_ByAB_AR(LoadSource_AR ls)
    {
        loadSource = ls;
        ls_ar = loadSource as LoadSource_AR;
    }

    private IEnumerator LoadResource_car(DownLoadCallBack callBack, string bundlePathName)
    {
        // The car's own bundle, named CAR_ID/CAR_ID, is not loaded here; this branch only settles
        // isCarNeedRefresh and the refresh flags, then signals "Car".
        if (bundlePathName.Equals(GlobalControl.CAR_ID + "/" + GlobalControl.CAR_ID))
        {
            // A car prefab already in the scene means the car is loaded, so the step is just
            // confirmed.
            if (GameObject.Find(GlobalControl.CAR_ID + "Prefab") != null)
            {
                EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Car"));
            }
            else
            {
                // A cached CAR_ID.bytes exists. The car is refreshed only when a refresh is both
                // needed and allowed; while permission is still -1, isCarNeedRefresh keeps its
                // current value.
                if(System.IO.File.Exists(Application.persistentDataPath + "/" + GlobalControl.AppMode + "/" + GlobalControl.CAR_ID + ".bytes"))
                {
                    if (loadSource.IsNeedRefresh == 1)
                    {
                        if (loadSource.IsAllowRefresh == 1)
                        {
                            isCarNeedRefresh = true;
                        }
                        else if (loadSource.IsAllowRefresh == 0)
                        {
                            isCarNeedRefresh = false;
                        }

                        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Car"));
                    }
                    else
                    {
                        isCarNeedRefresh = false;

                        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Car"));
                    }
                }
                else
                {
                    //版本不相同或者当前车型第一次使用的积累
                    loadSource.IsNeedRefresh = 1;
                    isCarNeedRefresh = true;

                    // Without a cached copy the car must come from the server. The code goes on if
                    // allowed, calls BackToApp.BackMethod if refused, and otherwise asks the user.
                    if (loadSource.IsAllowRefresh == 1)
                    {
                        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Car"));
                    }
                    else if (loadSource.IsAllowRefresh == 0)
                    {
                        BackToApp.Instance.BackMethod();
                    }
                    else
                    {
                        AlertUI.Instance.IsAgree = -1;
                        AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,GlobalControl.DocumentDic["NeedRefresh"].Content,"IsAllowRefresh");

                        // Polls the alert answer once per frame; IsAgree was reset to -1 above, so
                        // an older answer is not reused.
                        while (true)
                        {
                            if (AlertUI.Instance.IsAgree == 1)
                            {
                                EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Car"));

                                break;
                            }
                            else if (AlertUI.Instance.IsAgree == 0)
                            {
                                BackToApp.Instance.BackMethod();

                                break;
                            }
                            else
                                yield return null;

                        }
                    }
                }
            }
            yield break;
        }

        string url;

        // The server is used only when a refresh is both needed and allowed; every other
        // combination reads the local folder through a file URL.
        if (loadSource.IsNeedRefresh == 1 && loadSource.IsAllowRefresh == 1)
        {
            url = GlobalControl.UrlAll + Utility.GetPlatformName();
        }
        else
        {
            url = "file:///" + Application.persistentDataPath + "/" + GlobalControl.AppMode;
        }

        // The manifest hash lets LoadFromCacheOrDownload reuse Unity's cached copy when the hash
        // matches and download the bundle otherwise.
        Hash128 hash = bundleManifest.GetAssetBundleHash(bundlePathName);

        WWW load;

        // Scene bundle: nothing is handed to the caller here. This branch settles IsNeedRefresh
        // and isSceneNeedRefresh, then either signals "Scene" or calls BackToApp.BackMethod.
        if (bundlePathName.Contains(GlobalControl.AppMode.ToLower() + GlobalControl.SceneBundleName))
        {
            if (GameObject.Find(GlobalControl.CAR_ID + "Prefab") != null)
            {
                EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Scene"));
            }
            else
            {
                // IsNeedRefresh is set to -1 as a sentinel while SourceExistOrWaitAllowDownload
                // probes the request. The loop below waits until the probe writes 0 or 1 and the
                // request has finished.
                if (loadSource.IsNeedRefresh == 0)
                {
                    isSceneNeedRefresh = false;
                    loadSource.IsNeedRefresh = -1;
                    load = WWW.LoadFromCacheOrDownload(url + "/" + bundlePathName, hash);
                    Tool.Instance().StartCustomCoroutine(SourceExistOrWaitAllowDownload(load));
                    while (true)
                    {

                        if (loadSource.IsNeedRefresh != -1 && load.isDone)
                        {
                            // The request only tests whether the bundle is present, so the bundle
                            // is released at once.
                            if (load.assetBundle != null)
                                load.assetBundle.Unload(false);

                            break;
                        }
                        else
                            yield return null;
                    }
                }
                else if (loadSource.IsNeedRefresh == 1)
                {
                    // When a refresh is needed on entry but refused, the flag is reset to 0 and
                    // the coroutine restarts with the same arguments, so the scene goes through
                    // the local probe path.
                    if (loadSource.IsAllowRefresh == 0)
                    {
                        loadSource.IsNeedRefresh = 0;
                        isSceneNeedRefresh = false;

                        //直接进入界面
                        Tool.Instance().StartCustomCoroutine(LoadResource_car(callBack, bundlePathName));
                        yield break;
                    }
                    else
                    {
                        isSceneNeedRefresh = true;
                    }
                }

                // Reached after the probe, or with IsNeedRefresh 1 on entry. Waits for permission,
                // then calls BackMethod on refusal or signals "Scene". With IsNeedRefresh -1 on
                // entry, both branches are skipped and the code just signals.
                if (loadSource.IsNeedRefresh == 1)
                {
                    isSceneNeedRefresh = true;

                    while (loadSource.IsAllowRefresh == -1)
                    {
                        yield return null;
                    }

                    if (loadSource.IsAllowRefresh == 0)
                    {
                        BackToApp.Instance.BackMethod();
                    }
                    else if (loadSource.IsAllowRefresh == 1)
                    {
                        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Scene"));
                    }
                }
                else if (loadSource.IsNeedRefresh == 0)
                {
                    // A scene refresh flagged earlier follows IsAllowRefresh; while permission is
                    // -1 the flag stays set.
                    if (isSceneNeedRefresh)
                    {
                        if (loadSource.IsAllowRefresh == 1)
                        {
                            isSceneNeedRefresh = true;
                        }
                        else if (loadSource.IsAllowRefresh == 0)
                        {
                            isSceneNeedRefresh = false;
                        }
                    }
                    else
                    {
                        isSceneNeedRefresh = false;
                    }
                    EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Scene"));
                }
                else
                    EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Scene"));
            }
            yield break;
        }

        // Every other bundle is loaded for real. The callback receives the finished request with
        // isLoad false, and progress is set to complete. A successful bundle is then unloaded with
        // Unload(false), which keeps objects already taken from it.
        load = WWW.LoadFromCacheOrDownload(url + "/" + bundlePathName, hash);

        yield return load;

        if (callBack != null)
        {
            callBack(load, false);
        }

        ls_ar.loadState.SingleProgress = 1f;
        if (load.error == null)
            load.assetBundle.Unload(false);
    }

    IEnumerator SourceExistOrWaitAllowDownload(WWW load)
    {
        // Gives the request up to five frames to report any progress.
        int count = 0;
        while (load.progress == 0f && count < 5)
        {
            count++;
            yield return null;
        }

        // A request already past half progress is taken as served from the local cache, so no
        // refresh is needed. Otherwise a refresh is required, and the NeedRefresh alert appears if
        // permission is still -1. Example: progress 0 after five frames gives IsNeedRefresh 1.
        if (load.progress > 0.5f)
        {
            loadSource.IsNeedRefresh = 0;
        }
        else
        {
            loadSource.IsNeedRefresh = 1;
            if (loadSource.IsAllowRefresh == -1)
            {
                AlertUI.Instance.IsAgree = -1;
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head, GlobalControl.DocumentDic["NeedRefresh"].Content, "IsAllowRefresh");
            }
        }
    }

    public override void SaveLocalManifest()
    {
        base.SaveLocalManifest();
    }

    #region CallBack
    /// <summary>
    /// Like every callback below, does nothing unless isLoad is true. Copies CAR_ID_main,
    /// CAR_ID_second and CAR_ID_back into DicTexture, skipping any the bundle lacks.
    /// </summary>
    public void Texture_Interior_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        Texture2D t;
        string name = GlobalControl.CAR_ID + "_";
        t = load.assetBundle.LoadAsset(name + "main") as Texture2D;
        if (t != null)
            ls_ar.DicTexture[name + "main"] = t;

        t = load.assetBundle.LoadAsset(name + "second") as Texture2D;
        if (t != null)
            ls_ar.DicTexture[name + "second"] = t;

        t = load.assetBundle.LoadAsset(name + "back") as Texture2D;
        if (t != null)
            ls_ar.DicTexture[name + "back"] = t;

    }

    public void Texture_CarTest_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        // Unlike the interior callback, stores all six textures even when LoadAsset returns null.
        Texture2D t = load.assetBundle.LoadAsset("Road") as Texture2D;
        ls_ar.DicTexture["Road"] = t;

        t = load.assetBundle.LoadAsset("RoadMask") as Texture2D;
        ls_ar.DicTexture["RoadMask"] = t;

        t = load.assetBundle.LoadAsset("WindTunnel") as Texture2D;
        ls_ar.DicTexture["WindTunnel"] = t;

        t = load.assetBundle.LoadAsset("WindTunnelMask") as Texture2D;
        ls_ar.DicTexture["WindTunnelMask"] = t;

        t = load.assetBundle.LoadAsset("Light_1") as Texture2D;
        ls_ar.DicTexture["Light_1"] = t;

        t = load.assetBundle.LoadAsset("Light_2") as Texture2D;
        ls_ar.DicTexture["Light_2"] = t;
    }

    public void Sound_CarTest_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        // AudioName.CarEngine serves as both the asset name and the DicSound key.
        AudioClip clip = load.assetBundle.LoadAsset(AudioName.CarEngine) as AudioClip;
        ls_ar.DicSound[AudioName.CarEngine] = clip;
    }

    public void Sound_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;
    }

    public void Texture_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        // Each texture in the bundle is keyed by its asset name; a repeated name keeps the last
        // one.
        Texture2D[] ts = load.assetBundle.LoadAllAssets<Texture2D>();
        foreach (var one in ts)
        {
            ls_ar.HotPointTex[one.name] = one;
        }
    }

    public void Form_HotPoint_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        // Stores the raw text of the HotPointInfo asset as HotPointStr.
        ls_ar.HotPointStr = load.assetBundle.LoadAsset("HotPointInfo").ToString();
    }

    public void Form_CarNode_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        string str = load.assetBundle.LoadAsset("CarNodeTable").ToString();
        // Parsed under the name "CarNodeTable", so rows go into CarNodeTableDic; AnalyseStr raises
        // no event.
        DataManager.Instance().AnalyseStr(str, "CarNodeTable");
    }

    public void Form_PriceInfo_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        string str = load.assetBundle.LoadAsset("PriceInfo").ToString();
        // Entries are appended, so a repeat call without InitSourceDics or ClearSourceDics adds
        // them twice; the evaluate and advertise callbacks below behave the same way.
        var priceList = XmlToObj.XmlToPriceListInfo(str).priceList;
        for (int i = 0; i < priceList.Length; i++)
        {
            ls_ar.PriceInfo.Add(new global::PriceInfo(priceList[i].price, priceList[i].info));
        }
    }

    public void Form_EvaluateInfo_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        string str = load.assetBundle.LoadAsset("EvaluateInfo").ToString();
        var evaluateList= XmlToObj.XmlToEvaluateListInfo(str).evaluateList;
        for (int i = 0; i < evaluateList.Length; i++)
        {
            ls_ar.EvaluateInfo.Add(new global::EvaluateInfo(evaluateList[i].info, evaluateList[i].text));
        }
    }

    public void Form_AdvertiseInfo_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        string str = load.assetBundle.LoadAsset("AdvertiseInfo").ToString();
        var advertiseList = XmlToObj.XmlToAdvertiseListInfo(str).advertiseList;
        for (int i = 0; i < advertiseList.Length; i++)
        {
            ls_ar.AdvertiseInfo.Add(new global::AdvertiseInfo(advertiseList[i].info, advertiseList[i].url));
        }
    }

    public void Scene_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;

        SceneSelect.Instance.DownloadScene();
    }

    #endregion

    #region byte

    public void CarBundleDownload(string bundleName)
    {
        Tool.Instance().StartCustomCoroutine(downloadByte(bundleName));
    }

    IEnumerator downloadByte(string bundleName)
    {
        string path = string.Empty;
        // isCarNeedRefresh, set in LoadResource_car, chooses between the local cached file and the
        // server copy at UrlAll/platform/CAR_ID/bundleName.bytes.
        if(isCarNeedRefresh == false)
        {
            path = "file:///" + Application.persistentDataPath + "/" +GlobalControl.AppMode+"/"+ GlobalControl.CAR_ID + ".bytes";

            ls_ar.loadState.LocalLoad();
        }
        else
        {
            path = GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/" + bundleName + ".bytes";

            ls_ar.loadState.WWWLoad();
        }

        WWW m_Download = new WWW(path);
        AssetBundleManager.AddDownload(bundleName, m_Download);
        yield return m_Download;

        // A failed request shows the NoSource alert with the GoBack action and ends the coroutine.
        if (m_Download.error != null)
        {
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }

        byte[] encryptedData = m_Download.bytes;

        // The downloaded bytes are cached while still encrypted, so a later local load goes
        // through the same Decryption.
        if (loadSource.IsNeedRefresh == 1)
        {
            //保存车型ID.bytes
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + GlobalControl.AppMode + "/" + GlobalControl.CAR_ID + ".bytes", encryptedData);
        }

        byte[] decryptedData = Decryption(encryptedData);

        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);

        yield return request;
        //解密过程第二部 从memory转为bundle
        analysedAB = request.assetBundle;

        // A bad local copy gets one retry from the server. isCarNeedRefresh becomes true, so a
        // second failure shows the NoSource alert instead of looping.
        if (analysedAB == null)
        {
            //解密失败 重新下载
            request = null;
            if (isCarNeedRefresh)
            {
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
                yield break;
            }
            isCarNeedRefresh = true;
            CarBundleDownload(GlobalControl.CAR_ID);
        }
        else
        {
            // Set only after analysedAB holds a loaded bundle.
            AssetBundleManager.isAnalysisFinish = true;
        }
    }

    /// <summary>
    /// Works on a copy, so the caller's array, which may just have been written to disk, stays
    /// unchanged.
    /// </summary>
    private byte[] Decryption(byte[] data)
    {
        byte[] dataFinial = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
            dataFinial[i] = data[i];

        string pw = "YOUR_BUNDLE_KEY";
        packXor(dataFinial, dataFinial.Length, pw);
        return dataFinial;
    }

    /// <summary>
    /// XORs each byte in place with the key characters in turn, wrapping to the key's start, and
    /// each char is cast to its low 8 bits. With a three-character key, byte 4 uses key index 1,
    /// because the index resets after 2. Applying it twice with the same key restores the input.
    /// </summary>
    static void packXor(byte[] _data, int _len, string _pstr)
    {
        int totalLength = _len;
        int pwLength = 0;
        for (int i = 0; i < totalLength; i++)
        {
            if (pwLength >= _pstr.Length)
            {
                pwLength = 0;
            }
            _data[i] ^= (byte)_pstr[pwLength++];
        }
    }

    public AssetBundle GetAB()
    {
        return analysedAB;
    }

    #endregion
}
