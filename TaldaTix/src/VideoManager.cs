/*
 * Shows and hides a video view: StartVideo hides the interior ball, collapses the menu canvas and
 * stops background music, while StopVideo reports leaving the movie to the backend, restores both
 * and parks this object under the car. Gazing at the back button wires its click and Circle's
 * callback to ButtonMethod.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour
{

    public GameObject btnBack;
    public GameObject InteriorBall;
    public GameObject MenuCanvas;

    void Awake()
    { }

    void Start()
    {
        if (btnBack == null)
            btnBack = transform.Find("btnExitMovie").gameObject;
        EventTriggerListener_VR.Get(btnBack).onEnter = OnEnterMethod;
        // Start deactivates this object once its listener is set, so it stays hidden until
        // StartVideo.
        gameObject.SetActive(false);
    }

    public void StartVideo()
    {
        InteriorBall.SetActive(false);
        MenuCanvas.transform.localScale = Vector3.zero;
        btnBack.SetActive(true);
        gameObject.SetActive(true);
        BGMusicManager.Instance().StopSound();
    }

    public void StopVideo()
    {
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(
            "Movie:-1");
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(
        MySceneName.VR.ToString(), 10f);
        InteriorBall.SetActive(true);
        MenuCanvas.transform.localScale = Vector3.one;
        btnBack.SetActive(false);
        this.transform.parent = ENV_VR.Instance().InCar;
        gameObject.SetActive(false);
    }
    
    public void ButtonMethod(GameObject go)
    {
        StopVideo();
        ENV_VR.Instance().Head.GetComponent<gyroscope>().enabled = false;//关闭陀螺仪
        BGMusicManager.Instance().PlaySound();
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;//设置回调
        // Handlers are attached on each enter, so both a click and the Circle callback lead to the
        // same ButtonMethod.
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
        
    }
}
