/*
 * Persistent bootstrap for the PICO build: it survives scene loads, checks network state, starts
 * the scene manager on MainScene_PICO, and ticks the current scene every frame.
 */
using UnityEngine;

public class SDKPICOStart : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Tool.Instance().NetWorkState();
        MySceneManager.Instance().Init(MySceneName.MainScene_PICO);
    }
    void Update()
    {
        // 定时更新场景
        MySceneManager.Instance().UpdateScene();
    }
}
