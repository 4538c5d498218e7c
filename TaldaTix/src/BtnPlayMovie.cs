/*
 * Wires a VR trailer panel. Gazing at Play or Exit arms ButtonMethod through Circle and the click
 * handler, which shows or hides the video sphere. The poster image toggles its AnImage child on
 * each gaze enter and exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

//电影预告片
public class BtnPlayMovie : MonoBehaviour
{
    public GameObject videoSphere;
    public GameObject videoSpheredrive;
    public GameObject BtnPlay;
    public GameObject BtnExit;
    public GameObject MovieImg;

    VideoPlayer videoPlayer;
    private void Awake()
    {
        EventTriggerListener_VR.Get(BtnPlay).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(BtnExit).onEnter = OnEnterMethod;

        EventTriggerListener_VR.Get(MovieImg).onEnter = OnEnterExitMethod;
        EventTriggerListener_VR.Get(MovieImg).onExit = OnEnterExitMethod;
        // Unassigned inspector references fall back to a scene-wide search by object name.
        if (videoSphere == null)
        {
            videoSphere = GameObject.Find("VideoObjects");
        }
        if (videoSpheredrive == null)
        {
            videoSpheredrive = GameObject.Find("videoSpheredrive");
        }
    }
	public void ButtonMethod(GameObject go)
    {
        if (go == BtnPlay)
        {
            //播放
            videoSphere.SetActive(true);
        }
        if (go == BtnExit)
        {
            videoSphere.SetActive(false);
        }
	}

    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
    private void OnEnterExitMethod(GameObject go)
    {
        // Both enter and exit call this, so the child flips on entering and flips back on leaving.
        bool isAn = MovieImg.transform.Find("AnImage").gameObject.activeInHierarchy;
        MovieImg.transform.Find("AnImage").gameObject.SetActive(!isAn);
    }

}
