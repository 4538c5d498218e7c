using System.Collections;
using UnityEngine;
using AssetBundles;

/// <summary>
/// Loads a car: its XOR'd bundle (carId.bytes under the bundle root url) is fetched and decrypted
/// by the AR load source's bundle tool, and the car prefab in it is placed in the scene under its
/// own name, where ModelComponent finds it; then the car is set up.
/// </summary>
public class LoadAssets : MonoBehaviour
{
    /// <summary>
    /// While it runs, LoadState.isFinishLoad is false, so CarSelect and SceneSelect queue behind
    /// it. A failed download shows the NoSource alert, which leads back to the app, and this load
    /// never finishes.
    /// </summary>
    public IEnumerator StartLoad(string url, string carId, string prefabName)
    {
        LoadSource_AR loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR;
        loadSource.loadState.StartLoad("car");
        AssetBundleManager.isAnalysisFinish = false;
        loadSource.lsTool_ByAB.CarBundleDownload(carId);
        while (!AssetBundleManager.isAnalysisFinish)
        {
            yield return null;
        }
        GameObject car = Instantiate(loadSource.lsTool_ByAB.GetAB().LoadAsset<GameObject>(prefabName));
        car.name = prefabName;
        loadSource.loadState.FinishLoad("car");
        MyCarManager_AR.Instance().ChangeCar(carId);
    }
}
