/*
 * Finds, compares and loads AssetBundles for the current app mode, from the network or from the
 * local copy under persistentDataPath. LoadBundleManifest must run first: it fills the network and
 * local manifests and fires a "Manifest" CheckSource event. CheckSourceByAB then splits a bundle
 * list, and CheckSource picks one manifest by comparing hashes and asking the user when needed.
 * LoadResource loads the listed bundles one per coroutine, in order, through the shared
 * SourceIndex/SourceMax counters, and fires a CheckSource event named by callBackName after the
 * last one. SaveLocalManifest writes the downloaded manifest bytes to the path the local load
 * reads next time.
 */
using UnityEngine; 
using System.Collections; 
using System.IO; 
using System; 
using AssetBundles;

public class LoadSourceTool_ByAB
{     
    /// <summary>
    /// Called once per loaded bundle with the WWW holding it; the flag comes from
    /// SourceManager.IsCheckedSourceDic for the current mode.
    /// </summary>
    public delegate void DownLoadCallBack(WWW load, bool isLoad = false); 
     
    protected LoadSourceBase loadSource;  

    /// <summary>
    /// Manifest the loads actually use; CheckSource sets it to either bundleManifest_Local or
    /// bundleManifest_Net, and LoadResource picks the URL by comparing against those two
    /// references.
    /// </summary>
    public AssetBundleManifest bundleManifest; 
    public AssetBundleManifest bundleManifest_Local; 
    public AssetBundleManifest bundleManifest_Net;

    /// <summary>
    /// Raw bytes of the network manifest bundle, kept so SaveLocalManifest can write them to disk;
    /// stays null when the network step is skipped.
    /// </summary>
    protected byte[] manifestBytes;

    /// <summary>
    /// SourceIndex is the next bundle to load and SourceMax the bundle count; both are reset by
    /// CheckSourceByAB and advanced by LoadResource.
    /// </summary>
    protected int SourceIndex;
    protected int SourceMax;

    /// <summary>
    /// Seconds waited for the network manifest; reset before each download.
    /// </summary>
    private float CountTime = 0;

