/*
 * Runs the key-turn sequence that leads into the driving video. A click through the shared Circle
 * hover flow stops the background music and starts Shake, which plays this object's sound, shakes
 * the environment and vibrates the device. StartMovie then hides the interior views and starts the
 * video sphere. isEnter blocks repeat clicks until StartMovie clears it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 钥匙按钮挂载
/// </summary>
public class Carkey : MonoBehaviour
{
    public GameObject videoSpheredrive;

    public GameObject envir;
    AudioSource auds;

    /// <summary>
    /// 防止重复点击
    /// </summary>
    private bool isEnter;

    void Start()
    {
        auds = GetComponent<AudioSource>();
        EventTriggerListener_VR.Get(gameObject).onEnter = OnEnterMethod;
    }

    public void ButtonMethod(GameObject go)
    {
        if (!isEnter)
        {
            isEnter = true;
            BGMusicManager.Instance().StopSound();
            StartCoroutine(Shake());
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    /// <summary>
    /// Timeline from the click: the sound at 0 s, a 0.5 s yaw shake of up to 3 degrees in envir's
    /// local space plus vibration at 0.5 s, and the movie at 3.5 s.
    /// </summary>
    IEnumerator Shake()
    {
        auds.Play();
        yield return new WaitForSeconds(.5f);
        iTween.ShakeRotation(envir, iTween.Hash("amount", new Vector3(0, 3, 0), "space", Space.Self, "time", .5f, "loopType", iTween.LoopType.none));
        Handheld.Vibrate();
        yield return new WaitForSeconds(3);
        StartMovie();
    }

    void StartMovie()
    {
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut("Movie:1");
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(MySceneName.Movie.ToString(), 10f);

        ENV_VR.Instance().InteriorBall.gameObject.SetActive(false);
        ENV_VR.Instance().CarInMenuCanvas.transform.localScale = Vector3.zero;
        Transform player = videoSpheredrive.transform.Find("MovieBall");
        videoSpheredrive.gameObject.SetActive(true);
        player.GetComponent<VideoPlayerControl>().Init();
        player.GetComponent<UnityEngine.Video.VideoPlayer>().Play();
        // The gyroscope script is enabled only when Cardboard VR mode is off.
        ENV_VR.Instance().Head.GetComponent<gyroscope>().enabled = !Cardboard.SDK.VRModeEnabled;
        videoSpheredrive.GetComponent<VideoManager>().btnBack.SetActive(true);

        isEnter = false;
    }
}
