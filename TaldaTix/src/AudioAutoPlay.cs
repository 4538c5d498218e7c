/*
 * Plays one narration clip when an exhibition scene starts. Awake caches the AudioSource and sets
 * the Resources folder, and Start loads every clip in that folder and then calls Play, which picks
 * a clip by the active scene's name. Scenes not listed in the switch play nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 展厅音频播放--负责播放音频模块 用于挂载到AudioSource组件上
/// </summary>
public class AudioAutoPlay : MonoBehaviour
{
    public AudioSource audioSourse;
    public AudioClip[] clips;
    public string path;

    void Awake()
    {
        audioSourse = GetComponent<AudioSource>();
        path = "Clip/AutoClip/woman";
    }
    public void Start()
    {
        clips = Resources.LoadAll<AudioClip>(path);
        Play();
    }
    public void Play()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;
        switch (currentSceneName)
        {
            case "Exihibition0":
                // The clip index is the last character of the scene name, so "Exihibition2" plays
                // clips[2]. Clips are indexed in the order Resources.LoadAll returns them, so the
                // folder needs at least three clips to serve all three cases.
                ChangeClipAndPlay(int.Parse(currentSceneName[currentSceneName.Length - 1].ToString()));
                break;
            case "Exihibition1":
                ChangeClipAndPlay(int.Parse(currentSceneName[currentSceneName.Length - 1].ToString()));
                break;
            case "Exihibition2":
                ChangeClipAndPlay(int.Parse(currentSceneName[currentSceneName.Length - 1].ToString()));
                break;
            default:
                break;
        }
    }
    private void ChangeClipAndPlay(int clipIndex)
    {
        audioSourse.clip = clips[clipIndex];
        audioSourse.Play();
    }
}
