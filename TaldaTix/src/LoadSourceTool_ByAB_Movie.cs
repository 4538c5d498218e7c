/*
 * Handles downloaded bundles for the movie loader: either extracts the test-drive video into
 * persistent storage and records its path, or starts the scene download.
 */
using UnityEngine;
using System.IO;

public class LoadSourceTool_ByAB_Movie : LoadSourceTool_ByAB
{
    LoadSource_Movie ls_movie;

    public LoadSourceTool_ByAB_Movie(LoadSource_Movie ls)
    {
        loadSource = ls;
        ls_movie = loadSource as LoadSource_Movie;
    }

    public void Movie_BookDrive_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        // Nothing happens unless the bundle actually loaded.
        if (!isLoad)
            return;
        string localpath = Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath + GlobalControl.DriveMovieName;
        // Extraction runs when a refresh is flagged or no local file is found; otherwise the
        // existing file is kept.
        if (loadSource.IsNeedRefresh == 1 || !File.Exists(localpath))
        {
            string[] names = load.assetBundle.GetAllAssetNames();
            TextAsset movieFile = load.assetBundle.LoadAsset<TextAsset>(GlobalControl.DriveMovieName);
            if (!Directory.Exists(Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/" + GlobalControl.DriveMovieBundlePath);
            }
            File.WriteAllBytes(localpath + ".mp4", movieFile.bytes);

        }
        // Stored without the extension; VideoPlayerControl appends ".mp4" when it builds the URL.
        ls_movie.DriveMoviePath[GlobalControl.DriveMovieName] = localpath;
    }

    public void Scene_DownLoadCallBack(WWW load, bool isLoad = false)
    {
        if (!isLoad)
            return;
        SceneSelect.Instance.DownloadScene();
    }
}