    /// <summary> 
    /// 下载Manifest文件 
    /// </summary> 
    /// <returns></returns> 
    public IEnumerator LoadBundleManifest()
    {
        // A NetSelect of 0 skips the network entirely and forbids refreshing, so only the local
        // manifest is read.
        if (GlobalControl.NetSelect == 0)
        {
            loadSource.IsAllowRefresh = 0; 
        }
        else
        {
            string url = GlobalControl.UrlAll + Utility.GetPlatformName();
            WWW bundle= new WWW(url + "/" + Utility.GetPlatformName());

            CountTime = 0;

            // Adds up frame time while the download is unfinished; after more than 5 seconds it
            // disposes the request, forces NetSelect to 0 and restarts this coroutine, which then
            // takes the local-only path.
            while (bundle.progress < 1)
            {
                CountTime += Time.deltaTime;
                if (CountTime > 5)
                {
                    bundle.Dispose();
                    GlobalControl.NetSelect = 0;
                    Tool.Instance().StartCoroutine(LoadBundleManifest());
                    yield break;
                }
                yield return null;
            }

            yield return bundle;

            if (bundle.error != null) { AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack"); yield break; }

            manifestBytes = bundle.bytes;

            // Unload(false) frees the bundle's data but keeps the manifest object loaded from it.
            bundleManifest_Net = bundle.assetBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");

            bundle.assetBundle.Unload(false);
        }

        string urlLocal = "file:///" + Application.persistentDataPath + "/" + GlobalControl.AppMode;
        WWW bundleLocal = new WWW(urlLocal + "/" + Utility.GetPlatformName());

        yield return bundleLocal;

        // A missing local manifest is tolerated when online (it only forces a refresh later), but
        // offline there is nothing to load, so an alert is shown and the coroutine stops.
        if (bundleLocal.error != null)
        {
            bundleManifest_Local = null;
            if (GlobalControl.NetSelect == 0) { AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack"); yield break; }
        }
        else
        {
            bundleManifest_Local = bundleLocal.assetBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");

            bundleLocal.assetBundle.Unload(false);
        }               

        loadSource.loadState.SingleProgress = 1;

        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Manifest"));
    }


    /// <summary> 
    /// 检查文件更新条件 
    /// </summary> 
    /// <param name="callBack"></param> 
    public void CheckSourceByAB(DownLoadCallBack callBack, string callBackName, string bundlePathName) 
    {

        // Names are separated by '*'; each name without "scene" gets the CAR_ID folder in front,
        // so "body*scene1" becomes CAR_ID + "/body" and "scene1".
        string[] bundleToLoad = bundlePathName.Split('*');

        for(int i = 0;i < bundleToLoad.Length;i++)
        {
            if (!bundleToLoad[i].Contains("scene")) { bundleToLoad[i] = GlobalControl.CAR_ID + "/" + bundleToLoad[i]; }
        }

        SourceMax = bundleToLoad.Length;
        SourceIndex = 0;

        // -1 marks the refresh decision as not yet made until CheckSource sets it to 0 or 1.
        loadSource.IsNeedRefresh = -1; 
        loadSource.loadState.SingleProgress = 0;

        Tool.Instance().StartCustomCoroutine(CheckSource(callBack, callBackName, bundleToLoad));
    } 
     
     
    private IEnumerator CheckSource(DownLoadCallBack callBack, string callBackName, string[] bundlePathName) 
    { 
        if (GlobalControl.NetSelect == 0)
        {
            loadSource.IsAllowRefresh = 0;
            loadSource.IsNeedRefresh = 0;

            // Offline, the local manifest is the only source; without it the load cannot continue.
            if (bundleManifest_Local == null) 
            {
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["WithoutSource"].Head, GlobalControl.DocumentDic["WithoutSource"].Content, "GoBack");
                yield break; 
            }             

            bundleManifest = bundleManifest_Local;
        }

        // Every bundle of the set is compared. The manifest chosen here is then used for all of
        // them.
        if (bundleManifest_Local == null)
        {
            loadSource.IsNeedRefresh = 1;
            bundleManifest = bundleManifest_Net;
        }
        else if(bundleManifest_Local != null && bundleManifest_Net != null)
        {
            // The local manifest is reused only if every bundle in the set has the same hash in
            // both manifests; one differing bundle makes the whole set need a refresh.
            if (Array.TrueForAll(bundlePathName, name => bundleManifest_Net.GetAssetBundleHash(name) == bundleManifest_Local.GetAssetBundleHash(name)))
            {
                loadSource.IsNeedRefresh = 0;
                bundleManifest = bundleManifest_Local;
            }
            else { loadSource.IsNeedRefresh = 1; } 
        }

        if (loadSource.IsNeedRefresh == 1)
        {               
            // IsAllowRefresh decides what happens on a needed refresh: 0 keeps the local manifest,
            // 1 switches to the network one, -1 asks the user first.
            if (loadSource.IsAllowRefresh == 0)
            {
                bundleManifest = bundleManifest_Local;

                if (bundleManifest_Local == null) 
                {
                    AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["WithoutSource"].Head, GlobalControl.DocumentDic["WithoutSource"].Content, "GoBack");
                    yield break; 
                }
            }
            else if (loadSource.IsAllowRefresh == 1) { bundleManifest = bundleManifest_Net; }
            else if (loadSource.IsAllowRefresh == -1)
            {
                AlertUI.Instance.IsAgree = -1;
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head, GlobalControl.DocumentDic["NeedRefresh"].Content, "IsAllowRefresh");

                // Waits frame by frame until the alert changes IsAgree, then reruns CheckSource so
                // the choice is evaluated again with the current IsAllowRefresh.
                while (AlertUI.Instance.IsAgree == -1) { yield return null; }

                Tool.Instance().StartCustomCoroutine(CheckSource(callBack, callBackName, bundlePathName));
                 
                yield break;
            }
        } 
         
