/*
 * Sets up the looping test-drive video. Start publishes the static instance, and Init points the
 * VideoPlayer at the file stored by the active loader, routes its audio to this object's
 * AudioSource and stops background music in Movie mode.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerControl : MonoBehaviour
{
    public static VideoPlayerControl instance;
    public VideoPlayer videoPlayer;
    [SerializeField]
    string foldPath;
    [SerializeField]
    string format = ".mp4";
    public string videoName = string.Empty;

    void Start()
    {
        instance = this;
        Init();
    }
    public void Init()
    {
        if (videoPlayer == null)
        {
            videoPlayer = GetComponent<VideoPlayer>();
        }
        videoPlayer.url = GetFilePath(foldPath, videoName, format);
        videoPlayer.controlledAudioTrackCount = 1;
        // Track 0 goes to the AudioSource on this object, which must be present.
        videoPlayer.SetTargetAudioSource(0, gameObject.GetComponent<AudioSource>());
        videoPlayer.isLooping = true;
        if (string.IsNullOrEmpty(GlobalControl.AppMode) == false && GlobalControl.AppMode.Equals("Movie"))
        {
            BGMusicManager.Instance().StopSound();
        }

    }
    private string GetFilePath(string foldPath, string fileName, string fileFormat = ".mp4")
    {
        string str = string.Empty;
        // The DriveMoviePath entry must already be stored, or the lookup throws. With neither
        // loader active, the result is just the format.
        if (LoadSourceManager.Instance().CurrentLoadSource is LoadSource_VR)
        {
            str = (LoadSourceManager.Instance().CurrentLoadSource as LoadSource_VR).DriveMoviePath[GlobalControl.DriveMovieName];
        }
        else if (LoadSourceManager.Instance().CurrentLoadSource is LoadSource_Movie)
        {
            str = (LoadSourceManager.Instance().CurrentLoadSource as LoadSource_Movie).DriveMoviePath[GlobalControl.DriveMovieName];
        }
        str += fileFormat;
        return str;
    }
}
