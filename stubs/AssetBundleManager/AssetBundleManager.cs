// Stand-in for the AssetBundleManager of Unity's AssetBundle sample, as the project extends it: it watches the downloads handed to it
// by bundle name, keeps the bundles they load, unloads them on request, and holds the flag for the car bundle's decryption.
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleManager : MonoBehaviour
    {
        public static bool isAnalysisFinish;

        static AssetBundleManager instance;
        static Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW>();
        static Dictionary<string, AssetBundle> m_LoadedAssetBundles = new Dictionary<string, AssetBundle>();

        public static void AddDownload(string assetBundleName, WWW download)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AssetBundleManager");
                instance = go.AddComponent<AssetBundleManager>();
                DontDestroyOnLoad(go);
            }
            isAnalysisFinish = false;
            m_DownloadingWWWs[assetBundleName] = download;
        }

        void Update()
        {
            List<string> finished = new List<string>();
            foreach (KeyValuePair<string, WWW> item in m_DownloadingWWWs)
            {
                if (item.Value.isDone) finished.Add(item.Key);
            }
            foreach (string name in finished)
            {
                WWW download = m_DownloadingWWWs[name];
                m_DownloadingWWWs.Remove(name);
                if (download.error != null)
                {
                    Debug.LogError("Failed downloading bundle " + name + ": " + download.error);
                    continue;
                }
                // Encrypted data (the car's .bytes file) is no bundle until its caller decrypts it; only bundles are kept.
                if (download.url.EndsWith(".bytes")) continue;
                AssetBundle bundle = download.assetBundle;
                if (bundle != null) m_LoadedAssetBundles[name] = bundle;
            }
        }

        public static void UnloadAllAssetBundle()
        {
            Unload(true);
        }

        public static void UnloadAllAssetBundleWithoutScene()
        {
            Unload(false);
        }

        // Scene bundles are told by name, as the project's loaders tell them ("scene" in the name).
        static void Unload(bool withScene)
        {
            List<string> names = new List<string>(m_LoadedAssetBundles.Keys);
            foreach (string name in names)
            {
                if (!withScene && name.Contains("scene")) continue;
                m_LoadedAssetBundles[name].Unload(false);
                m_LoadedAssetBundles.Remove(name);
            }
            names = new List<string>(m_DownloadingWWWs.Keys);
            foreach (string name in names)
            {
                if (!withScene && name.Contains("scene")) continue;
                m_DownloadingWWWs.Remove(name);
            }
            isAnalysisFinish = false;
        }
    }
}
