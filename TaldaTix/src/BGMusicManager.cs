/*
 * Keeps a single background music player alive across scenes: the first instance claims the
 * singleton in Awake, and Start loops the assigned clip on the object's AudioSource. StopSound
 * stops and disables the source, and PlaySound re-enables it and plays it again. Instance()
 * returns null until some Awake has run.
 */
using System.Collections;using System.Collections.Generic;
using UnityEngine;

public class BGMusicManager : MonoBehaviour
{
    private static BGMusicManager instance;
    public static BGMusicManager Instance()
    {
        return instance;
    }

    private void Awake()
    {
        // A later copy destroys its whole GameObject, so only the first one survives scene loads.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }
    [HideInInspector]
    public AudioSource audioSource;//音乐资源
    public AudioClip SingleMusicClip;//音乐片段

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.clip = SingleMusicClip;
        audioSource.loop = true;
       audioSource.Play();
    }
    //关闭背景音乐
    public void StopSound()
    {

        audioSource.Stop();
        audioSource.enabled = false;
    }
    //开启背景音乐
    public void PlaySound()
    {
        audioSource.enabled = true;
        audioSource.Play();
    }
}
