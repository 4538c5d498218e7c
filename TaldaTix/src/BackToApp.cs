/*
 * Handles the back button and the Escape key. On Android it finishes the host activity directly.
 * In the editor and on iOS it tears down the AR content and, on device only, asks the native side
 * to quit. Instance is set in Start, and an extra copy removes its own component in Awake if an
 * instance already exists.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using AssetBundles;

public class BackToApp : MonoBehaviour
{
    public static BackToApp Instance;
    /// <summary>
    /// Bound to a native symbol linked into the iOS player, and reached only outside the editor.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "UnityRequestQuit")]
    private static extern void UnityRequestQuit();

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(transform.GetComponent<BackToApp>());
        }
    }
    void Start()
    {
        Instance = this.GetComponent<BackToApp>();
    }
    public void BackMethod()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            StartCoroutine(WaitUIclose());
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AndroidBackApp();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(WaitUIclose());
        }
        // On every platform the button is disabled and turned 90 degrees about X.
        // AllResources.ObjPosition later sets its angles back to zero.
        transform.GetComponent<UnityEngine.UI.Button>().enabled = false;
        transform.localEulerAngles = new Vector3(90,0,0);
    }

    IEnumerator WaitUIclose()
    {
        // Releases things in this order: car, AR scene, asset bundles, the Gyro Control object
        // that GyroCam creates, events and resources, then a garbage collection. The quit call
        // comes one second later.
        if (MyCarManager_AR.Instance().CurrentCar != null)
        {
            MyCarManager_AR.Instance().CurrentCar.DestroyCar();
        }
        if (SceneManager.GetSceneByName("SceneAR").isLoaded)
        {
            SceneManager.UnloadSceneAsync("SceneAR");
        }
        AssetBundleManager.UnloadAllAssetBundle();
        Destroy(GameObject.Find("Gyro Control"));
        EventManager.Instance().ClearEventMgr();
        Tool.Instance().UnloadResources();
        System.GC.Collect();
        yield return new WaitForSeconds(1f);
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        { 
            yield break;
        }
        UnityRequestQuit();
    }

    public void BackBtnHideShow(bool isshow) {
        if (GameObject.Find("Canvas_SDK") != null)
        {
            GameObject.Find("Canvas_SDK").transform.Find("ButtonBacktoapp").gameObject.SetActive(isshow);
        }
        Debug.Log("btn Back To App = " + isshow);
    }

    public void Update()
    {
        // Escape is the key the Android back button reports; it goes back as the button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackMethod();
        }

    }
    void AndroidBackApp()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("finish");
    }

}
