/*
 * Keeps a single instance and downloads scenes once the current load finishes. DownloadScene
 * starts DownLoadQueue, which reuses or adds LoadScenes, polls every 0.05 s for isFinishLoad, then
 * starts LoadScenes.StartLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneSelect : MonoBehaviour
{
    public static SceneSelect Instance;
 
    [HideInInspector]
    void Awake()
    {
        // A later copy destroys its own GameObject, so the first instance stays.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        
    }

    public void SceneSelectStart()
    {

    }
    protected IEnumerator GetUrl()
    {
        yield return null;
        StartCoroutine(DownLoadQueue());
    }

    public void DownloadScene()
    {
        StartCoroutine(DownLoadQueue());
    }

    IEnumerator DownLoadQueue()
    {
        LoadScenes loadScenes = GetComponent<LoadScenes>();
        if (loadScenes == null)
        {
            loadScenes = gameObject.AddComponent<LoadScenes>();
        }
        while (!LoadSourceManager.Instance().CurrentLoadSource.loadState.isFinishLoad)
        {
            yield return new WaitForSeconds(0.05f);
        }
        StartCoroutine(loadScenes.StartLoad());
    }
}
