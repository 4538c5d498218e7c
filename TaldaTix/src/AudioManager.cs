/*
 * A lazily created singleton that plays named clips through one scene AudioSource. InitSoundInfo
 * must run before any other call: it finds the object named AudioSourceSingle and takes its clip
 * dictionary from the AR load source, so the dictionary is the same instance that the load source
 * holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager
{
    private AudioManager()
    {

    }

    /// <summary>
    /// 单声道AudioSorce
    /// </summary>
    AudioSource audioSourceSingle;
    /// <summary>
    /// 声音资源字典
    /// </summary>
    Dictionary<string, AudioClip> clipDic;

    public Dictionary<string, AudioClip> ClipDic
    {
        get { return clipDic; }
        set { clipDic = value; }
    }
    AudioSource AudioSourceSingle
    {
        get { return audioSourceSingle; }
        set { audioSourceSingle = value; }
    }
    public static AudioManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AudioManager();
        }
        // Created on the first call, and every later call returns that same instance.
        return m_Instance;
    }
    private static AudioManager m_Instance;
    /// <summary>
    /// 初始化声音信息
    /// </summary>
    public void InitSoundInfo()
    {
        audioSourceSingle = GameObject.Find("AudioSourceSingle").GetComponent<AudioSource>();
        clipDic = new Dictionary<string, AudioClip>();
        clipDic = (LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR).DicSound;
    }

    /// <summary>
    /// 播放单曲
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isLoop"></param>
    public void PlaySingleAudio(string name, bool isLoop)
    {
        // Unknown names are ignored, which leaves any current clip untouched. A known name
        // replaces the current clip, so only one sound plays through this source at a time.
        if (clipDic.ContainsKey(name))
        {
            audioSourceSingle.clip = clipDic[name];
            audioSourceSingle.Play();
            audioSourceSingle.loop = isLoop;
        }
    }

    public bool CurrentClipIsPlaying()
    {
         return audioSourceSingle.isPlaying;
    }

    public void StopSingleAudio()
    {
        audioSourceSingle.clip = null;
    }
}