        Tool.Instance().StartCustomCoroutine(LoadResource(callBack, callBackName, bundlePathName)); 
    } 
     
     
    protected IEnumerator LoadResource(DownLoadCallBack callBack, string callBackName, string[] bundlePathName) 
    { 
        string url = string.Empty;

        // Network and local bundles sit under different roots; the chosen manifest decides which
        // one is used.
        if (bundleManifest == bundleManifest_Net) { url = GlobalControl.UrlAll + Utility.GetPlatformName(); } 
        else if (bundleManifest == bundleManifest_Local) { url = "file:///" + Application.persistentDataPath + "/" + GlobalControl.AppMode; } 
         
        Hash128 hash = bundleManifest.GetAssetBundleHash(bundlePathName[SourceIndex]); 
        // The manifest hash is passed so the cache returns a stored copy only when it matches that
        // hash.
        WWW load = WWW.LoadFromCacheOrDownload(url + "/" + bundlePathName[SourceIndex], hash, 0); 
        yield return load;

        if (load.error != null) 
        { 
            // A failed network load ends with an alert; a failed local load clears the local
            // manifest and reruns CheckSource, which then switches to the network manifest because
            // the local one is null.
            if (bundleManifest == bundleManifest_Net) { AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack"); } 
            else 
            { 
                loadSource.IsNeedRefresh = 1; 
                bundleManifest_Local = null; 
                Tool.Instance().StartCustomCoroutine(CheckSource(callBack, callBackName, bundlePathName)); 
            } 

            yield break; 
        }

        // Equals (SourceIndex + 1) / SourceMax; with 4 bundles and SourceIndex 1 it gives 0.25 +
        // 0.25 = 0.5.
        loadSource.loadState.SingleProgress = SourceIndex / (float)SourceMax + 1 * (1f / SourceMax);

        // Incremented before the callback, so loadedBundleName is the bundle just loaded.
        ++SourceIndex;
        string loadedBundleName = bundlePathName[SourceIndex - 1];         
         
        if (callBack != null)
        {
            if (load.error != null) { Debug.LogError(loadedBundleName + " null"); }
            else { callBack(load, loadSource.SourceManager.IsCheckedSourceDic[GlobalControl.AppMode + GlobalControl.AppModeNote]); }
        }


        loadSource.loadState.SingleProgress = 1;

        if (load.error == null) { load.assetBundle.Unload(false); }

        // Each call loads one bundle and starts the next, so bundles load strictly in list order;
        // the completion event fires once SourceIndex reaches SourceMax.
        if (SourceIndex == SourceMax) { EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent(callBackName));  } 
        else { Tool.Instance().StartCustomCoroutine(LoadResource(callBack, callBackName, bundlePathName)); } 
    }

    /// <summary> 
    /// 保存ManifestFile文件到本地 
    /// </summary> 
    public virtual void SaveLocalManifest() 
    { 
        // Writes to persistentDataPath/AppMode/platform name, the same path LoadBundleManifest
        // reads, so the next run compares against this manifest.
        if (manifestBytes != null) 
        { 
            Directory.CreateDirectory(Application.persistentDataPath + "/" + GlobalControl.AppMode); 
            File.WriteAllBytes(Application.persistentDataPath + "/" + GlobalControl.AppMode + "/" + Utility.GetPlatformName(), manifestBytes); 
        } 


        // Marks the current mode plus note as "1" in SceneUsageDic, then rewrites SceneSelect.txt
        // with one "key<TAB>value" line per entry.
        string sceneSelect = string.Empty; TableManager.Instance().SceneUsageDic[GlobalControl.AppMode + GlobalControl.AppModeNote] = "1";

        foreach (var item in TableManager.Instance().SceneUsageDic) { sceneSelect += item.Key + "\t" + item.Value; sceneSelect += "\n"; }

        File.WriteAllText(Application.persistentDataPath + "/SceneSelect.txt", sceneSelect);
    } 
} 
