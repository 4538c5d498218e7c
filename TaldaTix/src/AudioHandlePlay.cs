/*
 * Plays a clip matched to a button name read from EventTriggerListener_VR.name. Awake sets the
 * Resources folder, Start loads all clips from it, and Play passes the name to ChangeClips, which
 * checks every clip for a match.
 */
using UnityEngine;
/// <summary>
///声音模块--负责播放手柄音频模块:
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioHandlePlay : MonoBehaviour
{
    public AudioSource audioSourse;
    public AudioClip[] clips;
    public string path;

    void Awake()
    {
        audioSourse = GetComponent<AudioSource>();
        path = "VR/Sounds/HandleClip/woman";
    }
    void Start()
    {
        Load(path);
    }
    /// <summary>
    ///加载音频资源，把音频资源加载到AudioClip的数组里;
    /// </summary>
    public void Load(string path)
    {
        clips = Resources.LoadAll<AudioClip>(path);
    }
    public void Play()
    {
        if (EventTriggerListener_VR.name != null)
        {
            ChangeClips(EventTriggerListener_VR.name);
        }
    }
    /// <summary>
    /// 按钮与音频对应的方法，根据按钮点击响应的音频，并播放audioClip里对应的音频
    /// </summary>
    /// <param name="btnName"></param>
    public void ChangeClips(string btnName)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (btnName.Length > 9)
            {
                // Names longer than nine characters are read by their two characters starting
                // seven from the end, with a leading zero dropped. Example: "button05_clip" gives
                // "05", then "5". That value is compared with the first two characters of the clip
                // name with trailing spaces trimmed, so "5 intro" matches. The name must also
                // contain "clip".
                string str = btnName.Substring(btnName.Length - 7, 2);
                if (str.StartsWith("0"))
                {
                    str = str.Substring(1, 1);
                }
                if (str.Equals(clips[i].name.Substring(0, 2).TrimEnd()) && btnName.Contains("clip"))
                {
                    audioSourse.clip = clips[i];
                    audioSourse.Play();
                }
            }
            // An exact name match also plays. The loop does not stop at a match, so a later
            // matching clip replaces an earlier one and the last match is heard.
            if (clips[i].name == btnName)
            {
                audioSourse.clip = clips[i];
                audioSourse.Play();
            }
        }
    }
}
