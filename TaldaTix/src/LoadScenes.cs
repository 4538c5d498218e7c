using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene of the downloaded scene bundle for the current mode. The Unity scene is named
/// after AppMode ("AR", "VR", "Movie", as MySceneName) and is loaded beside the "Loading" scene,
/// which the mode's scene unloads itself (VRScene.wait).
/// </summary>
public class LoadScenes : MonoBehaviour
{
    /// <summary>
    /// The load is requested before the first yield: SceneSelect starts this from the bundle's
    /// download callback, and the bundle is unloaded right after that callback.
    /// </summary>
    public IEnumerator StartLoad()
    {
        string asset = GlobalControl.AppMode + "tool";
        LoadState loadState = LoadSourceManager.Instance().CurrentLoadSource.loadState;
        loadState.StartLoad(asset);
        AsyncOperation async = SceneManager.LoadSceneAsync(GlobalControl.AppMode, LoadSceneMode.Additive);
        yield return async;
        // FinishLoad changes MySceneManager to the mode's scene (ChangeScene without loading).
        loadState.FinishLoad(asset);
    }
}
