/*
 * Runs the in-car background music and places its button panel. Start creates a looping
 * AudioSource under the Music node, then binds one enter handler to the panel's own button and to
 * every child of musicBtnGroup. That handler picks the click action from the hovered object's name
 * (toggle the list, pause or play, or switch track) and stores it on the shared Circle instance
 * together with the object. Pause and UnPause let other scripts silence the music while an info
 * panel is open, and OnEnable moves the parent to the "main" anchor when enabled outside the car.
 */
using UnityEngine;

/// <summary>
/// 改变背景音乐Btn
/// </summary>
public class BtnChangeMusic : MonoBehaviour
{
    public GameObject musicBtnGroup;
    public AudioSource audio;

    //背景音乐父物体的坐标数组
    public Transform[] transPoints;

    /// <summary>
    /// OnEnable runs before Start, so this relies only on transPoints set in the inspector.
    /// </summary>
    void OnEnable()
    {
        if (!GlobalControl.InCar)
            SetPosition("main");
    }

    void Start()
    {
        InitAudioSource();

        //打开音乐播放列表
        EventTriggerListener_VR.Get(this.gameObject).onEnter = OnEnterMethod;
        //暂停/开始背景音乐
        EventTriggerListener_VR.Get(musicBtnGroup.transform.GetChild(0).gameObject).onEnter = OnEnterMethod;

        // Starts at 1 because child 0, the pause/play button, is registered just above.
        for (int i = 1; i < musicBtnGroup.transform.childCount; i++)
        {
            //切换背景音乐
            EventTriggerListener_VR.Get(musicBtnGroup.transform.GetChild(i).gameObject).onEnter = OnEnterMethod;
        }
    }

    private void InitAudioSource()
    {
        GameObject MusicManager = new GameObject("MusicManager");
        MusicManager.transform.SetParent(TransformHelper.FindChild(ENV_VR.Instance().Control.transform, "Music"));
        // The field is replaced here, so an AudioSource assigned in the inspector is no longer
        // used after Start.
        audio = MusicManager.AddComponent<AudioSource>();
        audio.clip = Resources.Load<AudioClip>("VR/Sounds/IncarMusic/Music01");
        audio.Play();
        audio.loop = true;
        audio.volume = 0.1f;
    }

    /// <summary>
    /// 暂停或者播放
    /// </summary>
    void BtnPauseMusicMethod(GameObject go)
    {
        if (audio.isPlaying)
        {
            audio.Pause();
        }
        else
        {
            audio.Play();
        }
    }

    /// <summary>
    /// 背景音乐切换进入方法
    /// </summary>
    void BtnMusicOnEnterMethod(GameObject go)
    {
        // The clip path is the name up to the first underscore, e.g. "Music02_Btn" loads
        // VR/Sounds/IncarMusic/Music02; a name with no underscore is used whole.
        audio.clip = Resources.Load<AudioClip>(string.Format("VR/Sounds/IncarMusic/{0}", go.name.Split('_')[0]));
        audio.Play();
    }

    /// <summary>
    /// 打开Music列表方法
    /// </summary>
    public void BtnOpenMusicMethod(GameObject go)
    {
        if (musicBtnGroup.activeSelf)
        {
            musicBtnGroup.SetActive(false);
        }
        else
        {
            musicBtnGroup.SetActive(true);
        }
    }

    /// <summary>
    /// Names other than the five below still get the exit handler, but no click handler is bound
    /// and Circle.instance.callBack keeps whatever was set last.
    /// </summary>
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
        switch (go.name)
        {
            case "OpenMusicList":
                Circle.instance.callBack = BtnOpenMusicMethod;
                EventTriggerListener_VR.Get(go).onClick = BtnOpenMusicMethod;
                break;
            case "Switch_Btn":
                Circle.instance.callBack = BtnPauseMusicMethod;
                EventTriggerListener_VR.Get(go).onClick = BtnPauseMusicMethod;
                break;
            case "Music01_Btn":
            case "Music02_Btn":
            case "Music03_Btn":
                Circle.instance.callBack = BtnMusicOnEnterMethod;
                EventTriggerListener_VR.Get(go).onClick = BtnMusicOnEnterMethod;
                break;
        }
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="name">Name.</param>
    public void SetPosition(string name)
    {
        // Only the first point whose name matches is applied, copying position, rotation and local
        // scale; if none matches, the parent keeps its transform.
        for (int i = 0; i < transPoints.Length; i++)
        {
            if (transPoints[i].name == name)
            {
                this.transform.parent.position = transPoints[i].position;
                this.transform.parent.rotation = transPoints[i].rotation;
                this.transform.parent.localScale = transPoints[i].localScale;
                break;
            }
        }
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        // The Unity null check skips the call while no source exists, for example before Start has
        // run.
        if (audio)
        {
            audio.Pause();
        }
    }

    /// <summary>
    /// 继续播放
    /// </summary>
    public void UnPause()
    {
        if (audio)
        {
            audio.UnPause();
        }
    }
}
